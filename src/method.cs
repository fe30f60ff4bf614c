using UnityEngine;

/// <summary>
/// UI helpers for wiring buttons and moving objects between camera layers.
/// </summary>
public class method
{
	/// <summary>
	/// Adds (never replaces) a click handler calling target.methodName(param) and returns it, so
	/// the caller can remove exactly this delegate later.
	/// </summary>
	public EventDelegate setBtnEvent (UIButton btn, MonoBehaviour target, string methodName, object param, System.Type paramType)
	{
		EventDelegate del = new EventDelegate (target, methodName);

		EventDelegate.Parameter para = new EventDelegate.Parameter ();
		para.obj = param as Object;
		para.expectedType = paramType;

		del.parameters [0] = para;

		btn.onClick.Add (del);

		return del;
	}

	public static void ChangeLayersRecursively (Transform root, string layerName)
	{
		root.gameObject.layer = LayerMask.NameToLayer (layerName);

		for (int i = 0; i < root.childCount; i++)
			ChangeLayersRecursively (root.GetChild (i), layerName);
	}
}
