// Stands in for UnityEngine.Animator (records the state it was told to play, or its default state when
// enabled, its triggers and speed; plays nothing and fires no animation events), AnimatorStateInfo and the 2D
// colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Animator : Behaviour
	{
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();

		/// <summary>Stand-in only: the last state played.</summary>
		public string state { get; private set; }
		/// <summary>Stand-in only: triggers set, in order.</summary>
		public List<string> triggers { get; private set; } = new List<string>();
		public float speed = 1f;
		/// <summary>Stand-in only: the controller's default state, entered each time the Animator is enabled.</summary>
		public string defaultState { get; set; }

		void OnEnable()
		{
			if (defaultState != null)
				state = defaultState;
		}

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
		public void SetTrigger(string name) { triggers.Add(name); }

		/// <summary>The last played state, already at its end (normalizedTime 1, length 1).</summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { name = state }; }
	}

	public partial struct AnimatorStateInfo
	{
		internal string name;

		public bool IsName(string name) { return this.name != null && name == this.name; }
		public float length { get { return 1f; } }
		public float normalizedTime { get { return 1f; } }
	}

	public partial class Collider2D : Behaviour { }

	public partial class BoxCollider2D : Collider2D { }
}
