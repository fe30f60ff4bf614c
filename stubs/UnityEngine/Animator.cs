// Stands in for UnityEngine.Animator (records the state it was told to play, its triggers, parameters and
// speed; plays nothing and fires no animation events), AnimatorStateInfo and the 2D colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Animator : Behaviour
	{
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();

		/// <summary>Stand-in only: the last state played.</summary>
		public string state { get; private set; }
		/// <summary>Stand-in only: triggers set and not reset, in order.</summary>
		public List<string> triggers { get; private set; } = new List<string>();
		/// <summary>Stand-in only: bool / int / float parameters.</summary>
		public Dictionary<string, object> parameters { get; private set; } = new Dictionary<string, object>();
		public float speed = 1f;

		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (var c in name)
				h = (h ^ c) * 16777619;
			names[(int)h] = name;
			return (int)h;
		}

		static string Name(int hash) { return names.TryGetValue(hash, out var n) ? n : hash.ToString(); }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { state = stateName; }
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { state = Name(stateNameHash); }
		public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity) { state = stateName; }
		public void PlayInFixedTime(int stateNameHash, int layer = -1, float fixedTime = float.NegativeInfinity) { state = Name(stateNameHash); }
		public void CrossFade(string stateName, float transitionDuration, int layer = -1) { state = stateName; }
		public void SetTrigger(string name) { triggers.Add(name); }
		public void SetTrigger(int id) { SetTrigger(Name(id)); }
		public void ResetTrigger(string name) { triggers.Remove(name); }
		public void ResetTrigger(int id) { ResetTrigger(Name(id)); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0f; }
		public void Rebind() { }

		/// <summary>The last played state, already at its end (normalizedTime 1, length 1).</summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { name = state }; }
	}

	public partial struct AnimatorStateInfo
	{
		internal string name;

		public bool IsName(string name) { return this.name != null && name == this.name; }
		public float length { get { return 1f; } }
		public float normalizedTime { get { return 1f; } }
		public int shortNameHash { get { return Animator.StringToHash(name ?? ""); } }
		public int fullPathHash { get { return shortNameHash; } }
	}

	public partial class Collider2D : Behaviour { }

	public partial class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
	}
}
