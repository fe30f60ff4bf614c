/*
 * Runs the story cover scene. Awake finds the letter text whose xmlFile matches the current story
 * XML, fills in the player name, and then sets the start state from coverType: prologue asks for a
 * name first, normal goes straight to the shaking letter. From there the steps run in a fixed
 * order, each enabling the next collider: OnSubmitName enables the touch box, OnBoxTouch plays the
 * letter animation, OnEndLetterAni enables the letter, and OnTouchLetter replaces this scene with
 * the story scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class storycoverManager : BCScene {
    public enum CoverType
    {
        normal,
        prologue
    }
	public class StoryCoverInfo
	{
		public string xmlFile;
		public string letterText;
	}
	/// <summary>
	/// Read only in Init, so it must hold the wanted mode before Awake runs; a static enum defaults
	/// to normal.
	/// </summary>
	public static CoverType coverType; // cover type
    public UILabel userNameLabel;       // player name label
    public UILabel letterTextLabel;     // letter text label

    public BoxCollider2D InputBox;      // input collider
    public BoxCollider2D touchBox;      // touch box collider
    public BoxCollider2D touchLetter;   // read letter. next story

    public Animator    letterAnim;
    public GameObject  requestName;

    /// <summary>
    /// Hashes are computed once so later PlayInFixedTime calls skip the string lookup.
    /// </summary>
    int hashShake  = Animator.StringToHash ("letter_Shake");
    int hashLetter = Animator.StringToHash ("letter");
    
    #region "Property"

    string DataXmlPath
    {
        get
        {
            return TransLanguageManager.dataPath + "xml/data/storycover/storycoverinfo";
        }
    }

    #endregion

    protected override void Awake ()
    {
        base.Awake ();
        baseManager.ActiveBanner (true);
        Singleton<MasterPopUpManager>.Instance.setTopUI (true, true, true, false, true);
        Init ();
    }

    void Init ()
    {
        List<StoryCoverInfo> scoverInfo = XmlParser.Read <StoryCoverInfo>(DataXmlPath, false);

        // The first entry whose xmlFile equals DialogueManager.StoryXml wins; with no match lttext
        // stays empty.
        string lttext = string.Empty;
        for(int i = 0; i <  scoverInfo.Count; i++)
        {
            if(scoverInfo[i].xmlFile == DialogueManager.StoryXml)
            {
                lttext = scoverInfo[i].letterText;
                break;
            }
        }

        // Every "###" becomes the stored user name, e.g. "Dear ###" with name "Player" gives "Dear
        // Player"; an empty name removes the marker.
        letterTextLabel.text = lttext.Replace("###", Singleton<DataTable>.Instance.UserName.data);

        // A missing match is only logged; the scene goes on with an empty letter.
        if(lttext == string.Empty)
        {
            Debug.LogError("[lego] letterText is empty. check the xml file name.");
        }

        // With no stored name the name label shows a translated prompt; otherwise the input is
        // pre-filled with the name.
        if (Singleton<DataTable>.Instance.UserName.data == string.Empty)
        {
            userNameLabel.text = TransLanguageManager.Instance.getTranslateText ("COVER_REQUEST_NAME_INPUT");
        }
        else
        {
            InputBox.GetComponent<UIInput>().value = Singleton<DataTable>.Instance.UserName.data;
        }

        // All three colliders start off so each branch enables only the step it begins with.
        InputBox.enabled    = false;
        touchBox.enabled    = false;
        touchLetter.enabled = false;

        switch (coverType)
        {
        case CoverType.normal:
            requestName.SetActive (false);
            InputBox.enabled    = false;
            touchBox.enabled    = true;

            letterAnim.PlayInFixedTime (hashShake);
            break;

        // In prologue mode the touch box stays off until OnSubmitName accepts a name, so the
        // letter can't be opened first.
        case CoverType.prologue:
            requestName.SetActive (true);
            InputBox.enabled    = true;
            InputBox.GetComponent<UIInput> ().isSelected = true;
            break;
        }
    }

    /// <summary>
    /// Empty input is ignored and the input box stays active; a non-empty name is stored, the input
    /// is swapped for the touch box and the letter shakes.
    /// </summary>
    public void OnSubmitName (string name)
    {
        if (name != string.Empty)
        {
            Debug.Log ("input name : " + name);
            Singleton<DataTable>.Instance.UserName.data = name; 
            InputBox.enabled = false;
            touchBox.enabled = true;
            letterAnim.PlayInFixedTime (hashShake);
        }
    }

    /// <summary>
    /// Turning the touch box off first stops a second touch from replaying the letter animation.
    /// </summary>
    public void OnBoxTouch ()
    {
        touchBox.enabled = false;
        letterAnim.PlayInFixedTime (hashLetter); 
        AudioController.Play ("01 letter");
    }

    /// <summary>
    /// The letter becomes touchable only once this runs, so it can't be skipped before the
    /// animation ends.
    /// </summary>
    public void OnEndLetterAni ()
    {
        touchLetter.enabled = true;
    }

    public void OnTouchLetter ()
    {
        // Disabled before the scene change so a second touch can't trigger another replace.
        touchLetter.enabled = false;
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.story.ToString(), null);
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_touch);
    }
}
