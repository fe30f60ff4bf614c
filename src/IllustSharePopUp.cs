/*
 * Illustration viewer with a one-time Twitter share reward. setIllustSharePopUp loads share texts
 * from XML into a static table keyed by image name, then shows the illustration. It hides the
 * share button if the image is already recorded in SharedIllust. Sharing runs twitBtnClick,
 * ShareTwit, then TwitterSendImage; a user who is not yet authenticated is sent to authentication
 * first, and OnTwitterAuth retries the share. A successful post while the button is still visible
 * pays 300 gold, records the image and hides the button.
 */
using UnityEngine;
using System.Collections;
using stt_XmlParser;
using SaveDataType;
using System.Diagnostics;
using SA.Common.Pattern;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;

public class IllustSharePopUp : mLayer
{
	public class IllustShareMent
	{
		public string imgName;
		public string shareImg;
		public string shareMent;
	}
	
	/// <summary>
	/// Loaded once and shared across instances. Duplicate imgName entries in the XML make Add
	/// throw, and an image without an entry makes ShareTwit throw.
	/// </summary>
	static Dictionary<string,IllustShareMent> ShareMentDict = null;
	
	bool isSharing = false;
	
	private string commonDataPath {
        get {return TransLanguageManager.dataPath + "xml/data/sns/";}
    }
	
	public GameObject btns;
	public GameObject twitBtn;
	public Illust illust;
	public UILabel shareRewardLabel;
	
	private string illustName = string.Empty;
	private const int rewardGold = 300;
	
	/// <summary>
	/// Closing records the illustration in SharedIllust even when no post was made, so reopening it
	/// hides the share button.
	/// </summary>
	protected override void Close ()
	{
		//close 될때 한번만 저장하개끔 함.
		Singleton<DataTable>.Instance.SharedIllust.addItem(illustName);
		
		base.Close ();
	}
	
	void OnEnable ()
	{
		SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnTwitterInitedAction += OnTwitterInit;
		SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnAuthCompleteAction += OnTwitterAuth;
		SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnPostingCompleteAction += OnTwitterPost;
	}
	
	void OnDisable ()
	{
		SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnTwitterInitedAction -= OnTwitterInit;
		SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnAuthCompleteAction -= OnTwitterAuth;
		SA.Common.Pattern.Singleton<SPTwitter>.Instance.OnPostingCompleteAction -= OnTwitterPost;
	}

    public void setIllustSharePopUp(string resName, GameObject[] deActives = null, Illust.ResType resType = Illust.ResType.illust) {
		//트위터 데이터 로드
		if(ShareMentDict == null){
			var xmls = XmlParser.Read<IllustShareMent>(commonDataPath + "illust_share_ment", false, false);
			
			ShareMentDict = new Dictionary<string, IllustShareMent>();
			for(int i = 0 ; i < xmls.Count ; i++){
				ShareMentDict.Add(xmls[i].imgName,xmls[i]);
			}
		}
		
		illustName = resName;
		illust.setIllustPopUp(resName, this.OnScreenTouch,resType);
		illust.deActives = deActives;
		
		if(twitBtn != null && Singleton<DataTable>.Instance.SharedIllust.ContainsItem(illustName)){
			twitBtn.SetActive(false);
		}
		
		if(shareRewardLabel != null){
			shareRewardLabel.text = "+" + rewardGold;
		}
	}
	
	
	public void twitBtnClick()
	{
		// isSharing blocks repeated taps for one second until unlockShare clears it;
		// StartCoroutine finds that coroutine by its method name.
		if (!isSharing){
			isSharing = true;
			
			Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
			
			StartCoroutine("unlockShare");
			
			ShareTwit();
		}
	}
	
	IEnumerator unlockShare()
	{
		yield return new WaitForSeconds(1f);
		
		isSharing = false;
	}
	
	private void ShareTwit()
	{
		var shareBundle = Singleton<AdvancedBundleManager>.Instance.getAssetBundle("share");
		// The sprite is looked up in the "share" asset bundle by its shareImg name plus ".png".
		var illustImage = shareBundle.LoadAsset<Sprite>(ShareMentDict[illustName].shareImg + ".png");
		
		TwitterSendImage(ShareMentDict[illustName].shareMent, illustImage);
	}
	
	private void OnShared ()
	{
		GoldManager.gainGold(rewardGold, true);
		Singleton<DataTable>.Instance.SharedIllust.addItem(illustName);
		
		
		Singleton<MasterPopUpManager>.Instance
		         		.openToastpopup(string.Format("+{0} {1}",rewardGold, TransLanguageManager.Instance.getTranslateText("GOLD")));
		twitBtn.SetActive(false);
	}
	
	private void OnScreenTouch()
	{
		// Tapping the illustration toggles the button overlay on and off.
		bool isActive = btns.activeSelf;
		btns.SetActive(!isActive);
		
		Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_touch);
	}
	
	
	//--> Twitter
	
	
	void OnTwitterInit (TWResult res)
	{
		Debug.Log("OnTwitterInit : "+res.IsSucceeded);
		
		if(res.IsSucceeded)
		{
		}
	}
	
	void OnTwitterAuth (TWResult res)
	{
		Debug.Log("OnTwitterAuth : "+res.IsSucceeded);
		
		if(res.IsSucceeded)
		{
			ShareTwit();
		}
	}
	
	void OnTwitterPost (TWResult res)
	{
		Debug.Log("OnTwitterPost : "+res.IsSucceeded);
		
		// A post that ends after the reward was paid (the button is hidden then) pays nothing more.
		if(res.IsSucceeded && twitBtn.activeSelf)
		{
			OnShared();
		}
	}
	
	private void TwitterSendImage(string message, Sprite Image)
	{
		// Without authentication, only the login starts here; the post is sent later from
		// OnTwitterAuth.
		if(!SA.Common.Pattern.Singleton<SPTwitter>.Instance.IsAuthed) {
			SA.Common.Pattern.Singleton<SPTwitter>.Instance.AuthenticateUser();
		}else {
			var texture = Image.texture;
			// Apply uploads any pending texture changes before the texture is handed to Post.
			texture.Apply();
			SA.Common.Pattern.Singleton<SPTwitter>.Instance.Post(message, texture);
		}	
	}
}
