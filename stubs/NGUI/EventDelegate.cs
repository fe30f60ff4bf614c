// Stands in for NGUI 3.x EventDelegate: a callback, or a target's method found by name (public or private)
// whose arguments come from `parameters`; plus NGUI's helpers for event lists such as UIButton.onClick.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[System.Serializable]
	public class Parameter
	{
		public Object obj;
		public System.Type expectedType = typeof(void);
		object mValue;
		bool mSet;
		public object value { get { return mSet ? mValue : obj; } set { mValue = value; mSet = true; } }
	}

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;
	MethodInfo mMethod;
	Parameter[] mParameters;

	public EventDelegate(Callback call)
	{
		mCallback = call;
		if (call != null) { mTarget = call.Target as MonoBehaviour; mMethodName = call.Method.Name; }
	}

	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public MonoBehaviour target { get { return mTarget; } }
	public string methodName { get { return mMethodName; } }

	// One slot per parameter of the method, each expecting the parameter's type.
	public Parameter[] parameters {
		get {
			if (mParameters == null)
			{
				var ps = mCallback != null ? new ParameterInfo[0] : Method().GetParameters();
				mParameters = new Parameter[ps.Length];
				for (int i = 0; i < ps.Length; i++) mParameters[i] = new Parameter { expectedType = ps[i].ParameterType };
			}
			return mParameters;
		}
	}

	MethodInfo Method()
	{
		const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (var t = mTarget.GetType(); mMethod == null && t != null; t = t.BaseType) mMethod = t.GetMethod(mMethodName, f);
		if (mMethod == null) throw new System.MissingMethodException(mTarget.GetType().Name, mMethodName);
		return mMethod;
	}

	// Like NGUI, nothing runs once the target component is destroyed.
	public bool Execute()
	{
		if (mCallback != null)
		{
			if (mCallback.Target is Object o && o == null) return false;
			mCallback();
			return true;
		}
		if (mTarget == null) return false;
		var ps = parameters;
		var args = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++) args[i] = ps[i] == null ? null : ps[i].value;
		Method().Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, args, null);
		return true;
	}

	public override bool Equals(object obj)
	{
		var d = obj as EventDelegate;
		if (d == null) return false;
		if (mCallback != null || d.mCallback != null) return Equals(mCallback, d.mCallback);
		return mTarget == d.mTarget && mMethodName == d.mMethodName;
	}

	// Runs every delegate in the list; a delegate may change the list while it runs.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			var d = list[i];
			if (d != null)
			{
				d.Execute();
				if (i >= list.Count) break;
				if (list[i] != d) continue;
			}
			i++;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, new EventDelegate(callback)); }

	// Adds the delegate unless an equal one is in the list already.
	public static EventDelegate Add(List<EventDelegate> list, EventDelegate del)
	{
		int i = list.IndexOf(del);
		if (i >= 0) return list[i];
		list.Add(del);
		return del;
	}
}
