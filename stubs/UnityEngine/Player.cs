// Stand-in only (no Unity counterpart): UnityEngine.Player is what the Unity player itself does - the frame
// loop, Unity's messages, coroutines, end-of-frame Destroy, scenes and the object builder that fills
// serialized references as a scene or prefab asset would. The host and the tests drive the engine with it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Player
	{
		/// <summary>Simulated seconds per frame.</summary>
		public static float frameTime = 1f / 30;
		/// <summary>No network: Application.internetReachability is NotReachable and WWW fails.</summary>
		public static bool Offline;
		/// <summary>Exceptions thrown by messages and coroutines (logged and swallowed, as Unity does).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static double now;
		internal static int frame;
		static bool paused;
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Type> scenes = new Dictionary<string, Type>();
		internal static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
		static readonly List<KeyValuePair<Type, Action<Component>>> setups = new List<KeyValuePair<Type, Action<Component>>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		const BindingFlags Own = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>One frame: Start for components not yet started, Update, coroutines, LateUpdate, end-of-frame Destroy.</summary>
		public static void Frame()
		{
			frame++;
			now += frameTime;
			if (paused)
				Pause(false);
			for (bool any = true; any;)
			{
				any = false;
				foreach (var b in Live())
					if (b.on && !b.started && !b.destroyed)
					{
						b.started = any = true;
						Call(b, "Start");
					}
			}
			foreach (var b in Live())
				if (b.on && b.started && !b.destroyed)
					Call(b, "Update");
			foreach (var co in routines.ToArray())
				if (co.last != frame)
					Step(co);
			routines.RemoveAll(c => c.done);
			foreach (var b in Live())
				if (b.on && b.started && !b.destroyed)
					Call(b, "LateUpdate");
			foreach (var d in doomed.ToArray())
				if (d.Value <= now + 1e-6)
				{
					doomed.Remove(d);
					Kill(d.Key);
				}
		}

		/// <summary>Runs frames until that much simulated time has passed (at least one frame).</summary>
		public static void Wait(float seconds)
		{
			double end = now + seconds - 1e-6;
			do
				Frame();
			while (now < end);
		}

		/// <summary>OnApplicationPause to the active behaviours: true when the app goes to the background, false on its return.</summary>
		internal static void Pause(bool pause)
		{
			paused = pause;
			foreach (var b in Live())
				if (b.on && !b.destroyed)
					Call(b, "OnApplicationPause", pause);
		}

		public static void RegisterScene(string name, Type type) { scenes[name] = type; }

		/// <summary>Per-type setup, run on every component the builder makes that is a T, before any Awake.</summary>
		public static void Setup<T>(Action<T> setup) where T : Component { setups.Add(new KeyValuePair<Type, Action<Component>>(typeof(T), c => setup((T)c))); }

		/// <summary>Builds a scene root like a scene object, then activates it (Awake / OnEnable).</summary>
		public static GameObject Build(string name, params Type[] components)
		{
			var g = Make(name, components);
			g.inScene = true;
			Sync(g);
			return g;
		}

		/// <summary>Destroys every object (no messages) and forgets scenes, setups, assets, coroutines; clock to 0.</summary>
		public static void Reset()
		{
			foreach (var g in roots.ToArray())
				GameObject.Walk(g, x =>
				{
					x.destroyed = true;
					x.comps.ForEach(c => c.destroyed = true);
					return true;
				});
			roots.Clear();
			routines.Clear();
			doomed.Clear();
			scenes.Clear();
			loaded.Clear();
			setups.Clear();
			Resources.cache.Clear();
			Exceptions.Clear();
			// The plug-in stand-ins' static events forget the handlers of the destroyed objects.
			ClearStaticEvents(typeof(Player).Assembly);
			now = 0;
			frame = 0;
			Offline = false;
			paused = false;
		}

		/// <summary>Stand-in only: every static event and delegate field of the assembly's types starts empty, as after a restart.</summary>
		public static void ClearStaticEvents(Assembly assembly)
		{
			foreach (var t in assembly.GetTypes())
				if (!t.ContainsGenericParameters)
					foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly)
							f.SetValue(null, null);
		}

		internal static IEnumerable<GameObject> Scene()
		{
			var r = new List<GameObject>();
			foreach (var g in roots.ToArray())
				if (g.inScene)
					GameObject.Walk(g, x =>
					{
						if (!x.activeInHierarchy)
							return false;
						r.Add(x);
						return true;
					});
			return r;
		}

		static List<MonoBehaviour> Live()
		{
			var r = new List<MonoBehaviour>();
			foreach (var g in Scene())
				foreach (var c in g.comps)
					if (c is MonoBehaviour b)
						r.Add(b);
			return r;
		}

		// Brings every behaviour of g and its children in line with activation: Awake, OnEnable, OnDisable.
		internal static void Sync(GameObject g)
		{
			if (g.destroyed)
				return;
			foreach (var c in g.comps.ToArray())
				SyncComp(c);
			foreach (Transform k in g.transform)
				Sync(k.gameObject);
		}

		internal static void SyncComp(Component c)
		{
			var b = c as Behaviour;
			if (b == null || b.destroyed)
				return;
			var g = b.gameObject;
			if (!b.awoken && g.activeInHierarchy)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			bool act = g.activeInHierarchy;
			if (!b.on && act && b.enabled && !b.destroyed)
			{
				b.on = true;
				Call(b, "OnEnable");
			}
			else if (b.on && (!act || !b.enabled))
			{
				b.on = false;
				Call(b, "OnDisable");
			}
			if (!act && b is MonoBehaviour mb)
				mb.StopAllCoroutines();
		}

		static MethodInfo Method(Type type, string name, int argc)
		{
			string key = type.FullName + "." + name + argc;
			if (methods.TryGetValue(key, out var found))
				return found;
			for (var t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(Own))
					if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethod)
					{
						found = m;
						break;
					}
			return methods[key] = found;
		}

		// Calls a message if the component's class declares it (private too); exceptions are logged.
		internal static bool Call(Component c, string name, params object[] args)
		{
			var m = Method(c.GetType(), name, args.Length);
			if (m == null)
				return false;
			try
			{
				if (m.Invoke(c, args) is IEnumerator e && c is MonoBehaviour mb)
					mb.StartCoroutine(e);
			}
			catch (Exception x)
			{
				Fail(x);
			}
			return true;
		}

		internal static void Fail(Exception x)
		{
			if (x is TargetInvocationException t && t.InnerException != null)
				x = t.InnerException;
			Exceptions.Add(x);
			Console.WriteLine("[Exception] " + x);
		}

		internal static void Send(GameObject g, string name, object value, bool hasValue, bool require)
		{
			bool got = false;
			foreach (var c in g.comps.ToArray())
			{
				if (!(c is MonoBehaviour))
					continue;
				var m = Method(c.GetType(), name, 1);
				if (m != null && hasValue)
				{
					var p = m.GetParameters()[0].ParameterType;
					if (value == null ? p.IsValueType : !p.IsInstanceOfType(value))
						m = null;
				}
				got |= m != null && hasValue ? Call(c, name, value) : Call(c, name);
			}
			if (!got && require)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Step(Coroutine co)
		{
			if (co.done)
				return;
			if (!Object.Alive(co.owner) || !co.owner.gameObject.activeInHierarchy)
			{
				co.done = true;
				return;
			}
			if (co.wait is WaitForSeconds && now + 1e-6 < co.until || co.wait is Coroutine c && !c.done)
				return;
			co.last = frame;
			try
			{
				if (!co.e.MoveNext())
				{
					co.done = true;
					return;
				}
			}
			catch (Exception x)
			{
				co.done = true;
				Fail(x);
				return;
			}
			var y = co.e.Current;
			if (y is WaitForSeconds w)
				co.until = now + w.seconds;
			else if (y is IEnumerator ie)
				y = co.owner.StartCoroutine(ie);
			co.wait = y;
		}

		internal static void Later(Object o, float t)
		{
			if (Object.Alive(o))
				doomed.Add(new KeyValuePair<Object, double>(o, now + t));
		}

		// Destroy now: OnDisable, then OnDestroy for components that had Awake, then the object is fake-null.
		internal static void Kill(Object o)
		{
			if (!Object.Alive(o))
				return;
			if (o is Transform)
				Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is GameObject g)
			{
				g.dying = true;
				Sync(g);
				GameObject.Walk(g, x =>
				{
					foreach (var c in x.comps.ToArray())
					{
						if (c is Behaviour b && b.awoken)
							Call(b, "OnDestroy");
						c.destroyed = true;
					}
					x.destroyed = true;
					return true;
				});
				if (g.transform.parent != null)
					g.transform.parent.kids.Remove(g.transform);
				else
					roots.Remove(g);
			}
			else if (o is Component c)
			{
				if (c is Behaviour b)
				{
					if (b.on)
					{
						b.on = false;
						Call(b, "OnDisable");
					}
					if (b is MonoBehaviour mb)
						mb.StopAllCoroutines();
					if (b.awoken)
						Call(b, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.comps.Remove(c);
			}
			else
				o.destroyed = true;
		}

		// The builder: components, per-type setups, serialized references filled, then the new children.
		internal static GameObject Make(string name, Type[] types)
		{
			var g = new GameObject(name, false);
			foreach (var t in types)
				g.AddComponent(t);
			Fill(g, 0);
			return g;
		}

		static void Fill(GameObject g, int depth)
		{
			var made = new List<GameObject>();
			Fields(g, made, depth);
			var done = new HashSet<Component>();
			for (bool again = true; again;)
			{
				again = false;
				foreach (var c in g.comps.ToArray())
					if (!c.destroyed && done.Add(c))
					{
						again = true;
						foreach (var s in setups.ToArray())
							if (s.Key.IsInstanceOfType(c) && !c.destroyed)
								try
								{
									s.Value(c);
								}
								catch (Exception x)
								{
									Fail(x);
								}
					}
			}
			Fields(g, made, depth);
			foreach (var m in made)
				if (!m.destroyed)
					Fill(m, depth + 1);
		}

		static bool Ref(Type t)
		{
			return (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) && !t.IsAbstract
				&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
		}

		static void Fields(GameObject g, List<GameObject> made, int depth)
		{
			for (int i = 0; i < g.comps.Count; i++)
			{
				var c = g.comps[i];
				for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(Own))
					{
						if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized || !f.IsPublic && !f.IsDefined(typeof(SerializeField)))
							continue;
						var ft = f.FieldType;
						var v = f.GetValue(c);
						if (ft == typeof(string) && v == null)
							f.SetValue(c, "");
						else if (ft.IsArray)
						{
							var a = (Array)v;
							if (a == null)
								f.SetValue(c, a = Array.CreateInstance(ft.GetElementType(), 0));
							if (Ref(ft.GetElementType()))
								for (int k = 0; k < a.Length; k++)
									if (a.GetValue(k) == null)
										a.SetValue(New(g, f.Name + "[" + k + "]", ft.GetElementType(), made, depth), k);
						}
						else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
						{
							var l = (IList)v;
							if (l == null)
								f.SetValue(c, l = (IList)Activator.CreateInstance(ft));
							var et = ft.GetGenericArguments()[0];
							if (Ref(et))
								for (int k = 0; k < l.Count; k++)
									if (l[k] == null)
										l[k] = New(g, f.Name + "[" + k + "]", et, made, depth);
						}
						else if (v == null && Ref(ft))
						{
							object x = null;
							if (ft != typeof(GameObject) && ft != typeof(Transform))
								for (var p = g.transform; x == null && p != null; p = p.parent)
									x = p.gameObject.GetComponent(ft);
							// A serialized reference left null is filled from the first matching
							// component on this object or its parents, else with a new child
							// object (or null from six levels of nesting on, see New), while in
							// Unity an unassigned reference stays null.
							f.SetValue(c, x ?? New(g, f.Name, ft, made, depth));
						}
					}
			}
		}

		static object New(GameObject g, string name, Type t, List<GameObject> made, int depth)
		{
			if (depth >= 6)
				return null;
			var k = new GameObject(name, false);
			k.transform.Attach(g.transform);
			made.Add(k);
			return t == typeof(GameObject) ? k : t == typeof(Transform) ? k.transform : (object)k.AddComponent(t);
		}

		internal static void LoadScene(string name, bool single)
		{
			if (!scenes.TryGetValue(name, out var t))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			// The other roots are destroyed and the new scene is built and activated before
			// LoadScene returns, whereas Unity completes a non-async LoadScene only in the next
			// frame.
			if (single)
				foreach (var g in roots.ToArray())
					if (g.inScene && !g.keep)
						Kill(g);
			loaded[name] = Build(name, t);
		}

		internal static bool UnloadScene(string name)
		{
			if (!loaded.TryGetValue(name, out var g))
				return false;
			loaded.Remove(name);
			Object.Destroy(g);
			return true;
		}
	}
}
