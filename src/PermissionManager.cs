/*
 * Touching the screen requests permission through the ad plugin, then replaces this scene with
 * intro.
 */
using UnityEngine;
using SA.Common.Pattern;

public class PermissionManager : BCScene {

	public void TouchScreen()
	{
		SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.requestPermission ();
		BCSceneManager.Instance.Action (BCSceneManager.ACTION.ACTION_REPLACE, SceneList.intro.ToString ());
	}
}
