/*
 * Runs the date map scene: one place button per character with a lock overlay, and a title and
 * give-up button chosen by the static dateType. Clicking a place opens a lock popup, a normal
 * confirm popup or a special confirm popup, fed by XML lists that the nested Logic loads. On
 * confirm, the index goes into StorySelect, and Logic.goDateStory sets FlowState to 2, sets the
 * DialogueManager statics and moves to the story scene. When the dialogue ends, the registered
 * handler marks the date done, clears the flow, adds like points and shows a result popup. Giving
 * up marks the special date done without playing it.
 */
using UnityEngine;
using System.Collections.Generic;

public class datemapManager : BCScene {
	public enum DateType {
		Normal,
		Special
	};
	/// <summary>
	/// Static and read in Init during Awake, so it must be set before this scene loads.
	/// </summary>
	public static DateType dateType;
	public UILabel title;
	public GameObject giveUpBtn;
	public List<UIButton> placeBtn;
	public GameObject[] placeLock;
	public lookchangesharepopup gLookSharePopup;
	
	private datemapManager.Logic logic;

	#region MonoBehaviour
	protected override void Awake() {
		base.Awake();
		Init();
		baseManager.ActiveBanner (true);
		Singleton<MasterPopUpManager>.Instance.setTopUI (true, true, true, false, true);
	}
	#endregion

	void Init() {
		gLookSharePopup = Singleton<MasterPopUpManager>.Instance.gLookChangePopUp;
		logic = new datemapManager.Logic();
		method mtd = new method();
		for (int i = 0; i < placeBtn.Count; i++) {
			// Each button passes itself to placeClick, so one handler can tell which place was
			// tapped through IndexOf.
			mtd.setBtnEvent(placeBtn[i], this, "placeClick", placeBtn[i], typeof(UIButton));
		}
		setDateMap(dateType);
	}
	
	private void setDateMap(DateType type) {
		switch (type) {
			case DateType.Normal:
				giveUpBtn.SetActive(false);
				title.text = TransLanguageManager.Instance.getTranslateText ("NORMAL_DATE");
				break;
			case DateType.Special:
				giveUpBtn.SetActive(true);
				title.text = TransLanguageManager.Instance.getTranslateText ("SPECIAL_DATE");
				break;
			default:
				break;
		}
	
		for (int i = 0; i < placeLock.Length; i++) {
			// Overlay i follows IsCharacterLock[i], so the overlay order must match the character
			// order.
			placeLock[i].SetActive(Singleton<DataTable>.Instance.IsCharacterLock[i]);
		}
	}
	
	public void placeClick(UIButton from) {
		// The button's position in placeBtn serves as the character index for the lock flags, the
		// XML rows and StorySelect.
		int idx = placeBtn.IndexOf(from);

		if (Singleton<DataTable>.Instance.IsCharacterLock[idx]) {
			Singleton<MasterPopUpManager>.Instance.openDateselectlockpopup(logic.DateselectLockData[idx].ment, "popup_c_picture"+(idx + 1), logic.DateselectLockData[idx].text);
		} else if (dateType == DateType.Normal) {
			Singleton<MasterPopUpManager>.Instance.openDateselectnmpopup(idx, logic.DateselectNmData[idx].ment, logic.DateselectNmData[idx].text, delegate {
				Singleton<DataTable>.Instance.StorySelect.data = idx;
				logic.goDateStory(dateType, idx);
			});
		} else if (dateType == DateType.Special) {
			// For special dates, index 4 gets the plain popup with no outfit data; the other
			// indexes pass their ShopManager look entry to the outfit popup.
			if (idx == 4){
				Singleton<MasterPopUpManager>.Instance.openDateselectnmpopup (idx, logic.DateselectSpData[idx].ment, logic.DateselectSpData[idx].text, delegate {
					Singleton<DataTable>.Instance.StorySelect.data = idx;
					logic.goDateStory(dateType, idx);
				});
			} else {
				var dateTypeMetaInfo = Singleton<ShopManager>.Instance.dateLookData[idx];
				Singleton<MasterPopUpManager>.Instance.openDateselectsppopup(dateTypeMetaInfo, gLookSharePopup, logic.DateselectSpData[idx].ment, string.Empty, logic.DateselectSpData[idx].text, delegate {
					Singleton<DataTable>.Instance.StorySelect.data = idx;
					logic.goDateStory(dateType, idx);
				});
			}
		}
		Singleton<baseObj>.Instance.playBtnSound (BtnSoundType.e_button);
	}

	public void giveupClick() {
		string ment1, ment2, ment3;
		ment1 = TransLanguageManager.Instance.getTranslateText("DATE_GIVEUP_MENT");
		ment2 = TransLanguageManager.Instance.getTranslateText("DATE_GIVEUP_YES");
		ment3 = TransLanguageManager.Instance.getTranslateText("DATE_GIVEUP_NO");
		Singleton<MasterPopUpManager>.Instance.openOkCancelPopUp(ment1, giveup, ment2, ment3
		                                      );
		Singleton<baseObj>.Instance.playBtnSound (BtnSoundType.e_button);
	}
	
	/// <summary>
	/// Used as the OK callback of the give-up popup: it marks the special date done and clears the
	/// flow before leaving, with no story and no points.
	/// </summary>
	public void giveup() {
		Singleton<DataTable>.Instance.IsSpDateDone.data = true;
		Singleton<DataTable> .Instance.FlowState.delete();
		Singleton<DataTable> .Instance.StorySelect.delete();
		EndScene ();
	}

