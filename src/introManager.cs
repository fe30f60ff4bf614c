/*
 * Logo intro scene. A call to companyLogoEnd fades into nextLogo, which swaps to the game logo,
 * plays the main music and starts wait_Process. After waitTime seconds, wait_Process picks a
 * language and initialises the ad libraries and Twitter. When BecomeAdPlugin reports its init
 * result, initAdComplete sets up the banner and the free-charge buttons, then replaces this scene
 * with main.
 */
using UnityEngine;
using System.Collections;

public class introManager : BCScene {

	public GameObject companyLogo;
	public GameObject gameLogo;
	public float waitTime = 3f;

	protected override void Awake(){
		base.Awake ();
		Singleton<MasterPopUpManager>.Instance.setTopUI (false, false, false, false, false);
		baseManager.ActiveBanner (false);
	}

	IEnumerator wait_Process(){
		yield return new WaitForSeconds (waitTime);
		// Maps the device language onto the four supported ones. Chinese with no script given goes
		// to Traditional, and any unlisted language falls back to English.
		SystemLanguage Langauge = SystemLanguage.English;
		switch(Application.systemLanguage){
		case SystemLanguage.ChineseTraditional:
		case SystemLanguage.Chinese:
			Langauge = SystemLanguage.ChineseTraditional;
			break;
		case SystemLanguage.ChineseSimplified:
			Langauge = SystemLanguage.ChineseSimplified;
			break;
		case SystemLanguage.Japanese:
			Langauge = SystemLanguage.Japanese;
			break;
		case SystemLanguage.English:
			Langauge = SystemLanguage.English;
			break;
		default:
			Langauge = SystemLanguage.English;
			break;
		}
		BC21ADLib.Init( BC21ADLib.Domain._7DAY, BC21ADLib.Orientation.portrait, new Vector2( 720f, 1280f ), true, true, Langauge );
		SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.initAd (BecomeAdPlugin.DOMAIN_7DAY, Application.systemLanguage);
		SA.Common.Pattern.Singleton<SPTwitter>.Instance.Init ("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
	}

	public void companyLogoEnd(){
		Singleton<baseObj>.Instance.fadeInOut (nextLogo);
	}

	public void nextLogo(){
		companyLogo.SetActive (false);
		gameLogo.SetActive (true);
		StartCoroutine (wait_Process ());
		Singleton<baseObj>.Instance.playMusic ("main");
	}

	void OnEnable(){
		BecomeAdPlugin.InitAdComplete += initAdComplete;
	}

	void OnDisable(){
		BecomeAdPlugin.InitAdComplete -= initAdComplete;
	}

	/// <summary>
	/// Runs on success and on failure alike. A false flag only skips the banner; the free-charge
	/// buttons are still set and the scene still moves to main.
	/// </summary>
	void initAdComplete(bool flag){
		Debug.Log ("initAdComplete : "+flag);
		if (flag) {
			SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.showBannerMain (BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
		}
		for(int i=0; i < Singleton<baseObj>.Instance.freeChargeBtns.Count; i ++){
			Singleton<baseObj>.Instance.freeChargeBtns[i].gameObject.SetActive(SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.isUseBecomeAd());
		}
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.main.ToString(), null);
	}
}
