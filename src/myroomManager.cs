/*
 * Home scene. Awake loads the tip lines from XML plus one translated tip. Init reads the episode,
 * flow and completion flags from DataTable, chooses a GameState and writes it back. It then
 * initializes the three look lists, sets the start button label and tags, and shows the preview
 * guide on first visit. The UICamera and tip stay disabled until endIntroAni, which selects the
 * toggle, checks the hidden character unlock and may open a premium popup. startBtnClick
 * dispatches on gameState and then on flowState to push a scene or resume a story.
 */
using System.Collections.Generic;
using UnityEngine;
using mClass;

public class myroomManager : BCScene
{
    public GameState gameState;
    public FlowState flowState;

    public UICamera camera;

    public GameObject scenePanel;
    public UIToggle[] toggles;
	public UILabel startBtnLabel;

    public GameObject[] tags;
    private int nowEpisode;

    public basicLookList basicLooks;
    public dateLookList dateLooks;
    public presentLookList presentLooks;

    private List<SingleString> tipData;

    public RandomTip tip;
	public TipList tip2;

    public static bool IsfromTutorial;
	public Transform goBtnParticlePos;

	public GameObject preview_guide;

	public premiumPopUp premiumPop1;
	public premiumPopUp premiumPop2;
	public premiumPopUp premiumPop3;
	public premiumPopUp premiumPop4;

    private int selectedToggle;


    /// <summary>
    /// The path is rebuilt from TransLanguageManager.dataPath on every read.
    /// </summary>
    private string commonDataPath
    {
        get
        {
            return TransLanguageManager.dataPath + "xml/data/myroom/";
        }
    }

    protected override void Awake()
    {
        base.Awake();
		baseManager.ActiveBanner (true);
		Singleton<MasterPopUpManager>.Instance.setTopUI(true, true, true, false, true);
        tip.gameObject.SetActive(false);

        tipData = XmlParser.Read<SingleString>(commonDataPath + "tip_ment", false, false);


        // The tip array is sized to the XML entry count, so an empty file gives an empty array.
        tip.Tips = new string[tipData.Count];

        for (int i = 0; i < tipData.Count; i++)
        {

            tip.Tips[i] = tipData[i].ment;
        }

		tip2.Tips = new string[1];

		tip2.Tips [0] = TransLanguageManager.Instance.getTranslateText ("MYROOM_TIP_1");
    }

    // Use this for initialization
    void Start()
    {
        Init();

    }

