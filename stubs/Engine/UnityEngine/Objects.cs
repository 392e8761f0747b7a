// Stand-in for Unity's object model: Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour, with the lifecycle messages Unity sends. No scenes or prefabs exist here, so a
// path that nothing holds yields a blank object (see Find / FindChild / GetComponent).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideAndDontSave = 61 }

	public class Object
	{
		string _name = "";
		internal bool destroyed;
		public HideFlags hideFlags;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Instantiate(original);
			Transform t = o is GameObject ? ((GameObject)o).transform : o is Component ? ((Component)o).transform : null;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static Object Instantiate(Object original)
		{
			if (original is GameObject) return ((GameObject)original).Clone(null, true);
			if (original is Component) return ((Component)original).gameObject.Clone(null, true).GetComponent(original.GetType());
			Object copy = (Object)original.MemberwiseClone();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			Engine.ScheduleDestroy(obj, t);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (obj != null) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (go != null) go.transform.root.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		internal bool keep;
		bool _active = true;
		public int layer;
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, where assigning a tag that
		/// is not defined throws.
		/// </summary>
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool scene)
		{
			this.name = name;
			inScene = scene;
			transform = new Transform();
			transform.Attach(this);
			components.Add(transform);
			if (scene) Engine.AddRoot(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool isStatic;

		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool was = activeInHierarchy;
			_active = value;
			if (inScene && was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}
		public void SetActiveRecursively(bool value)
		{
			foreach (Transform c in transform.children.ToArray()) c.gameObject.SetActiveRecursively(value);
			SetActive(value);
		}
		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			if (t == typeof(Transform)) return transform;
			Component c = (Component)Activator.CreateInstance(t, true);
			c.Attach(this);
			components.Add(c);
			if (c is MonoBehaviour) Engine.Wire((MonoBehaviour)c);
			if (inScene && activeInHierarchy) Engine.Awaken(c);
			return c;
		}

		/// <summary>A placeholder holds whatever the code asks of it: a missing concrete component is added.</summary>
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type t)
		{
			Component c = Peek(t);
			if (c != null || t.IsAbstract || t.IsInterface || !typeof(Component).IsAssignableFrom(t)) return c;
			return AddComponent(t);
		}
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		internal Component Peek(Type t) { return components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c)); }
		/// <summary>
		/// The search checks this object first and then recurses depth-first through all children,
		/// including inactive ones. If nothing matches, the last step goes through GetComponent,
		/// which adds a concrete component to this object. Unity skips inactive children and
		/// returns null when nothing matches.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			Component c = Peek(typeof(T));
			if (c != null) return (T)(object)c;
			foreach (Transform ch in transform.children)
			{
				T r = ch.gameObject.GetComponentInChildren<T>();
				if (r != null) return r;
			}
			return (T)(object)GetComponent(typeof(T));
		}
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public void SendMessage(string method) { SendMessage(method, null); }
		public void SendMessage(string method, object arg)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) Engine.Call(c, method, arg);
		}
		public void BroadcastMessage(string method) { BroadcastMessage(method, null); }
		public void BroadcastMessage(string method, object arg)
		{
			if (!activeInHierarchy) return;
			SendMessage(method, arg);
			foreach (Transform ch in transform.children.ToArray()) ch.gameObject.BroadcastMessage(method, arg);
		}

		/// <summary>GameObject.Find: by name anywhere, or by path; a path nothing holds yields a blank object there.</summary>
		public static GameObject Find(string path)
		{
			string p = path.Trim('/');
			if (p.Length == 0) return null;
			GameObject found = Engine.FindByPath(p, path.StartsWith("/"));
			if (found != null) return found;
			string[] parts = p.Split('/');
			GameObject root = Engine.Roots().FirstOrDefault(r => r.name == parts[0]) ?? new GameObject(parts[0]);
			return parts.Length == 1 ? root : root.transform.FindChild(string.Join("/", parts, 1, parts.Length - 1)).gameObject;
		}

		internal GameObject Clone(Transform parent, bool top)
		{
			return Clone(parent, top, new Dictionary<object, object>());
		}

		/// <summary>As Unity, the copies' references to objects of the original point at their copies.</summary>
		GameObject Clone(Transform parent, bool top, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(top ? name + "(Clone)" : name, false);
			map[this] = go;
			map[transform] = go.transform;
			go._active = _active; go.layer = layer; go.tag = tag;
			go.transform.CopyFrom(transform);
			foreach (Component c in components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = c.CloneFor(go);
				map[c] = copy;
				go.components.Add(copy);
			}
			foreach (Transform ch in transform.children.ToArray()) ch.gameObject.Clone(go.transform, false, map);
			if (parent != null) go.transform.SetParentRaw(parent);
			if (top)
			{
				foreach (object copy in map.Values)
				{
					if (!(copy is MonoBehaviour)) continue;
					for (Type t = copy.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							object v, mapped;
							if (typeof(Object).IsAssignableFrom(f.FieldType) && (v = f.GetValue(copy)) != null && map.TryGetValue(v, out mapped)) f.SetValue(copy, mapped);
						}
				}
				go.MarkScene();
				Engine.AddRoot(go);
				if (go.activeInHierarchy) Engine.ActiveChanged(go, true);
			}
			return go;
		}
		internal void MarkScene()
		{
			inScene = true;
			foreach (Transform ch in transform.children) ch.gameObject.MarkScene();
		}
		internal IEnumerable<GameObject> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform ch in transform.children.ToArray())
				foreach (GameObject g in ch.gameObject.SelfAndDescendants()) yield return g;
		}
		public string Path { get { return transform.parent == null ? name : transform.parent.gameObject.Path + "/" + name; } }
	}

	public class Component : Object
	{
		GameObject _go;
		internal bool awakened, started, enabledCalled;

		internal void Attach(GameObject go) { _go = go; }
		internal virtual Component CloneFor(GameObject go)
		{
			Component c = (Component)MemberwiseClone();
			c._go = go; c.awakened = c.started = c.enabledCalled = false; c.destroyed = false;
			c.OnCloned();
			return c;
		}
		internal virtual void OnCloned() { }

		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return _go == null ? null : _go.transform; } }
		public override string name { get { return _go == null ? base.name : _go.name; } set { if (_go != null) _go.name = value; else base.name = value; } }
		public string tag { get { return _go.tag; } set { _go.tag = value; } }
		public T GetComponent<T>() { return _go.GetComponent<T>(); }
		public Component GetComponent(Type t) { return _go.GetComponent(t); }
		public T GetComponentInChildren<T>() { return _go.GetComponentInChildren<T>(); }
		public T[] GetComponents<T>() { return _go.GetComponents<T>(); }
		public bool CompareTag(string t) { return _go.CompareTag(t); }
		public void SendMessage(string method) { _go.SendMessage(method, null); }
		public void SendMessage(string method, object arg) { _go.SendMessage(method, arg); }
		public void BroadcastMessage(string method) { _go.BroadcastMessage(method, null); }
		public void BroadcastMessage(string method, object arg) { _go.BroadcastMessage(method, arg); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void CopyFrom(Transform t) { localPosition = t.localPosition; localRotation = t.localRotation; localScale = t.localScale; }

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position; Quaternion r = rotation;
				SetParentRaw(value);
				position = p; rotation = r;
			}
		}
		public void SetParent(Transform p) { parent = p; }
		public void SetParent(Transform p, bool worldPositionStays) { if (worldPositionStays) parent = p; else SetParentRaw(p); }
		internal void SetParentRaw(Transform value)
		{
			if (_parent == value) return;
			bool was = gameObject.activeInHierarchy;
			if (_parent != null) _parent.children.Remove(this); else Engine.RemoveRoot(gameObject);
			_parent = value;
			if (value != null)
			{
				value.children.Add(this);
				if (value.gameObject.inScene && !gameObject.inScene) gameObject.MarkScene();
			}
			else if (gameObject.inScene) Engine.AddRoot(gameObject);
			if (gameObject.inScene && was != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !was);
		}
		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public void DetachChildren() { foreach (Transform c in children.ToArray()) c.parent = null; }
		public int GetSiblingIndex() { return _parent == null ? 0 : _parent.children.IndexOf(this); }

		/// <summary>Finds a child by name or path; one that nothing holds is created blank.</summary>
		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				Transform next = t.children.FirstOrDefault(c => c.name == part && c.gameObject.activeSelf) ?? t.children.FirstOrDefault(c => c.name == part);
				if (next == null)
				{
					GameObject g = new GameObject(part, false);
					g.layer = t.gameObject.layer;
					g.transform.SetParentRaw(t);
					if (g.inScene && g.activeInHierarchy) Engine.ActiveChanged(g, true);
					next = g.transform;
				}
				t = next;
			}
			return t;
		}
		/// <summary>
		/// Like FindChild, this creates a blank child for a path that nothing holds, unlike Unity's
		/// Transform.Find, which returns null.
		/// </summary>
		public Transform Find(string path) { return FindChild(path); }

		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }
		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 TransformPoint(Vector3 p) { return rotation * Vector3.Scale(lossyScale, p) + position; }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, q = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : q.x / s.x, s.y == 0 ? 0 : q.y / s.y, s.z == 0 ? 0 : q.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 p) { rotation = Quaternion.LookRotation(p - position); }
		/// <summary>
		/// Adds the offset directly to localPosition. Unity's Translate with one argument moves
		/// along the transform's own rotated axes, so the results differ once the object is
		/// rotated.
		/// </summary>
		public void Translate(Vector3 d) { localPosition += d; }
		public void Rotate(Vector3 e) { localRotation = localRotation * Quaternion.Euler(e); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (gameObject != null && gameObject.inScene && gameObject.activeInHierarchy) Engine.EnabledChanged(this, value);
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string method) { return StartCoroutine((IEnumerator)Engine.Call(this, method, null)); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(c => c.owner == this && c.Runs(routine)); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(c => c == routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(c => c.owner == this); }
		public void Invoke(string method, float time) { Engine.AddInvoke(this, method, time, -1); }
		public void InvokeRepeating(string method, float time, float repeatRate) { Engine.AddInvoke(this, method, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string method) { Engine.CancelInvoke(this, method); }
		public bool IsInvoking(string method) { return Engine.IsInvoking(this, method); }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	/// <summary>
	/// The given type is ignored here. In Unity, AddComponent also adds each component named by
	/// RequireComponent if it is not already present.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
}
