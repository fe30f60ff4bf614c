// Stands in for NAsoft_HTE.HTE_forInspector (a typing effect for an NGUI label): each time its object is enabled
// it types originString into the UILabel on the same object, one character every `delay` seconds.
using System;
using UnityEngine;

namespace NAsoft_HTE
{
	public class HTE_forInspector : MonoBehaviour
	{
		public string originString = "";
		public float delay = 0.05f;
		public Action OnEndTyping;
		UILabel label;
		float time;
		bool typing;

		public void Set_Delay(float d) { delay = d; }

		void OnEnable()
		{
			if (label == null) label = GetComponent<UILabel>();
			if (label == null) label = gameObject.AddComponent<UILabel>();
			time = 0;
			typing = true;
			if (originString == null) originString = "";
			label.text = "";
		}

		void Update()
		{
			if (!typing) return;
			time += Time.deltaTime;
			int n = originString.Length;
			if (delay > 0) n = Math.Min(n, (int)(time / delay) + 1);
			Show(n);
		}

		// Shows the whole string at once.
		public void skip() { if (typing) Show(originString.Length); }

		void Show(int n)
		{
			label.text = originString.Substring(0, n);
			if (n < originString.Length) return;
			typing = false;
			if (OnEndTyping != null) OnEndTyping();
		}
	}
}
