/*
 * Runs the tutorial scene. Awake loads the tips and two message lists from XML and shows the first
 * message only on the first visit. likeCheckClick starts a guided walk: both cameras take input
 * only from the "tutorial" layer, and the buttons in tutorialBtns are moved onto that layer one at
 * a time, each with a click handler and a marker. Each click puts its button back on the "scene"
 * layer and moves to the next; after the last, a coroutine restores the masks and shows the second
 * message, whose close equips the first look item. isTutorial blocks EndScene during the walk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using mClass;

public class tutorialManager : BCScene {
	private List <SingleString> tipData;
	
	private string[] tutorial_1;
	private string[] tutorial_2;

	public RandomTip tip;
	public tutorialLookList lookList;
	
	public UICamera sceneCamera;
	public List <UIButton> tutorialBtns;
	/// <summary>
	/// Holds the handler added in nextStep so stepClick can remove it from the same button.
	/// </summary>
	private EventDelegate tempEvDel;
	public Transform markObj;
	private string commonDataPath
	{
		get
		{
			return TransLanguageManager.dataPath + "xml/data/tutorial/";
		}
	}
	private bool isTutorial = false;
	/// <summary>
	/// -1 means not started; nextStep raises it to 0 for the first button.
	/// </summary>
	private int step = -1;
    /// <summary>
    /// Index of the last button, e.g. 3 buttons give 2.
    /// </summary>
    private int maxStep
    {
        get
        {
            return tutorialBtns.Count - 1;
        }
    }

	protected override void Awake ()
	{
		base.Awake ();
        Singleton<MasterPopUpManager>.Instance.setTopUI(true, true, true, false, true);
		baseManager.ActiveBanner (true);
		lookList.Init();
		// The tip stays hidden while its Tips array is filled and is shown once all XML is read.
		tip.gameObject.SetActive(false);
		tipData = XmlParser.Read<SingleString> (commonDataPath + "tip_ment");
		tip.Tips = new string[tipData.Count];
		for (int i = 0;i < tipData.Count; i++)
		{
			tip.Tips[i] = tipData[i].ment;			
		}
		
		List<SingleString> temp = XmlParser.Read<SingleString> (commonDataPath + "tutorial_1");
		tutorial_1 = new string[temp.Count];
		for (int i = 0; i < temp.Count; i++)
		{
			tutorial_1[i] = temp[i].ment;			
		}
		
		List<SingleString> temp2 = XmlParser.Read<SingleString> (commonDataPath + "tutorial_2");
		tutorial_2 = new string[temp2.Count];
		for (int i = 0; i < temp2.Count; i++)
		{
			tutorial_2[i] = temp2[i].ment;			
		}
		
		//set tip
		tip.gameObject.SetActive(true);
		//popup
        if (!Singleton<DataTable>.Instance.IsTutorial.data)
        {
            // The flag is set before the popup opens, so the first message shows only once;
            // sortingOrder 2 lifts its panel above lower-ordered panels.
            Singleton<DataTable>.Instance.IsTutorial.data = true;
            Singleton<MasterPopUpManager>.Instance.openAnnouncepopup(tutorial_1).GetComponent<UIPanel>().sortingOrder = 2;
        }
	}	


	/// <summary>
	/// During the walk nothing happens; otherwise a confirm popup gets base.EndScene as its action
	/// with the translated yes and no texts.
	/// </summary>
	public override void EndScene()
	{
		if (!isTutorial)
		{
			string warningMessage = TransLanguageManager.Instance.getTranslateText ("TUTORIAL_QUIT_WARNING");
			string StrYes = TransLanguageManager.Instance.getTranslateText ("QUIT_WARNING_YES");
			string StrNo = TransLanguageManager.Instance.getTranslateText ("QUIT_WARNING_NO");
           
            Singleton<MasterPopUpManager>.Instance.openOkCancelPopUp (warningMessage, base.EndScene , StrYes , StrNo);
		}
	}

	public void StartBtnClick()
	{		
		// Set before the scene change so the my room scene is flagged as entered from here.
		myroomManager.IsfromTutorial = true;
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.myroom.ToString(), null);
	}

	public void likeCheckClick()
	{		
		StartTutorial ();
	}


	private void StartTutorial()
	{
		isTutorial = true;
        // Both cameras now take input only from the "tutorial" layer, so only the button moved
        // there responds.
        int temp = LayerMask.GetMask("tutorial");
		Debug.Log (temp);
		Debug.Log (sceneCamera.eventReceiverMask.value);
		sceneCamera.eventReceiverMask = temp;
        Singleton<baseObj>.Instance.baseUiCamera.eventReceiverMask = temp;		
		nextStep ();
	}


    private void nextStep()
	{		
		// With 3 buttons, step runs 0, 1, 2; the fourth call gives 3, which is clamped to 2 and
		// ends the walk.
		step ++;
        if (step > maxStep)
		{
			step = maxStep;
			EndTutorial ();			
		}
		else
		{
            method tempMethod = new method();
            // Attaches stepClick to the current button with that button as its argument, then
            // moves the button onto the input layer.
            tempEvDel = tempMethod.setBtnEvent(tutorialBtns[step], this, "stepClick", tutorialBtns[step], typeof(UIButton));
            method.ChangeLayersRecursively(tutorialBtns[step].transform, "tutorial");			
			
			markObj.gameObject.SetActive (true);
			// The marker is parented to the button and zeroed so it sits on it.
			markObj.parent = tutorialBtns [step].transform;			
			markObj.localPosition = new Vector3 (0, 0, 0);
		}
	}

	public void stepClick(UIButton from)
	{		
		// Removing the handler first stops a repeated click on this button from advancing again.
		from.onClick.Remove (tempEvDel);
		int i = tutorialBtns.IndexOf (from);
        // Back on "scene", the button stops taking input while the cameras still use the tutorial
        // mask.
        method.ChangeLayersRecursively(from.transform, "scene");		
		nextStep();
	}

	private void EndTutorial()
	{
		StartCoroutine(endtutorial_prcess());
	}

	/// <summary>
	/// Waits one second; the masks are still on "tutorial" and no tutorial button is left on that
	/// layer, so the buttons don't respond during the wait.
	/// </summary>
	IEnumerator endtutorial_prcess()
	{
		yield return new WaitForSeconds (1.0f);
		step = -1;

		// Every button is reset, not only the last one.
		for (int i = 0; i < tutorialBtns.Count; i++)
		{
            method.ChangeLayersRecursively(tutorialBtns[i].transform, "scene");		
		}
        // The scene camera is set to "scene" and the base UI camera to "UI", fixed masks rather
        // than the earlier values.
        int sLayer = LayerMask.GetMask("scene");
        sceneCamera.eventReceiverMask = sLayer;
        int uiLayer = LayerMask.GetMask("UI");
        Singleton<baseObj>.Instance.baseUiCamera.eventReceiverMask = uiLayer;
		// The marker returns under the manager and is hidden.
		markObj.parent = transform;
		markObj.localPosition = new Vector3 (0, 0, 0);
		markObj.gameObject.SetActive (false);

        
        Singleton<MasterPopUpManager>.Instance.openAnnouncepopup(tutorial_2, endtutorial2).GetComponent<UIPanel>().sortingOrder = 2;
		// Cleared last, so EndScene stays blocked until the second message is up.
		isTutorial = false;
	}

	private void endtutorial2()
	{
		// Runs when the second message closes; equips list item 0 through the tutorial path, so
		// the list must have at least one item.
		lookList.OnTutorialEquipClick (lookList.items [0]);

	}
}
