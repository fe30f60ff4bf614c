/*
 * Runs the collection scene. Init shows each puzzle slot whose ending flag is set and a veil over
 * the rest, marks newly reached slots as unlocked and enables their animation just once, and shows
 * the big picture button only when every slot is open. A puzzle click opens the info popup with
 * the XML detail at that puzzle's index; the big picture button opens a share popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class xcollection :BCScene 
{
	public class PuzzleInfo
	{
		public string detail;
	}
	public Animator[] puzzleItemAnims;
	public GameObject[] veils;
	public List <UIButton> puzzles;
	public GameObject bigPictureBtn;

	public PuzzleInfoPopup PuzzlePopup;
	public IllustSharePopUp IllustPop;
	
	private List<PuzzleInfo> pzInfo;

	private string commonXmlPath
	{
		get
		{
			return TransLanguageManager.dataPath + "xml/data/xcollection/";
		}
	}

	protected override void Awake()
	{
		base.Awake();
        Singleton<MasterPopUpManager>.Instance.setTopUI(false, false, true, true, true);
		baseManager.ActiveBanner (true);
		
		string txt = TransLanguageManager.Instance.getTranslateText ("X_COLLECTION_TITLE");
        Singleton<MasterPopUpManager>.Instance.setTitleTxt(txt);
		
		Init();
	}

	private void Init()
	{

		method tempMethod = new method();
		// if all is true, bigpicturebtn is activated
		bool all = true;
		// The loop runs over veils.Length, so puzzles, puzzleItemAnims, IsEnding and
		// IsUnlockPuzzle need at least as many entries.
		for (int i = 0; i < veils.Length; i++)
		{

			// Each puzzle button calls OnPuzzleClick with itself, so the click handler can find
			// its index.
			tempMethod.setBtnEvent(puzzles[i],this,"OnPuzzleClick",puzzles[i],typeof(UIButton));
			
			bool active = Singleton<DataTable>.Instance.IsEnding[i];
			// Slot 3 reads IsNmEnding instead of IsEnding[3].
			if(i == 3)
				active = Singleton<DataTable>.Instance.IsNmEnding.data;

			if (!active){
				all = false;
			}

			veils[i].SetActive(!active);
			puzzles[i].gameObject.SetActive (active);

			// A slot open for the first time is recorded and its animation enabled; later visits
			// skip the animation.
			if(active && !Singleton<DataTable>.Instance.IsUnlockPuzzle[i])
			{
				Singleton<DataTable>.Instance.IsUnlockPuzzle[i] = true;

				puzzleItemAnims[i].enabled = true;
			}
		}
		
		bigPictureBtn.SetActive (all);
		
		// Entries are matched to puzzles by position, so their order must follow the puzzles list.
		pzInfo = XmlParser.Read <PuzzleInfo>(commonXmlPath + "puzzle_info");
	}
	

	public void OnPuzzleClick(UIButton from)
	{
		// The button's list position picks the detail, e.g. the third puzzle shows pzInfo[2].
		int idx = puzzles.IndexOf (from);
		
		PuzzlePopup.setPuzzleInfoPopup(pzInfo[idx].detail);
		AddLayer(PuzzlePopup);
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
	}

	public void bigPictureBtnClick()
	{
		string res = "illust_puzzle";
		// Opens the share popup on the fixed "illust_puzzle" resource.
		IllustPop.setIllustSharePopUp (res , null, Illust.ResType.illust);
		AddLayer (IllustPop);
        Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
	}
}
