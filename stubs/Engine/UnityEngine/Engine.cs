// Stand-in for the Unity player loop: the scene roots, the lifecycle messages (Awake, OnEnable,
// Start, FixedUpdate once a frame, Update, LateUpdate, OnTriggerEnter, OnDisable, OnDestroy,
// OnLevelWasLoaded), coroutines, Invoke, deferred
// Destroy, scene loading from the host's scene table, and calls queued from other threads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float waitUntil;
		internal bool done, endOfFrame;

		internal bool Runs(IEnumerator r) { return ReferenceEquals(routine, r) || (r != null && routine != null && r.GetType() == routine.GetType()); }
	}

	/// <summary>The host's side of the engine: scene table, frames, and the thread the game runs on.</summary>
	public static class Engine
	{
		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Queue<Action> fromThreads = new Queue<Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static Thread mainThread;
		static AsyncOperation pendingLoad;
		static int pendingIndex;
		static bool inEndOfFrame, booted;

		/// <summary>Per build index, what creates that scene's objects (the host registers it).</summary>
		public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
		public static bool Quitting;
		public static int FrameCount;

		class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

		public static bool OnMainThread { get { return mainThread == null || Thread.CurrentThread == mainThread; } }

		/// <summary>Runs an action on the game's thread: at once when called there, else at the next frame.</summary>
		public static void Post(Action a)
		{
			if (OnMainThread) { a(); return; }
			lock (fromThreads) fromThreads.Enqueue(a);
		}

		/// <summary>Runs an action at the start of the next frame, as a native callback arrives.</summary>
		public static void NextFrame(Action a) { lock (fromThreads) fromThreads.Enqueue(a); }

		public static void Boot(int firstScene)
		{
			mainThread = Thread.CurrentThread;
			LoadScene(firstScene, false);
			Frame(0f);
		}

		internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
		public static IEnumerable<GameObject> Roots() { return roots.Where(r => !r.destroyed).ToArray(); }
		public static IEnumerable<GameObject> All() { return Roots().SelectMany(r => r.SelfAndDescendants()); }

		internal static GameObject FindByPath(string path, bool fromRoot)
		{
			string[] parts = path.Split('/');
			IEnumerable<GameObject> c = fromRoot ? Roots().Where(r => r.name == parts[0]) : All().Where(g => g.name == parts[0]);
			for (int i = 1; i < parts.Length; i++)
			{
				string part = parts[i];
				c = c.SelectMany(g => g.transform.children.Select(t => t.gameObject)).Where(g => g.name == part);
			}
			GameObject[] all = c.ToArray();
			return all.FirstOrDefault(g => g.activeInHierarchy) ?? all.FirstOrDefault();
		}

		// ---- lifecycle ----
		internal static void Awaken(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.destroyed) return;
			if (!behaviours.Contains(mb)) behaviours.Add(mb);
			if (!mb.awakened) { mb.awakened = true; Call(mb, "Awake", null); }
			if (mb.enabled && !mb.enabledCalled && mb.gameObject.activeInHierarchy) { mb.enabledCalled = true; Call(mb, "OnEnable", null); }
		}

		/// <summary>
		/// The references a prefab's behaviour has wired in the editor: a project behaviour's public
		/// field of an engine or NGUI component (or GameObject) that is unset gets a blank child named
		/// after the field, as a placeholder holds whatever the code asks of it. Public lists and
		/// arrays start empty, as Unity serializes them.
		/// </summary>
		internal static void Wire(MonoBehaviour mb)
		{
			if (mb.GetType().Assembly == typeof(Engine).Assembly) return;
			foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type t = f.FieldType;
				if (f.GetValue(mb) == null && !f.IsDefined(typeof(HideInInspector), true))
				{
					if (t.IsArray) { f.SetValue(mb, Array.CreateInstance(t.GetElementType(), 0)); continue; }
					if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(mb, Activator.CreateInstance(t)); continue; }
				}
				bool engineType = t.Assembly == typeof(Engine).Assembly && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t));
				if (!engineType || t.IsAbstract || f.IsDefined(typeof(HideInInspector), true) || f.GetValue(mb) != null) continue;
				GameObject child = mb.transform.FindChild(f.Name).gameObject;
				f.SetValue(mb, t == typeof(GameObject) ? (object)child : child.GetComponent(t));
			}
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (GameObject g in go.SelfAndDescendants().ToArray())
			{
				if (nowActive && !g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					if (nowActive) Awaken(mb);
					else
					{
						if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable", null); }
						StopCoroutines(x => x.owner == mb);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b, bool on)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null) return;
			if (on) Awaken(mb);
			else if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable", null); }
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			lock (destroys) destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (GameObject g in go.SelfAndDescendants().Reverse().ToArray())
				{
					foreach (Component c in g.components.ToArray()) DestroyComponent(c);
					g.destroyed = true;
				}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				roots.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			if (comp != null) { DestroyComponent(comp); comp.gameObject.components.Remove(comp); }
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !mb.destroyed)
			{
				if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable", null); }
				if (mb.awakened) Call(mb, "OnDestroy", null);
				behaviours.Remove(mb);
				StopCoroutines(x => x.owner == mb);
				CancelInvoke(mb, null);
			}
			c.destroyed = true;
		}

		/// <summary>Calls a message method by name (public or not) when the behaviour defines it.</summary>
		public static object Call(Component c, string method, object arg)
		{
			Type t = c.GetType();
			string key = t.FullName + ":" + method + ":" + (arg == null ? "" : arg.GetType().Name);
			MethodInfo m;
			lock (methods)
			{
				if (!methods.TryGetValue(key, out m))
				{
					for (Type tt = t; tt != null && m == null; tt = tt.BaseType)
						m = tt.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
							.Where(x => x.Name == method && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
							.OrderByDescending(x => x.GetParameters().Length == (arg == null ? 0 : 1)).FirstOrDefault();
					methods[key] = m;
				}
			}
			if (m == null) return null;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
			try
			{
				object r = m.Invoke(c, args);
				if (r is IEnumerator && method == "Start" && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
				return r;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		// ---- coroutines and invokes ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			if (routine == null) { co.done = true; return co; }
			if (!OnMainThread)
			{
				lock (fromThreads) fromThreads.Enqueue(() => { coroutines.Add(co); Step(co); });
				return co;
			}
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(which).ToArray()) { c.done = true; coroutines.Remove(c); }
		}

		static void Step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { co.done = true; coroutines.Remove(co); return; }
			object w = co.routine.Current;
			co.wait = w; co.endOfFrame = false;
			if (w is WaitForSeconds) co.waitUntil = Time.time + ((WaitForSeconds)w).seconds;
			else if (w is WaitForEndOfFrame) co.endOfFrame = true;
			else if (w is IEnumerator) co.wait = co.owner.StartCoroutine((IEnumerator)w);
		}

		static bool Ready(Coroutine co)
		{
			object w = co.wait;
			if (co.endOfFrame) return inEndOfFrame;
			if (inEndOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.waitUntil;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || !coroutines.Contains(co)) continue;
				if (co.owner != null && (co.owner.destroyed || co.owner.gameObject != null && co.owner.gameObject.inScene && !co.owner.gameObject.activeInHierarchy)) { co.done = true; coroutines.Remove(co); continue; }
				if (Ready(co)) Step(co);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			lock (invokes) invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			lock (invokes) invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			lock (invokes) return invokes.Any(i => i.owner == owner && i.method == method);
		}

		// ---- scenes ----
		public static int LoadedLevel;
		public static bool IsLoading { get { return pendingLoad != null; } }

		internal static AsyncOperation LoadScene(int index, bool async)
		{
			pendingIndex = index;
			pendingLoad = new AsyncOperation { async = async };
			return pendingLoad;
		}

		static void DoLoad()
		{
			AsyncOperation op = pendingLoad;
			pendingLoad = null;
			foreach (GameObject r in Roots().Where(r => !r.keep).ToArray()) DestroyNow(r);
			LoadedLevel = pendingIndex;
			Time.levelLoadTime = Time.time;
			Action build;
			if (Scenes.TryGetValue(pendingIndex, out build)) build();
			op.isDone = true; op.progress = 1f;
			// As Unity, the first scene of a run sends no OnLevelWasLoaded.
			if (booted)
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (!mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnLevelWasLoaded", pendingIndex);
			booted = true;
		}

		// ---- the frame ----
		/// <summary>One frame of the player loop, deltaTime seconds after the last.</summary>
		public static void Frame(float deltaTime)
		{
			FrameCount++;
			Time.Advance(deltaTime);
			Action[] queued;
			lock (fromThreads) { queued = fromThreads.ToArray(); fromThreads.Clear(); }
			foreach (Action a in queued)
			{
				try { a(); } catch (Exception e) { Debug.LogException(e); }
			}

			if (pendingLoad != null)
			{
				if (!pendingLoad.async || pendingLoad.allowSceneActivation && pendingLoad.progress >= 0.9f) DoLoad();
				else pendingLoad.progress = 0.9f;
			}

			MonoBehaviour[] live = behaviours.Where(b => !b.destroyed && b.isActiveAndEnabled).ToArray();
			foreach (MonoBehaviour mb in live)
				if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start", null); }
			// Unlike Unity, which calls FixedUpdate zero or more times a frame on its fixed
			// timestep, every started behaviour gets one call per frame, however long the frame.
			foreach (MonoBehaviour mb in live)
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "FixedUpdate", null);
			foreach (MonoBehaviour mb in live)
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "Update", null);

			Invocation[] due;
			lock (invokes) due = invokes.Where(i => Time.time >= i.at).ToArray();
			foreach (Invocation i in due)
			{
				lock (invokes)
				{
					if (!invokes.Contains(i)) continue;
					if (i.rate < 0) invokes.Remove(i); else i.at = Time.time + Math.Max(i.rate, 0.0001f);
				}
				if (!i.owner.destroyed && (i.owner.gameObject == null || i.owner.gameObject.activeInHierarchy)) Call(i.owner, i.method, null);
			}
			RunCoroutines();

			// Trigger messages come after Update and coroutines here; in Unity they come with the
			// physics step, before Update.
			Triggers(live);
			foreach (MonoBehaviour mb in live)
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "LateUpdate", null);

			inEndOfFrame = true;
			RunCoroutines();
			inEndOfFrame = false;

			KeyValuePair<Object, float>[] dead;
			lock (destroys) { dead = destroys.Where(d => Time.time >= d.Value).ToArray(); foreach (var d in dead) destroys.Remove(d); }
			foreach (var d in dead) DestroyNow(d.Key);
			Input.EndFrame();
		}

		static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		/// <summary>
		/// Trigger colliders: a behaviour with OnTriggerEnter hears of each collider whose bounds
		/// come to overlap one of its object's colliders.
		/// </summary>
		static void Triggers(MonoBehaviour[] live)
		{
			// Unlike Unity, no trigger flag or rigidbody is needed: overlapping axis-aligned
			// bounds of any enabled colliders count, and no OnTriggerStay or OnTriggerExit is
			// sent.
			MonoBehaviour[] receivers = live.Where(b => !b.destroyed && b.isActiveAndEnabled && HasMethod(b.GetType(), "OnTriggerEnter")).ToArray();
			if (receivers.Length == 0) { touching.Clear(); return; }
			Collider[] all = All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToArray();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (MonoBehaviour mb in receivers)
				foreach (Collider a in mb.gameObject.components.OfType<Collider>().Where(c => c.enabled))
				{
					Bounds ba = a.bounds;
					foreach (Collider b in all)
					{
						if (b.gameObject == a.gameObject) continue;
						Bounds bb = b.bounds;
						if (Math.Abs(ba.center.x - bb.center.x) * 2 > ba.size.x + bb.size.x || Math.Abs(ba.center.y - bb.center.y) * 2 > ba.size.y + bb.size.y
							|| Math.Abs(ba.center.z - bb.center.z) * 2 > ba.size.z + bb.size.z) continue;
						KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
						now.Add(pair);
						if (!touching.Contains(pair) && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "OnTriggerEnter", b);
					}
				}
			touching.Clear();
			touching.UnionWith(now);
		}

		static bool HasMethod(Type t, string name)
		{
			lock (methods)
			{
				MethodInfo m;
				string key = t.FullName + ":" + name + "?";
				if (!methods.TryGetValue(key, out m))
					methods[key] = m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				return m != null;
			}
		}

		/// <summary>Sends a message to every live behaviour (e.g. OnApplicationQuit).</summary>
		public static void Broadcast(string method)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (!mb.destroyed) Call(mb, method, null);
		}
	}
}
