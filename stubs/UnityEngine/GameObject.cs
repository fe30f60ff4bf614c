// Stands in for UnityEngine.GameObject, Component, Behaviour and Transform: the object hierarchy,
// activation (activeSelf / activeInHierarchy) with Unity's messages, component look-ups, SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool self = true, inScene, dying, keep;
		Transform tr;
		public int layer;
		public string tag = "Untagged";

		public GameObject(string name) : this(name, true) { }

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (var t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool scene)
		{
			_name = name;
			inScene = scene;
			tr = new Transform();
			tr.gameObject = this;
			comps.Add(tr);
			Player.roots.Add(this);
		}

		public Transform transform { get { return tr; } }

		public bool activeSelf { get { return self; } }

		public bool activeInHierarchy { get { return !destroyed && Local(true); } }

		// Active up to the root (and the root in the scene when scene is true).
		internal bool Local(bool scene)
		{
			for (var g = this; ; g = g.tr.parent.gameObject)
			{
				if (!g.self || g.dying)
					return false;
				if (g.tr.parent == null)
					return !scene || g.inScene;
			}
		}

		public void SetActive(bool value)
		{
			if (self == value || destroyed)
				return;
			self = value;
			Player.Sync(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (destroyed || type.IsAbstract || type == typeof(Transform))
			{
				Debug.LogError("AddComponent failed: " + type.Name);
				return null;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			comps.Add(c);
			if (activeInHierarchy)
				Player.SyncComp(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in comps)
				if (c is T t)
					return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in comps)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>() { return Collect<T>(false, false, true); }

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var a = Collect<T>(true, includeInactive, false);
			return a.Length > 0 ? a[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Collect<T>(true, includeInactive, false); }

		T[] Collect<T>(bool deep, bool inactive, bool any)
		{
			var r = new List<T>();
			Walk(this, g =>
			{
				if (!any && !inactive && !g.Local(false))
					return false;
				foreach (var c in g.comps)
					if (c is T t)
						r.Add(t);
				return deep;
			});
			return r.ToArray();
		}

		internal static void Walk(GameObject g, Func<GameObject, bool> f)
		{
			if (!f(g))
				return;
			foreach (var k in g.tr.kids.ToArray())
				Walk(k.gameObject, f);
		}

		public void SendMessage(string methodName) { Player.Send(this, methodName, null, false, true); }

		public void SendMessage(string methodName, object value) { Player.Send(this, methodName, value, true, true); }

		public static GameObject Find(string name)
		{
			var path = name.TrimStart('/').Split('/');
			foreach (var g in Player.Scene())
				if (g._name == path[0] && (path.Length == 1 || g.transform.parent == null))
				{
					var t = path.Length == 1 ? g.transform : g.transform.Find(name.TrimStart('/').Substring(path[0].Length + 1));
					if (t != null && t.gameObject.activeInHierarchy)
						return t.gameObject;
				}
			return null;
		}
	}

	public partial class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public partial class Behaviour : Component
	{
		bool on_ = true;
		internal bool awoken, on, started;

		public bool enabled
		{
			get { return on_; }
			set
			{
				if (on_ == value)
					return;
				on_ = value;
				if (gameObject != null && !destroyed)
					Player.SyncComp(this);
			}
		}
	}

	public partial class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> kids = new List<Transform>();
		Transform up;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Transform() { }

		public Transform parent { get { return up; } set { SetParent(value); } }

		public Transform root { get { return up == null ? this : up.root; } }

		public int childCount { get { return kids.Count; } }

		public Transform GetChild(int index) { return kids[index]; }

		public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }

		public Vector3 position
		{
			// The world position is the parent's position plus the local one, ignoring the
			// parents' rotation and scale, unlike Unity, which applies the parent's full
			// transform.
			get { return up == null ? localPosition : up.position + localPosition; }
			set { localPosition = up == null ? value : value - up.position; }
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, up))
				return;
			var pos = position;
			Attach(p);
			// Only the position is restored, unlike Unity, which also keeps the world rotation and
			// scale by adjusting the local ones.
			if (worldPositionStays)
				position = pos;
			Player.Sync(gameObject);
		}

		// Re-parents without messages (the caller syncs).
		internal void Attach(Transform p)
		{
			bool scene = root.gameObject.inScene;
			if (up != null)
				up.kids.Remove(this);
			else
				Player.roots.Remove(gameObject);
			up = p;
			if (p != null)
				p.kids.Add(this);
			else
			{
				gameObject.inScene = scene;
				Player.roots.Add(gameObject);
			}
		}

		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				t = t.kids.Find(k => k.gameObject._name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public bool IsChildOf(Transform p)
		{
			for (var t = this; t != null; t = t.up)
				if (t == p)
					return true;
			return false;
		}
	}
}
