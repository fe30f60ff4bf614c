// Stands in for UnityEngine.Object: names, Unity's fake null after Destroy, Destroy (end of frame),
// Instantiate (deep copy of a hierarchy, inner references re-pointed) and the scene searches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		static int ids;
		internal string _name;
		internal bool destroyed;
		int id = ++ids;

		public string name
		{
			get { return this is Component c ? c.gameObject._name : _name; }
			set { if (this is Component c) c.gameObject._name = value; else _name = value; }
		}

		public override bool Equals(object o) { return o is Object x ? this == x : o == null && !Alive(this); }

		public override int GetHashCode() { return id; }

		internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

		public static implicit operator bool(Object o) { return Alive(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool x = Alive(a), y = Alive(b);
			if (!x || !y)
				return !x && !y;
			return (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj, float t = 0f) { Player.Later(obj, t); }

		/// <summary>
		/// Objects outside a GameObject are copied field by field, so arrays, lists and other
		/// referenced data stay shared with the original, unlike Unity's Instantiate, which copies
		/// their serialized data into the clone.
		/// </summary>
		public static void DestroyImmediate(Object obj) { Player.Kill(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			var g = obj is Component c ? c.gameObject : obj as GameObject;
			if (g != null)
				g.transform.root.gameObject.keep = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			var all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }

		public static Object[] FindObjectsOfType(Type type)
		{
			var r = new List<Object>();
			foreach (var g in Player.Scene())
			{
				if (type.IsInstanceOfType(g))
					r.Add(g);
				foreach (var c in g.comps)
					if (type.IsInstanceOfType(c))
						r.Add(c);
			}
			return r.ToArray();
		}

		// Instantiate: copies the GameObject tree, then points every reference into the source tree at its copy.
		static Object Clone(Object src, Transform parent)
		{
			if (!Alive(src))
				throw new ArgumentException("The Object you want to instantiate is null.");
			var g = src is Component sc ? sc.gameObject : src as GameObject;
			if (g == null)
			{
				var o = (Object)src.MemberwiseClone();
				o.id = ++ids;
				o._name = src._name + "(Clone)";
				return o;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = CopyTree(g, map);
			copy._name = g._name + "(Clone)";
			foreach (var kv in new List<KeyValuePair<object, object>>(map))
				if (kv.Key is Component && !(kv.Key is Transform))
					Repoint(kv.Value, map, 0, true);
			copy.inScene = true;
			if (parent != null)
				copy.transform.SetParent(parent, false);
			Player.Sync(copy);
			return (Object)map[src];
		}

		static GameObject CopyTree(GameObject g, Dictionary<object, object> map)
		{
			var n = new GameObject(g._name, false) { self = g.self, layer = g.layer, tag = g.tag };
			map[g] = n;
			map[g.transform] = n.transform;
			n.transform.localPosition = g.transform.localPosition;
			n.transform.localRotation = g.transform.localRotation;
			n.transform.localScale = g.transform.localScale;
			foreach (var c in g.comps)
			{
				if (c is Transform)
					continue;
				// The clone takes every field of the component, private and non-serialized ones
				// included, while Unity's Instantiate carries over only serialized fields and
				// leaves the others at the values a new instance starts with.
				var k = (Component)c.MemberwiseClone();
				k.id = ++ids;
				k.gameObject = n;
				if (k is Behaviour b)
					b.awoken = b.on = b.started = false;
				n.comps.Add(k);
				map[c] = k;
			}
			foreach (Transform kid in g.transform)
				CopyTree(kid.gameObject, map).transform.Attach(n.transform);
			return n;
		}

		static readonly MethodInfo shallow = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static void Repoint(object o, Dictionary<object, object> map, int depth, bool top)
		{
			for (var t = o.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.FieldType.IsPrimitive || f.FieldType.IsEnum)
						continue;
					var v = f.GetValue(o);
					if (v == null)
						continue;
					if (top && v is Delegate)
						f.SetValue(o, null);
					else
					{
						var nv = Map(v, map, depth);
						if (!ReferenceEquals(nv, v))
							f.SetValue(o, nv);
					}
				}
		}

		static object Map(object v, Dictionary<object, object> map, int depth)
		{
			if (v is Object)
				return map.TryGetValue(v, out var m) ? m : v;
			var t = v.GetType();
			if (v is Array a)
			{
				var b = (Array)a.Clone();
				if (!t.GetElementType().IsValueType)
					for (int i = 0; i < b.Length; i++)
						if (b.GetValue(i) != null)
							b.SetValue(Map(b.GetValue(i), map, depth), i);
				return b;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v)
					l.Add(e == null ? null : Map(e, map, depth));
				return l;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
				return Activator.CreateInstance(t, v);
			if (depth < 4 && t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
			{
				var c = shallow.Invoke(v, null);
				Repoint(c, map, depth + 1, false);
				return c;
			}
			return v;
		}
	}
}
