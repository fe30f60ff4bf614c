/*
 * Holds the game-wide UI objects and offers three services: a screen fade with a callback, a
 * button sound and background-music switching. fadeInOut plays the fade-out clip on the fade panel
 * and ignores controller input. It waits one fadeDuration, runs the callback while the screen is
 * covered, then re-enables input and plays the fade-in clip.
 */
using UnityEngine;
using System.Collections;

public class baseObj : Singleton<baseObj>
{
	public bool IsResourceFromBundle = false;
	public UICamera baseUiCamera;
	public GameObject bannerObj;
	public GameObject fadePanel;
	public System.Collections.Generic.List<UIButton> freeChargeBtns;

	/// <summary>
	/// The duration is the inverse of the panel Animator's speed: speed 2 reads as 0.5 seconds, and
	/// assigning 0.5 stores speed 2.
	/// </summary>
	public float fadeDuration {
		get { return 1.0f / (Singleton<baseObj>.Instance.fadePanel.GetComponent<Animator> ().speed); }
		set { Singleton<baseObj>.Instance.fadePanel.GetComponent<Animator> ().speed = 1.0f / value; }
	}

	public void fadeInOut(EventDelegate.Callback OnFadeOut){
		StartCoroutine (fadeInOutRoutine (OnFadeOut));
	}

	private IEnumerator fadeInOutRoutine(EventDelegate.Callback OnFadeOut){
		UICamera.ignoreControllerInput = true;
		Singleton<baseObj>.Instance.fadePanel.GetComponent<Animator> ().Play ("fade_out");
		yield return new WaitForSeconds (fadeDuration);
		if (OnFadeOut != null) {
			OnFadeOut ();
		}
		UICamera.ignoreControllerInput = false;
		Singleton<baseObj>.Instance.fadePanel.GetComponent<Animator> ().Play ("fade_in");
	}


	public void playBtnSound(BtnSoundType type = BtnSoundType.e_button) {
		AudioController.Play ("02 button");
	}

	/// <summary>
	/// Starts the track only when nothing is playing or a different id is playing, so a scene
	/// asking for its own current track does not restart it.
	/// </summary>
	public void playMusic(string id)
	{
		var oldBGM = AudioController.GetCurrentMusic ();
		if(oldBGM != null)
		{
			if(oldBGM.audioID != id)
			{
				AudioController.PlayMusic (id, 1.0f, 0.0f);
			}
		}
		else
		{
			AudioController.PlayMusic (id, 1.0f, 0.0f);
		}
	}
}