    public void Init()
    {
        tip.gameObject.SetActive(false);
        camera.enabled = false;
        scenePanel.SetActive(false);

        // optionCanBeNone lets every toggle be off during the intro; endIntroAni selects one and
        // turns this off again.
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].optionCanBeNone = true;
            toggles[i].value = false;
        }

        nowEpisode = Singleton<DataTable>.Instance.Episode.data;

        flowState = (FlowState)Singleton<DataTable>.Instance.FlowState.data;

        // Checks run in order: episode 3 with the date undone gives Date, 5 with the festival
        // undone gives Festival, 6 with the special date undone gives SpDate, above 6 gives
        // Ending, and anything else gives Normal. For example, episode 5 with IsFestivalDone set
        // falls through to Normal.
        if (nowEpisode == 3 && !Singleton<DataTable>.Instance.IsDateDone.data)
        {
            Debug.Log("reviewTiming" + Singleton<DataTable>.Instance.IsReview.data);

            gameState = GameState.Date;
            // The review prompt appears only while IsReview is false and the BecomeAd plugin
            // reports use; GoReview sets IsReview, so after it runs the prompt is no longer shown.
            if (!Singleton<DataTable>.Instance.IsReview.data && SA.Common.Pattern.Singleton<BecomeAdPlugin>.Instance.isUseBecomeAd())
            {
                Debug.Log("review");
                var message = TransLanguageManager.Instance.getTranslateText("REVIEW_MENT");
                var noText = TransLanguageManager.Instance.getTranslateText("CANCEL");
                var yesText = TransLanguageManager.Instance.getTranslateText("CONFIRM");

                Singleton<MasterPopUpManager>.Instance.openOkCancelPopUp(message, null, noText, yesText, GoReview);
            }
        }
        else if (nowEpisode == 5 && !Singleton<DataTable>.Instance.IsFestivalDone.data)
        {
            gameState = GameState.Festival;

            // The festival popup opens only when the saved flow is Choice.
            if (flowState == FlowState.Choice)
            {
                var message = TransLanguageManager.Instance.getTranslateText("FESTIVAL_POPUP_MENT");

                Singleton<MasterPopUpManager>.Instance.openHalloweenpopup(message);
            }
        }
        else if (nowEpisode == 6 && !Singleton<DataTable>.Instance.IsSpDateDone.data)
        {
            gameState = GameState.SpDate;
        }
        else if (nowEpisode > 6)
        {
            gameState = GameState.Ending;
            // The like-check popup opens automatically only at the Intro step of the ending.
            if (flowState == FlowState.Intro)
            {
                Singleton<MasterPopUpManager>.Instance.openLikecheckpopup();
            }
        }
        else
        {
            gameState = GameState.Normal;
        }


        // A mid ad is requested only on episodes 4 and 6.
        switch (nowEpisode)
        {
            case 4:
            case 6:
                BC21ADLib.ReqADMid(BC21ADLib.AniType.none);
                break;
        }
		// Stored as an int, matching the GameState enum values.
		Singleton<DataTable>.Instance.GameState.data = (int)gameState;
        setItemList();
        setRoomUI(gameState);

		// The guide is shown once; the flag is cleared as soon as it appears.
		if (Singleton<DataTable>.Instance.IsFirstPreviewBtn.data)
		{
			preview_guide.SetActive(true);
			Singleton<DataTable>.Instance.IsFirstPreviewBtn.data = false;
		}
		else
		{
			preview_guide.SetActive(false);
		}

        scenePanel.SetActive(true);

        Singleton<baseObj>.Instance.playMusic("home");
    }

    public void endIntroAni()
    {
        // selectedToggle was set by setRoomUI during Init, so this must run after Init.
        setToggle(selectedToggle);
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].optionCanBeNone = false;
        }
        // Only the hidden character with index 5 is handled by hiddenCheck.
        hiddenCheck(5);
        // camera on
        if (IsfromTutorial)
        {
            effectStartBtn();
            IsfromTutorial = false;
        }
        camera.enabled = true;
        tip.gameObject.SetActive(true);

		OpenPremiumAPopUp ();
    }

    public void likeCheckClick()
    {
        Singleton<MasterPopUpManager>.Instance.openLikecheckpopup();


        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
    }

    public void startBtnClick()
    {
        // Uses the flowState read during Init; flow changes written to DataTable by dialogue
        // callbacks take effect at the next Init.
        FlowState flow = flowState;

        switch (gameState)
        {
            case GameState.Normal:
                NormalFlow(flow);
                break;
            case GameState.Date:
                DateFlow(flow);
                break;
            case GameState.SpDate:
                SpDateFlow(flow);
                break;
            case GameState.Festival:
                FestivalFlow(flow);
                break;
            case GameState.Ending:
                EndingFlow(flow);
                break;
        }

        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);

    }

    private void NormalFlow(FlowState flow)
    {
        var episode = nowEpisode;
        switch (flow)
        {
            case FlowState.Intro:
                DialogueManager.category = DialogueManager.FolderCategory.normal;
                DialogueManager.StoryXml = "episode" + episode;
                storycoverManager.coverType = storycoverManager.CoverType.normal;
                // When the dialogue ends, the saved flow moves to Choice, so the next visit goes
                // to boy selection.
                EventDelegate.Callback a = delegate {

                    Singleton<DataTable>.Instance.FlowState.data = (int)FlowState.Choice;
                };
                DialogueManager.OnEndDialogue += a;
                DialogueManager.nextScene = SceneList.boyselect;

                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.storycover.ToString());
                break;
            case FlowState.Choice:

                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.boyselect.ToString());
                break;
            case FlowState.Play:

                // Play resumes the story stored in StorySelect.
                boyselectManager.Logic logic = new boyselectManager.Logic();
                logic.goNormalStory(Singleton<DataTable>.Instance.StorySelect.data);
                break;
        }
    }

    private void DateFlow(FlowState flow)
    {
        switch (flow)
        {
            case FlowState.Intro:
            // Intro and Choice both open the date map; dateType is set before the push so the map
            // knows which kind to show.
            case FlowState.Choice:

                datemapManager.dateType = datemapManager.DateType.Normal;

                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.datemap.ToString());
                break;

            case FlowState.Play:
                datemapManager.Logic nLogic = new datemapManager.Logic();

                nLogic.goDateStory(datemapManager.DateType.Normal, Singleton<DataTable>.Instance.StorySelect.data);

                break;

        }
    }

    private void SpDateFlow(FlowState flow)
    {
        switch (flow)
        {
            case FlowState.Intro:
            case FlowState.Choice:
                datemapManager.dateType = datemapManager.DateType.Special;

                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.datemap.ToString());
                break;

            case FlowState.Play:

                datemapManager.Logic Logic = new datemapManager.Logic();

                Logic.goDateStory(datemapManager.DateType.Special, Singleton<DataTable>.Instance.StorySelect.data);

                break;

        }
    }

    private void FestivalFlow(FlowState flow)
    {
        switch (flow)
        {
            case FlowState.Intro:
                DialogueManager.category = DialogueManager.FolderCategory.festival;
                DialogueManager.StoryXml = "festival";
                // Same flow advance as the normal intro, but the festival story scene is pushed
                // directly, without the story cover.
                EventDelegate.Callback a = delegate {

                    Singleton<DataTable>.Instance.FlowState.data = (int)FlowState.Choice;
                };
                DialogueManager.OnEndDialogue += a;

                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.story.ToString());
                break;
            case FlowState.Choice:
                // The Choice step passes presentLooks' share popup to the selection popup.
                Singleton<MasterPopUpManager>.Instance.openHalloweenselectpopup(presentLooks.sharePopup);
                break;
            case FlowState.Play:
                halloweenselectpopup.Logic logic = new halloweenselectpopup.Logic();
                logic.goHalloweenStory(Singleton<DataTable>.Instance.StorySelect.data);
                break;
        }
    }

    private void EndingFlow(FlowState flow)
    {
        switch (flow)
        {
            case FlowState.Intro:
                DialogueManager.category = DialogueManager.FolderCategory.ending;
                DialogueManager.StoryXml = "ending";
                storycoverManager.coverType = storycoverManager.CoverType.normal;
                EventDelegate.Callback a = delegate {

                    Singleton<DataTable>.Instance.FlowState.data = (int)FlowState.Choice;
                };
                DialogueManager.OnEndDialogue += a;
                DialogueManager.nextScene = SceneList.boyselect;



                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.storycover.ToString());
                break;
            case FlowState.Choice:

                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.boyselect.ToString());
                break;
            case FlowState.Play:

                boyselectManager.Logic logic = new boyselectManager.Logic();



                // A negative StorySelect, such as -1, selects goNmEndingStory instead of a
                // per-character ending.
                if (Singleton<DataTable>.Instance.StorySelect.data < 0)
                {
                    logic.goNmEndingStory();
                }
                else
                {
                    logic.goEndingStory(Singleton<DataTable>.Instance.StorySelect.data);
                }

                break;
        }

    }

    private void setItemList()
    {
        basicLooks.Init();
        dateLooks.Init();
        presentLooks.Init();

        //20160717 데이트룩이 할인중인 항목만 구매한 경우엔 보통 상품만 판매하는 이슈
        dateLooks.OnActive = OpenPremiumDateLookPopUp;
    }

    private void setRoomUI(GameState state)
    {
        // Normal and Ending select toggle 0 and show no tag, Date and SpDate select toggle 1 with
        // tag 0, and Festival selects toggle 2 with tag 1.
        switch (state)
        {
            case GameState.Normal:
                selectedToggle = 0;
                setTag(-1);
				startBtnLabel.text = TransLanguageManager.Instance.getTranslateText ("MYROOM_START_BTN_1");
                break;

            case GameState.Date:
            case GameState.SpDate:
                selectedToggle = 1;
                setTag(0);
				startBtnLabel.text = TransLanguageManager.Instance.getTranslateText ("MYROOM_START_BTN_2");
                break;

            case GameState.Festival:
                selectedToggle = 2;
                setTag(1);
				startBtnLabel.text = TransLanguageManager.Instance.getTranslateText ("MYROOM_START_BTN_3");
                break;

            case GameState.Ending:
                selectedToggle = 0;
                setTag(-1);
				startBtnLabel.text = TransLanguageManager.Instance.getTranslateText ("MYROOM_START_BTN_4");
                break;

        }
    }

    private void setToggle(int idx)
    {
        toggles[idx].value = true;
    }

    private void setTag(int idx)
    {
        // Passing -1 matches no index and hides every tag.
        for (int i = 0; i < tags.Length; i++)
        {
            if (idx == i)
            {
                tags[i].SetActive(true);
            }
            else
            {
                tags[i].SetActive(false);
            }
        }

    }

    private void hiddenCheck(int ChIdx)
    {
        switch (ChIdx)
        {
            case 5:
                //최종적으로 잠겨져 있을때만
                if (Singleton<DataTable>.Instance.IsCharacterLock[4])
                {
                    var fourEpClr = true;
                    //앞의 에피소드를 모두 클리어 했는지 검사
                    for (int i = 0; i < 4; i++)
                    {
                        if (!Singleton<DataTable>.Instance.IsEnding[i])
                        {
                            fourEpClr = false;
                        }
                    }
                    if (fourEpClr)
                    {
                        Singleton<DataTable>.Instance.IsCharacterLock[4] = false;
                        string unLockMent = TransLanguageManager.Instance.getTranslateText("CHAR_UNLOCK_MENT_B5");
                        Singleton<MasterPopUpManager>.Instance.openCharacteropenpopup("popup_c_picture5", unLockMent);
                        break;
                    }
                    break;
                }
                break;

            default:
                Debug.LogError("[maple] myroomManager hiddenCheck ChIdx error. not Hidden Character");
                break;
        }

    }

    private void effectStartBtn()
    {


        // Setting Transform.parent keeps the world transform, so localScale is restored afterwards
        // to the prefab's scale.
        var obj = Resources.Load<Transform>("particle/star");
        var orginEffectScale = obj.localScale;
        Transform go = GameObject.Instantiate(obj) as Transform;
        go.parent = goBtnParticlePos;
        go.localPosition = new Vector3(0, 0, 0);
        go.localScale = orginEffectScale;

    }

	//20160710 프리미엄 팩구매 기능 추가 
	public void PreminumBtnClick()
	{
		// Opened with AddLayer, unlike the automatic premium popups, which use AddWaitLayer.
		AddLayer (premiumPop1);
		Singleton<baseObj> .Instance.playBtnSound (BtnSoundType.e_button);
	}

	/// <summary>
	/// 20160717 프리미엄 의상팩
	/// </summary>
	public void PremiumDressBtnClick()
	{
		AddLayer (premiumPop3);
		Singleton<baseObj> .Instance.playBtnSound (BtnSoundType.e_button);
	}

	//20160710 씬 시작시 팝업을 출력합니다.
	private void OpenPremiumAPopUp()
	{
		// The popup opens only when its items are not all sold out, not all off sale, and its box
		// is unchecked.
		if(!premiumPop2.isAllSoldOut && !premiumPop2.isAllNotSale && !premiumPop2.isBoxChecked)
		{
			AddWaitLayer (premiumPop2);
		}
	}

	private void OpenPremiumDateLookPopUp()
	{
		if(!premiumPop4.isAllSoldOut && !premiumPop4.isAllNotSale && !premiumPop4.isBoxChecked)
		{
			AddWaitLayer (premiumPop4);
		}


	}

    /// <summary>
    /// 20160726 리뷰팝업 AppStore주소로 이동
    /// </summary>
    private void GoReview()
    {
        
        // IsReview is set before the URL opens, so the prompt is not offered again.
        Singleton<DataTable>.Instance.IsReview.data = true;
        Application.OpenURL(baseManager.Shared_URL);
    }

    /// <summary>
    /// Stored as int in DataTable.FlowState and cast back in Init, so these numbers must stay as
    /// they are.
    /// </summary>
    public enum FlowState
    {
        Intro = 0,
        Choice = 1,
        Play = 2,
    }

    /// <summary>
    /// Stored as int in DataTable.GameState, so these numbers must stay as they are.
    /// </summary>
    public enum GameState
    {
        Normal = 0,
        Date = 1,
        SpDate = 2,
        Festival = 3,
        Ending = 4,
    }
}
