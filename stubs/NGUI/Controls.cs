// Stands in for NGUI 3.x controls (UIWidgetContainer, UIButtonColor, UIButton, UIToggle, UIProgressBar, UIInput,
// UICamera, UIScrollView) and NGUITools: state the scripts set, and the buttons' and toggles' event lists.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer { }

public class UIButton : UIButtonColor
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	string mNormal;
	Sprite mNormal2D;

	public bool isEnabled { get { return enabled; } set { enabled = value; } }

	// The button is in its normal state here, so the new normal sprite shows at once.
	public string normalSprite {
		get { return mNormal; }
		set { mNormal = value; var s = GetComponent<UISprite>(); if (s != null) s.spriteName = value; }
	}

	public Sprite normalSprite2D {
		get { return mNormal2D; }
		set { mNormal2D = value; var s = GetComponent<UI2DSprite>(); if (s != null) s.sprite2D = value; }
	}
}

public class UIToggle : UIWidgetContainer
{
	static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;
	public int group;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive;

	// In a group, turning one on turns the others off; the last one can be turned off only with optionCanBeNone.
	public bool value {
		get { return mIsActive; }
		set { if (group == 0 || value || optionCanBeNone) Set(value); }
	}

	void Set(bool state)
	{
		if (state == mIsActive) return;
		if (state && group != 0)
			foreach (var t in list.ToArray()) if (t != this && t.group == group) t.Set(false);
		mIsActive = state;
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(onChange); } finally { current = null; }
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
}

public class UIProgressBar : UIWidgetContainer
{
	float mValue;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	string mValue = "";
	public bool isSelected { get; set; }
	public string value { get { return mValue; } set { mValue = value ?? ""; if (label != null) label.text = mValue; } }
}

public class UICamera : MonoBehaviour
{
	public static bool ignoreControllerInput;
	public LayerMask eventReceiverMask = -1;
}

public class UIScrollView : MonoBehaviour
{
	// Nothing is laid out, so there is no position to reset.
	public void ResetPosition() { }
}

public static class NGUITools
{
	// Like NGUI: children are detached at once and destroyed at the end of the frame.
	public static void DestroyChildren(this Transform t)
	{
		while (t.childCount != 0)
		{
			var c = t.GetChild(0);
			c.parent = null;
			Object.Destroy(c.gameObject);
		}
	}
}
