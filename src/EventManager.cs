using System.Collections.Generic;

/// <summary>
/// 事件管理: routes each Evt to the processors registered for it. Posted events wait in a queue
/// until Update, which Main runs once a frame; sent events are delivered at once. Posting is safe
/// from the socket threads.
/// </summary>
public static class EventManager
{
	public interface EventProcessInterface
	{
		void ProcessEvent(Evt evt, object param);
	}

	static Dictionary<Evt, List<EventProcessInterface>> _processors = new Dictionary<Evt, List<EventProcessInterface>>();
	static List<KeyValuePair<Evt, object>> _queue = new List<KeyValuePair<Evt, object>>();
	static object _lock = new object();

	public static void RegisterEvent(Evt evt, EventProcessInterface processor)
	{
		lock (_lock)
		{
			List<EventProcessInterface> list;
			if (!_processors.TryGetValue(evt, out list))
			{
				list = new List<EventProcessInterface>();
				_processors.Add(evt, list);
			}
			if (!list.Contains(processor))
				list.Add(processor);
		}
	}

	public static void PostEvent(Evt evt, object param = null)
	{
		lock (_lock)
		{
			_queue.Add(new KeyValuePair<Evt, object>(evt, param));
		}
	}

	/// <summary>
	/// Queues the event only when the same event is not waiting already.
	/// </summary>
	public static void PostSingleEvent(Evt evt, object param = null)
	{
		lock (_lock)
		{
			if (!_queue.Exists(e => e.Key == evt))
				_queue.Add(new KeyValuePair<Evt, object>(evt, param));
		}
	}

	public static void SendEvent(Evt evt, object param = null)
	{
		EventProcessInterface[] processors;
		lock (_lock)
		{
			List<EventProcessInterface> list;
			if (!_processors.TryGetValue(evt, out list))
				return;
			processors = list.ToArray();
		}
		for (int i = 0; i < processors.Length; ++i)
		{
			processors[i].ProcessEvent(evt, param);
		}
	}

	/// <summary>
	/// Delivers what was queued before this call; events posted while delivering wait for the next.
	/// </summary>
	public static void Update()
	{
		KeyValuePair<Evt, object>[] events;
		lock (_lock)
		{
			events = _queue.ToArray();
			_queue.Clear();
		}
		for (int i = 0; i < events.Length; ++i)
		{
			SendEvent(events[i].Key, events[i].Value);
		}
	}
}
