// Stands in for UnityEngine.MonoBehaviour and the coroutine types (Coroutine, YieldInstruction,
// WaitForSeconds...): coroutines run on the simulated clock of UnityEngine.Player.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public partial class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, e = routine };
			Player.routines.Add(co);
			Player.Step(co);
			return co;
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			for (var t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					int n = m.GetParameters().Length;
					if (m.Name == methodName && typeof(IEnumerator).IsAssignableFrom(m.ReturnType) && n <= 1)
						return StartCoroutine((IEnumerator)m.Invoke(this, n == 0 ? null : new[] { value }));
				}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		public void StopAllCoroutines() { Player.routines.ForEach(c => { if (c.owner == this) c.done = true; }); }
	}

	public partial class YieldInstruction { }

	public partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator e;
		internal object wait;
		internal double until;
		internal int last;
		internal bool done;
	}

	public partial class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