	public class Logic
	{
		public bool isAlbum = false;

		#region 프로퍼티
		private List<mClass.DateResult> NmDateResultData;
		private List<mClass.DateResult> SpDateResultData;
		/// <summary>
		/// A static cache filled on first access to NmDateMinicut and shared by every Logic
		/// instance; the other lists are read again for each new Logic.
		/// </summary>
		private static List<mClass.SingleString> _NmDateMinicut;
		private List<mClass.SingleString> SpDateIllust;
		public List<mClass.DateSelect> DateselectLockData;
		public List<mClass.DateSelect> DateselectNmData;
		public List<mClass.DateSelect> DateselectSpData;
		static string commonDataPath{ get { return TransLanguageManager.dataPath + "xml/data/datemap/"; } }
		public static List<mClass.SingleString> NmDateMinicut { 
			get{ 
				if (_NmDateMinicut == null){
					_NmDateMinicut = XmlParser.Read<mClass.SingleString> (commonDataPath + "nm_date_minicut", false, false);
				}
				return _NmDateMinicut;
			}
		}
		#endregion
		
		public Logic() {
			// All six XML files are read here, which happens during the scene's Init.
			NmDateResultData = XmlParser.Read<mClass.DateResult> (commonDataPath + "nm_date_result", false, false);
			SpDateResultData = XmlParser.Read<mClass.DateResult> (commonDataPath + "sp_date_result", false, false);
			SpDateIllust	= XmlParser.Read<mClass.SingleString> (commonDataPath  + "sp_date_illust", false, false);
			DateselectLockData = XmlParser.Read<mClass.DateSelect>(commonDataPath + "dateselect_lock", false, false);
			DateselectNmData = XmlParser.Read<mClass.DateSelect> (commonDataPath + "dateselect_nm_data", false, false);
			DateselectSpData = XmlParser.Read<mClass.DateSelect> (commonDataPath + "dateselect_sp_data", false, false);
		}

		#region 메서드
		private void goNmDateStory(int idx) {
			DialogueManager.category = DialogueManager.FolderCategory.date;
			// For example, idx 0 loads "date1".
			DialogueManager.StoryXml = string.Format("date{0}", idx + 1);
			if (isAlbum != true) {
				// In album mode no handler is added, so replaying a date changes no save data or
				// scores.
				DialogueManager.OnEndDialogue += delegate {
					Singleton<DataTable>.Instance.IsDateDone.data = true;
					Singleton<DataTable> .Instance.FlowState.delete();
					Singleton<DataTable> .Instance.StorySelect.delete();
					// Adds the XML row's like points to that character's score, the same score
					// boyselectManager compares against the ending threshold.
					Singleton<DataTable>.Instance.BoyLikeScores.addPoint(idx, NmDateResultData[idx].likePoint);
					Singleton<MasterPopUpManager>.Instance.openDateresultpopup(NmDateResultData[idx], null);
				};
			}
            if (BCSceneManager.Instance.CurrentScene().name == SceneList.datemap.ToString())
            {
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.story.ToString());
            }
            else
            {
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.story.ToString());
            }
		}

		private void goSpDateStory(int idx) {
			// For every index except 4, the character's look is switched to the date outfit before
			// the story starts.
			if (idx != 4) {
				var dateTypeMetaInfo = Singleton<ShopManager>.Instance.dateLookData[idx];
				Singleton<CharacterLookManager>.Instance.lookChangeByID(0, dateTypeMetaInfo.item.ID, true);
			}
			DialogueManager.category = DialogueManager.FolderCategory.sp_date;
			DialogueManager.StoryXml = string.Format("sp_date{0}", idx + 1);
			if (isAlbum != true) {
				DialogueManager.OnEndDialogue += delegate {
					Singleton<DataTable>.Instance.IsSpDateDone.data = true;
					Singleton<DataTable> .Instance.FlowState.delete();
					Singleton<DataTable> .Instance.StorySelect.delete();
					Singleton<DataTable>.Instance.BoyLikeScores.addPoint(idx, SpDateResultData[idx].likePoint);
					Singleton<MasterPopUpManager>.Instance.openDateresultpopup(SpDateResultData[idx], null);
					// Column 1 of the character's album row marks the special-date illustration as
					// unlocked.
					Singleton<DataTable>.Instance.IsAlbumUnLock[idx,1] = true;
					Singleton<MasterPopUpManager>.Instance.openIllustSharePopUp(SpDateIllust[idx].ment, null, Illust.ResType.illust);
				};
			}
            if (BCSceneManager.Instance.CurrentScene().name == SceneList.datemap.ToString())
            {
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.story.ToString());
            }
            else
            {
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.story.ToString());
            }
		}

		public void goDateStory(DateType type, int idx) {
			// FlowState is set to 2 only outside album mode, so album replays leave the stored
			// flow untouched.
			if (isAlbum != true) {
				Singleton<DataTable>.Instance.FlowState.data = 2;
			}
			switch (type) {
				case DateType.Normal:
					goNmDateStory(idx);
					break;
				case DateType.Special:
					goSpDateStory(idx);
					break;
				default:
					break;
			}
		}
		#endregion
	}
}
