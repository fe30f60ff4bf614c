/*
 * Shows bundle download progress. Handlers attach to the bundle manager's events while enabled,
 * Start begins loading and background rotation, and each step shows a random translated message.
 * When loading completes, the static OnCompelte callback runs once and is cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ResourceScene : BCScene 
{
	public UILabel message;
	public UILabel progressLabel;
	public UIProgressBar progress;
	public UI2DSprite bg;

	public static EventDelegate.Callback OnCompelte;

	private int bgIdx = 0, bdIdx = 0;
	private string[] bgs = new string[]{"resource_1", "resource_2", "resource_3"};
	private string[] ments = new string[] { "RESOURCE_RANDOM_MENT_1", "RESOURCE_RANDOM_MENT_2", "RESOURCE_RANDOM_MENT_3", "RESOURCE_RANDOM_MENT_4", "RESOURCE_RANDOM_MENT_5" };

	void Awake()
	{
		baseManager.ActiveBanner (false);
	}

	void OnEnable()
	{
		Singleton<AdvancedBundleManager>.Instance.OnDLProgress += updateProgress;
		Singleton<AdvancedBundleManager>.Instance.OnStartStep += RandomMessage;
		Singleton<AdvancedBundleManager>.Instance.OnCompleteLoad += LoadEnd;
	}

	void Start()
	{
		StartCoroutine(BgChange(5f));
		Singleton<AdvancedBundleManager>.Instance.LoadAllBundles ();
	}

	void OnDisable()
	{
		Singleton<AdvancedBundleManager>.Instance.OnDLProgress -= updateProgress;
		Singleton<AdvancedBundleManager>.Instance.OnStartStep -= RandomMessage;
		Singleton<AdvancedBundleManager>.Instance.OnCompleteLoad -= LoadEnd;
	}

	IEnumerator BgChange(float nextTime)
	{
		// bgIdx wraps modulo the three names, so the images repeat in order; each cycle starts a
		// fresh coroutine after the wait.
		bg.sprite2D = Resources.Load<Sprite>("ResourceScene/png/" + bgs[bgIdx++ % bgs.Length]);

		yield return new WaitForSeconds(nextTime);

		StartCoroutine(BgChange(nextTime));
	}

	public void RandomMessage()
	{
		int randIdx = UnityEngine.Random.Range(0, ments.Length);

		message.text = TransLanguageManager.Instance.getTranslateText(ments[randIdx]);
	}

	public void updateProgress(float p)
	{
		progress.value = p;

		// Progress of 1 or more switches the label to the apply message.
		if(p < 1.0f)
		{
			progressLabel.text = ((int)(p*100)).ToString() + "%";

			// Example: p = 0.456 shows 45% followed by the bundle counter, as NGUI color-tagged
			// text.
			progressLabel.text = 
				string.Format("[515151]{0}% ([C7602E]{1}[-]/{2})[-]", ((int)(p*100)).ToString(),
					Singleton<AdvancedBundleManager>.Instance.bundleIdx,
					Singleton<AdvancedBundleManager>.Instance.buildStatesCount);
		}
		else
			patching();
	}

	public void patching()
	{
		progressLabel.text = TransLanguageManager.Instance.getTranslateText("RESOURCE_APPLY");
	}

	public void LoadEnd()
	{
		if (OnCompelte != null) {
			OnCompelte();
			// Cleared so a later load does not run the same callback again.
			OnCompelte = null;
		}

		message.text = TransLanguageManager.Instance.getTranslateText ("RESOURCE_COMPLETE");
	}
}
