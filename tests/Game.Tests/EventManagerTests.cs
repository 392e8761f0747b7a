/*
 * Checks the delivery rules of the static EventManager, using a Recorder listener that logs each
 * event and its parameter in order. Posted events queue until Update, and sent events arrive at
 * once. Single posts collapse while one is pending, and posts from many threads all arrive. All
 * tests share the manager's static state and never unregister, so each test uses events of its
 * own.
 */
using System.Collections.Generic;
using System.Threading;
using Xunit;

// The events here (BattleStateChange ... HideScene) are ones the game itself never posts.
[Collection("statics")]
public class EventManagerTests
{
	class Recorder : EventManager.EventProcessInterface
	{
		public readonly List<string> seen = new List<string>();
		/// <summary>
		/// A hook run after logging, which lets a test post from inside a delivery.
		/// </summary>
		public System.Action<Evt> onEvent;
		public void ProcessEvent(Evt evt, object param)
		{
			lock (seen) seen.Add(evt + ":" + param);
			if (onEvent != null) onEvent(evt);
		}
	}

	[Fact]
	public void PostedEventsWaitForUpdateAndKeepTheirOrder()
	{
		Recorder r = new Recorder();
		EventManager.RegisterEvent(Evt.BattleStateChange, r);
		// The listener is registered twice, yet the expected log has one entry per event, so a
		// repeat registration adds no second delivery.
		EventManager.RegisterEvent(Evt.BattleStateChange, r);
		EventManager.RegisterEvent(Evt.AttackDone, r);
		EventManager.PostEvent(Evt.BattleStateChange, 1);
		EventManager.PostEvent(Evt.AttackDone, 2);
		Assert.Empty(r.seen);
		EventManager.Update();
		Assert.Equal(new[] { "BattleStateChange:1", "AttackDone:2" }, r.seen);
	}

	[Fact]
	public void SentEventsArriveAtOnce()
	{
		Recorder r = new Recorder();
		EventManager.RegisterEvent(Evt.StoryStateChange, r);
		EventManager.SendEvent(Evt.StoryStateChange, "now");
		Assert.Equal(new[] { "StoryStateChange:now" }, r.seen);
	}

	[Fact]
	public void ASingleEventIsQueuedOnceUntilDelivered()
	{
		Recorder r = new Recorder();
		EventManager.RegisterEvent(Evt.PlayPicDone, r);
		EventManager.PostSingleEvent(Evt.PlayPicDone, 1);
		// This post is dropped because an event of this kind is still queued. Once Update delivers
		// it, the post of 3 queues again.
		EventManager.PostSingleEvent(Evt.PlayPicDone, 2);
		EventManager.Update();
		EventManager.PostSingleEvent(Evt.PlayPicDone, 3);
		EventManager.Update();
		Assert.Equal(new[] { "PlayPicDone:1", "PlayPicDone:3" }, r.seen);
	}

	[Fact]
	public void EventsPostedWhileDeliveringWaitForTheNextUpdate()
	{
		Recorder r = new Recorder();
		r.onEvent = e => { if (e == Evt.InitMap) EventManager.PostEvent(Evt.DisplayMap, "later"); };
		EventManager.RegisterEvent(Evt.InitMap, r);
		EventManager.RegisterEvent(Evt.DisplayMap, r);
		EventManager.PostEvent(Evt.InitMap, "first");
		EventManager.Update();
		Assert.Equal(new[] { "InitMap:first" }, r.seen);
		EventManager.Update();
		Assert.Equal(new[] { "InitMap:first", "DisplayMap:later" }, r.seen);
	}

	[Fact]
	public void EventsPostedFromOtherThreadsAreAllDelivered()
	{
		Recorder r = new Recorder();
		EventManager.RegisterEvent(Evt.HideMap, r);
		Thread[] threads = new Thread[4];
		for (int t = 0; t < threads.Length; t++)
		{
			// Four threads post 500 events each, so 2000 are expected after Update.
			threads[t] = new Thread(() => { for (int i = 0; i < 500; i++) EventManager.PostEvent(Evt.HideMap, i); });
			threads[t].Start();
		}
		foreach (Thread t in threads) t.Join();
		EventManager.Update();
		Assert.Equal(2000, r.seen.Count);
	}
}
