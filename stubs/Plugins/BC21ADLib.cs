// Stands in for the BC21 ad library (BC21ADLib): every ad loads, shows (printed) and closes at once, and the
// closing is reported back through the caller's delegate.
using System;
using UnityEngine;

public static class BC21ADLib
{
	public enum Domain { _7DAY }
	public enum Orientation { portrait }
	public enum AniType { none }
	public delegate void Del();

	public static bool IsClosedADFront { get; private set; }
	public static bool IsActiveADMid { get; private set; }

	public static void Init(Domain domain, Orientation orientation, Vector2 size, bool a, bool b, SystemLanguage language)
	{
		Console.WriteLine("[Ad] BC21 init " + domain + " " + language);
	}

	public static void ReqADFront(Del onClosed, bool b)
	{
		Console.WriteLine("[Ad] front ad shown and closed");
		IsClosedADFront = true;
		if (onClosed != null) onClosed();
	}

	public static void ReqADIcon(bool b) { Console.WriteLine("[Ad] icon ad shown"); }

	public static void HideADIcon() { Console.WriteLine("[Ad] icon ad hidden"); }

	public static void ReqADMid(AniType type) { Console.WriteLine("[Ad] mid ad shown and closed"); }
}
