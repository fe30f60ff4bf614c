/*
 * Main menu scene. On start it requests ads, grants a once-per-day gold reward and runs any action
 * that a coupon request from another scene left in tempDel. The start, album, puzzle and coupon
 * buttons go straight to their routine. When resources come from bundles, they instead wait on a
 * bundle check chain (needResBtnClick, InitCheck, CacheCheck), whose completion runs the stored
 * OnComplete. Layer and scene-change hooks hide the ad icon while anything covers the menu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GALDALIA.Analytic;

public class mainManager : BCScene{

	const int dailyRewardGold = 300;

	public	GameObject			loadingObj;
	public	UILabel 			progress;
	public	GameObject 			couponObj;
	/// <summary>
	/// Static so it survives this scene's teardown. couponRoutine stores itself here before popping
	/// back to main, and the next Start runs it and clears it.
	/// </summary>
	static	EventDelegate.Callback tempDel;

	bool	isSceneMove				= false;
	bool	isChecking				= false;

	EventDelegate.Callback	OnComplete = null;

	/// <summary>
	/// Both statics are created once and then reused, so later visits register the same delegate
	/// instances.
	/// </summary>
	static	BC21ADLib.Del			showBanner;
	static	EventDelegate.Callback	nextEvent;

	string 	progressFormat			= string.Empty;

	protected override void Awake(){
		base.Awake ();
		isSceneMove = false;
		Singleton<MasterPopUpManager>.Instance.setTopUI (false, false, false, false, false);
		baseManager.ActiveBanner (true);

		progressFormat = TransLanguageManager.Instance.getTranslateText ("RESOURCE_PROGRESS");
	}

	void OnEnable(){
		BCSceneManager.Instance.SceneChageStart += setSceneMove;
		Singleton<AdvancedBundleManager>.Instance.OnCompleteLoad += CompleteLoad;
		Singleton<AdvancedBundleManager>.Instance.OnBundleLoadFailed += DLfailed;
	}

	void Start(){
		if (SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.isInitSuccess) {
			if (showBanner == null) {
				showBanner = ClosedAdFrontDel;
			}
			BC21ADLib.ReqADFront (showBanner, true);
			BC21ADLib.ReqADIcon (true);
		}
		
		
		// Stamps the grant time in DailyGoldTime, so dailyRewardCheck turns down a second grant on
		// the same day.
		if (dailyRewardCheck ()) {
			GoldManager.gainGold (dailyRewardGold, false);
			Singleton<DataTable>.Instance.DailyGoldTime.data = Singleton<TimeManager>.Instance.Now.ToString ();
			string Title = TransLanguageManager.Instance.getTranslateText ("ATTEND_REWARD_TITLE");
			string icon = string.Format ("{0} {1}", dailyRewardGold, TransLanguageManager.Instance.getTranslateText ("GOLD"));
			string Desc = string.Format (TransLanguageManager.Instance.getTranslateText ("ATTEND_REWARD_MENT"), dailyRewardGold);
			Singleton<MasterPopUpManager>.Instance.openGoldrewardpopup (Title, "gold_icon", icon, Desc, false);
			Singleton<DataTable>.Instance.DailyCheckBoxs.delete ();
		}
		Singleton<baseObj>.Instance.playMusic ("main");
		if (tempDel != null) {
			tempDel ();
			tempDel = null;
		}
	}

	/// <summary>
	/// The scene manager sets this flag before a scene change, so RemoveLayer does not ask for the
	/// ad icon again while the scene is leaving.
	/// </summary>
	void setSceneMove(string sceneName){
		isSceneMove = true;
		BC21ADLib.HideADIcon ();
	}

	/// <summary>
	/// Rewritten every frame, with the loader's index and count passed as arguments 0 and 1 to the
	/// translated format.
	/// </summary>
	void Update(){
		progress.text = string.Format (progressFormat, Singleton<AdvancedBundleManager>.Instance.bundleIdx, 
		                               Singleton<AdvancedBundleManager>.Instance.buildStatesCount);
	}

	void OnDisable(){
		BCSceneManager.Instance.SceneChageStart -= setSceneMove;
		Singleton<AdvancedBundleManager>.Instance.OnCompleteLoad -= CompleteLoad;
		Singleton<AdvancedBundleManager>.Instance.OnBundleLoadFailed -= DLfailed;
	}

	/// <summary>
	/// Callback for the front ad. It shows the main banner when the current scene is main, and the
	/// in-game banner otherwise.
	/// </summary>
	static void ClosedAdFrontDel() {
		Debug.Log ("showBanner");
		bool isInGameScene = BCSceneManager.Instance.CurrentScene ().name == SceneList.main.ToString ();
		if (isInGameScene) {
			SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.showBannerMain (BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
		} else {
			SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.showBannerInGame (BC21ADLib.IsClosedADFront, BC21ADLib.IsActiveADMid);
		}
	}

	void startRoutine(){
		//시작 개시
		if (!Singleton<DataTable>.Instance.IsPrologue.data) {
			DialogueManager.category = DialogueManager.FolderCategory.prologue;
			DialogueManager.StoryXml = "prologue";
			storycoverManager.coverType = storycoverManager.CoverType.prologue;
			if(nextEvent == null){
				nextEvent = ()=>{Singleton<DataTable>.Instance.IsPrologue.data = true;};
			}
			DialogueManager.OnEndDialogue += nextEvent;
			if(!Singleton<DataTable>.Instance.IsTutorial.data){
				DialogueManager.nextScene = SceneList.tutorial;
			}else{
				DialogueManager.nextScene = SceneList.myroom;
			}
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.main.ToString(),  SceneList.storycover.ToString());
		}else if(!Singleton<DataTable>.Instance.IsTutorial.data){
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.main.ToString(),  SceneList.tutorial.ToString());
		}else{
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.main.ToString(),  SceneList.myroom.ToString());
		}
	}

	void albumRoutine(){
		//겔러리 실행
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.main.ToString(),  SceneList.album.ToString());
	}

	void puzzleRoutine(){
		//퍼즐 실행
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_INSERT, SceneList.main.ToString(),  SceneList.xcollection.ToString());
	}

	public void settingClick(){
		Singleton<MasterPopUpManager>.Instance.openSettingpopup();
		Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
	}

	public void startClick(){
		if (Singleton<baseObj>.Instance.IsResourceFromBundle) {
			needResBtnClick(startRoutine);
		} else {
			startRoutine();
		}
		Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
	}

	public void albumClick(){
		if (Singleton<baseObj>.Instance.IsResourceFromBundle) {
			needResBtnClick(albumRoutine);
		} else {
			albumRoutine();
		}
		Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
	}

	public void puzzleClick(){
		if (Singleton<baseObj>.Instance.IsResourceFromBundle) {
			needResBtnClick(puzzleRoutine);
		} else {
			puzzleRoutine();
		}
		Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
	}

	public void eventClick(){
		Singleton<MasterPopUpManager>.Instance.openGoldchargepopup(1);
		Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
	}

	public void couponClick(){
		if (Singleton<baseObj>.Instance.IsResourceFromBundle) {
			needResBtnClick(couponRoutine);
		} else {
			couponRoutine();
		}
		Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
	}

	void couponRoutine(){
		// Coupons open only on the main scene. From any other scene it pops back to main and lets
		// Start finish the job through tempDel.
		if (Singleton<MasterPopUpManager>.Instance.nowScene.name != SceneList.main.ToString ()) {
			tempDel = couponRoutine;
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POPFORNAME, SceneList.main.ToString());
		} else {
			Singleton<MasterPopUpManager>.Instance.openCouponpopup ();
		}
	}

	/// <summary>
	/// Compares calendar days, not elapsed hours: a later year, or the same year with a later
	/// DayOfYear, counts as a new day. An empty stamp becomes DateTime's default of year 1, so the
	/// first run grants gold. When the time sync has not succeeded, it never grants.
	/// </summary>
	bool dailyRewardCheck(){
		if (Singleton<TimeManager>.Instance.isSuccess) {
			string timeData = Singleton<DataTable>.Instance.DailyGoldTime.data;
			DateTime OldDay = timeData != string.Empty ? DateTime.Parse (timeData) : new DateTime ();
			if (Singleton<TimeManager>.Instance.Now.Year > OldDay.Year) {
				return true;
			} else if (Singleton<TimeManager>.Instance.Now.Year == OldDay.Year) {
				if (Singleton<TimeManager>.Instance.Now.DayOfYear > OldDay.DayOfYear) {
					return true;
				}
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Only the latest callback is kept. A check already in progress is not restarted, so a second
	/// tap just changes what runs when it completes.
	/// </summary>
	void needResBtnClick(EventDelegate.Callback OnLoaded){
		OnComplete = OnLoaded;
		if (!isChecking) {
			isChecking = true;
			InitCheck();
		}
	}

	public override void AddLayer (BCLayer layer){
		base.AddLayer(layer);
		BC21ADLib.HideADIcon ();
	}

	public override void RemoveLayer (BCLayer layer){
		base.RemoveLayer(layer);
		// Asks for the ad icon again only when the last layer closes and the scene is not
		// changing.
		if (GetLayerCount() < 1 && !isSceneMove) {
			BC21ADLib.ReqADIcon (true);
		}
	}
	 
	/// <summary>
	/// In state NotInit it polls again every 0.1 s, InitComplete moves on to CacheCheck, and
	/// DataLoadFailed logs and stops. Any other state returns with isChecking still true, so later
	/// taps only replace OnComplete.
	/// </summary>
	void InitCheck(){
		switch(Singleton<AdvancedBundleManager>.Instance.nowState){
		case AdvancedBundleManager.ProcessState.NotInit : 
			StartCoroutine(retryInitCheck());
			break;
		case AdvancedBundleManager.ProcessState.InitComplete : 
			isChecking = false;
			CacheCheck();
			break;
		case AdvancedBundleManager.ProcessState.DataLoadFailed :
			isChecking = false;
			Debug.LogError("BMData 불러오기 실패");
			break;
		}
	}

	IEnumerator retryInitCheck(){
		yield return new WaitForSeconds (0.1f);
		InitCheck ();
	}

	void CacheCheck(){
		// With a valid cache, the bundles load here and the loading layer is shown while bundleIdx
		// is below the count. Otherwise a popup sends the player to the resource scene, whose
		// completion calls CompleteLoad.
		if (Singleton<AdvancedBundleManager>.Instance.CacheCheck ()) {
			Singleton<AdvancedBundleManager>.Instance.LoadAllBundles ();
			if(Singleton<AdvancedBundleManager>.Instance.bundleIdx < Singleton<AdvancedBundleManager>.Instance.buildStatesCount){
				AddLayer(loadingObj.GetComponent<BCLayer>());
			}
		} else {
			string trueBtnText = TransLanguageManager.Instance.getTranslateText("RESOURCE_NONE");
			Singleton<MasterPopUpManager>.Instance.openOkpopup (trueBtnText, ()=>{
				ResourceScene.OnCompelte = CompleteLoad;
				BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.resource.ToString());
			}, string.Empty, false);
		}
	}

	void CompleteLoad(){
		Debug.Log (OnComplete);
		// OnComplete is not cleared, so a later load completion repeats the last requested action.
		if (OnComplete != null) {
			OnComplete();
		}
	}

	public void DLfailed(string error){
		Debug.LogError ("번들 로드 실패 : " + error);
	}
}
