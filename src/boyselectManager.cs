/*
 * Runs the character-select scene, showing the characters the save data allows and letting the
 * player confirm one to start a story. On Start it decides which cards are unlocked and which
 * title to show from the stored game state. It then keeps the chosen character in bIDx as the
 * scroll reports changes. The go button opens a confirm or lock popup built from per-character
 * XML. On confirm, the choice goes into StorySelect, FlowState is set to 2, and the nested Logic
 * sets the DialogueManager statics, registers what happens when the dialogue ends and switches to
 * the story scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class boyselectManager : BCScene {
	const string commonResPath = "boyselect/";
	/// <summary>
	/// Card image names are this prefix plus the 1-based character number, so bIdx 2 gives
	/// "p11_c_3".
	/// </summary>
	const string commonCharacterName = "p11_c_";

	string commonXmlPath { get { return TransLanguageManager.dataPath + "xml/data/boyselect/"; } }
	
	public int bIDx;
	public UILabel titleLabel;
	public selectscroll scroll;
	public UILabel namelabel;
	public boySelectItem[] selectItems;

	private boyselectManager.Logic logic;
	
	private myroomManager.GameState type;
	
	/// <summary>
	/// One flag per character, true when that character's like score has reached its ending
	/// threshold; the size of 5 makes Init read only the first five entries of both score tables.
	/// </summary>
	private bool[] isPossibleEnding = new bool[5];

	#region MonoBehaviour
	protected override void Awake() {
		base.Awake();
		// Logic reads the current episode in its constructor, so it is built here before any story
		// can be chosen.
		logic = new boyselectManager.Logic();
		Singleton<MasterPopUpManager>.Instance.setTopUI (true, true, true, false, true);
		baseManager.ActiveBanner (true);
	}
	void Start() {
		Init();
	}

	void OnEnable(){
		// Subscribing in OnEnable and removing in OnDisable stops a disabled scene from still
		// reacting to scroll selections.
		scroll.Onselected += OnSelectChange;
	}
	void OnDisable(){
		scroll.Onselected -= OnSelectChange;
	}
	#endregion

	void Init(){
		for (int i=0; i<isPossibleEnding.Length; i++) {
			// The comparison includes equality, so a score of 80 against a threshold of 80 counts
			// as reached.
			isPossibleEnding[i] = Singleton<DataTable>.Instance.BoyLikeScores[i] >= Singleton<DataTable>.Instance.boyEndingScore[i];
		}
		List<TitleInfo> info;
		info = XmlParser.Read<TitleInfo> (commonXmlPath + "boyselecttitle", false, false);
		
		int infoIdx = 0;

		type = (myroomManager.GameState)Singleton<DataTable>.Instance.GameState.data;
		switch (type) {
			case myroomManager.GameState.Normal:
				// Episode is 1-based while the title list is 0-based, so episode 3 shows info[2].
				infoIdx = Singleton<DataTable>.Instance.Episode.data - 1;
				for (int i=0; i<selectItems.Length; i++) {
					selectItems[i].setItem(commonCharacterName + (selectItems[i].bIdx+1).ToString(), !Singleton<DataTable>.Instance.IsCharacterLock[selectItems[i].bIdx]);
				}
				break;
			case myroomManager.GameState.Ending:
				Debug.Log("is Ending");
				// Ending mode always takes the last title entry.
				infoIdx = info.Count -1;
				// Despite its name, this becomes true as soon as any card's character has reached
				// the ending threshold and stays false only when none has.
				bool allLock = false;
				for (int i=0; i<selectItems.Length; i++) {
					if(isPossibleEnding[selectItems[i].bIdx]){
						selectItems[i].setItem(commonCharacterName + (selectItems[i].bIdx+1).ToString(), true);
						allLock = true;
					} else {
						selectItems[i].setItem(commonCharacterName + (selectItems[i].bIdx+1).ToString(), false);
					}
				}

				//노멀엔딩
				if(allLock == false){
					Debug.Log("is normalEnding");
						string ment1, ment2;
						ment1 = TransLanguageManager.Instance.getTranslateText("NORMAL_ENDING_WARNING");
						ment2 = TransLanguageManager.Instance.getTranslateText("READ");
							Singleton<MasterPopUpManager>.Instance.openOkpopup(ment1, delegate {
							goNmEndingStory();
							}, ment2, false);
				}
				break;
			default:
				Debug.LogError(string.Format("boyselectManager Init : not supported category ({0})", type.ToString()));
				break;
		}

		// An unsupported state leaves infoIdx at 0, so the first title is shown.
		setTitle (info[infoIdx].title);

		// OnSelectChange takes a slot position in selectItems, so the stored bIDx is used here as
		// a slot index and then replaced by that slot's character index.
		OnSelectChange(bIDx);
		Singleton<baseObj>.Instance.playMusic("main");
	}


	
	void setTitle(string title) {
		titleLabel.text = string.Format("[5F3212]{0}[-]", title);
	}
	
	/// <summary>
	/// idx is the card slot in the scroll; the slot's bIdx gives the character, and the name key is
	/// 1-based, so bIdx 1 reads CHARACTER_NAME_2.
	/// </summary>
	void OnSelectChange(int idx) {
		bIDx = selectItems[idx].bIdx;
		namelabel.text = TransLanguageManager.Instance.getTranslateText ("CHARACTER_NAME_" + (bIDx + 1).ToString ());
	}
	
	public void goBtnClick() {
		List<SelectPopupInfo> info;
		// Popup texts come from one file per character, for example bIDx 0 reads popupdata1, using
		// the same row scheme as the title list.
		info = XmlParser.Read<SelectPopupInfo> (string.Format("{0}popupdata{1}", commonXmlPath, (bIDx+1).ToString()), false, false);
		
		int infoIdx = 0;
		switch (type) {
			case myroomManager.GameState.Normal:
				infoIdx = Singleton<DataTable>.Instance.Episode.data - 1;
				// A locked character gets the lock popup instead of the confirm popup, even though
				// its popup data was already read.
				if(Singleton<DataTable>.Instance.IsCharacterLock[bIDx]){
					string ment;
					ment = TransLanguageManager.Instance.getTranslateText("BOY_SELECT_NORMAL_LOCK_WARNING");
					Singleton<MasterPopUpManager>.Instance.openBoyselectlockpopup("popup_c_picture"+(bIDx+1).ToString(), ment);
				} else {
					Singleton<MasterPopUpManager>.Instance.openBoyselectpopup (info[infoIdx].ment, "popup_c_picture"+(bIDx+1).ToString(), info[infoIdx].text, delegate {
						goStory();
					});
				}
				break;
			case myroomManager.GameState.Ending:
				infoIdx = info.Count -1;
				// An ending can start only if the character both reached its score threshold and
				// is unlocked.
				bool is_goEnding = isPossibleEnding[bIDx] && !Singleton<DataTable>.Instance.IsCharacterLock[bIDx];
				if(is_goEnding){
					Singleton<MasterPopUpManager>.Instance.openBoyselectpopup (info[infoIdx].ment, "popup_c_picture"+(bIDx+1).ToString(), info[infoIdx].text, delegate {
						goEndingStory();
					});
				} else {
					string ment;
					ment = TransLanguageManager.Instance.getTranslateText("BOY_SELECT_ENDING_LOCK_WARNING");
					Singleton<MasterPopUpManager>.Instance.openBoyselectlockpopup("popup_c_picture"+(bIDx+1).ToString(), ment);
				}
				break;
			default:
				Debug.LogError(string.Format("boyselectManager goBtnClick : not supported category ({0})", type.ToString()));
				break;
			}
		Singleton<baseObj>.Instance.playBtnSound (BtnSoundType.e_button);
	}
	
	void goStory() {
		// The chosen character and flow state are written before Logic leaves the scene.
		Singleton<DataTable>.Instance.StorySelect.data = bIDx;
		Singleton<DataTable> .Instance.FlowState.data = 2;
		logic.goNormalStory(bIDx);
	}
	
	void goEndingStory() {
		Singleton<DataTable>.Instance.StorySelect.data = bIDx;
		Singleton<DataTable> .Instance.FlowState.data = 2;
		logic.goEndingStory(bIDx);
	}
	
	void goNmEndingStory(){
		// The normal ending belongs to no character, so the stored selection is cleared instead of
		// set.
		Singleton<DataTable> .Instance.StorySelect.delete();
		Singleton<DataTable> .Instance.FlowState.data = 2;
		logic.goNmEndingStory();
	}

	#region XmlData
	public class TitleInfo
	{
		public string title;
	}
	#endregion
	
	#region XmlData
	public class SelectPopupInfo
	{
		public string text;
		public string ment;
	}
	#endregion

	/// <summary>
	/// Holds no save state of its own beyond the captured episode and isAlbum. Each go method sets
	/// the static DialogueManager category and StoryXml, adds a handler to the static OnEndDialogue
	/// event, then replaces this scene with the story scene or pushes the story scene onto another.
	/// When isAlbum is true, goEndingStory adds no end handler, so the saved progress stays
	/// unchanged.
	/// </summary>
	public class Logic {
		public bool isAlbum = false;

		int episode;

		public Logic() {
			// goNormalStory uses this captured value, not whatever Episode holds when it runs.
			episode = Singleton<DataTable>.Instance.Episode.data;
		}

		public void goNormalStory(int idx) {
			DialogueManager.category = DialogueManager.FolderCategory.normal;
            // For example, episode 2 with idx 0 loads "episode2_1".
            DialogueManager.StoryXml = string.Format("episode{0}_{1}", episode, idx + 1);
			// When the dialogue finishes, this advances to the next episode and clears the flow
			// and selection that goStory wrote.
			DialogueManager.OnEndDialogue += delegate {
				Singleton<DataTable>.Instance.Episode.data += 1;
				Singleton<DataTable>.Instance.FlowState.delete();
				Singleton<DataTable>.Instance.StorySelect.delete();
			};
            // From the select scene, the story replaces it; from any other scene, the story is
            // pushed on top.
            if (BCSceneManager.Instance.CurrentScene().name == SceneList.boyselect.ToString())
            {
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.story.ToString());
            }
            else
            {
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.story.ToString());
            }
		}

		public void goEndingStory(int idx) {
			DialogueManager.category = DialogueManager.FolderCategory.ending;
            // storyStr keeps the XML name, for example idx 2 gives "ending3", for the analytics
            // call in the end handler.
            var storyStr = DialogueManager.StoryXml = string.Format("ending{0}", idx + 1);
			if (isAlbum != true) {
				DialogueManager.nextScene = SceneList.main;
				DialogueManager.OnEndDialogue += delegate {
					// The seen flag is read before it is set, so the reward popup below appears
					// only on the first viewing of this ending.
					bool isSeen = Singleton<DataTable>.Instance.IsEnding[idx];
					Singleton<DataTable>.Instance.IsEnding[idx] = true;
					// Clears the playthrough so a new one can begin; the ending and album flags
					// set here are not touched by reset.
					reset(); //초기화
					// Column 2 of the character's album row marks the ending illustration as
					// unlocked.
					Singleton<DataTable>.Instance.IsAlbumUnLock[idx,2] = true;
					Singleton<MasterPopUpManager>.Instance.openIllustSharePopUp(albumManager.Logic.profileInfo[idx].endingIllust, null, Illust.ResType.illust);
                    Singleton<AdjustManager>.Instance.SendAdjustStory(storyStr);
					if (isSeen == false) {
						// The puzzle sprite name is 1-based, so idx 0 gives "p20_puzzle_1_o".
						string str = string.Format("p20_puzzle_{0}_o", idx + 1);
						int chNum = idx + 1;
						string ment1, ment2;
						ment1 = TransLanguageManager.Instance.getTranslateText("X_COLLECTION_GETITEM");
						// The translated text is a format string whose {0} receives the
						// character's translated name.
						ment2 = string.Format (ment1, TransLanguageManager.Instance.getTranslateText ("CHARACTER_NAME_" + chNum.ToString ()));
						Singleton<MasterPopUpManager>.Instance.openXcollection_unlockpopup(str, ment2);
					}
				};
			}
            if (BCSceneManager.Instance.CurrentScene().name == SceneList.boyselect.ToString())
            {
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.story.ToString());
            }
            else
            {
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.story.ToString());
            }
		}
		public void goNmEndingStory() {
			DialogueManager.category = DialogueManager.FolderCategory.ending;
            DialogueManager.StoryXml = string.Format("nm_ending");
			DialogueManager.nextScene = SceneList.main;
			DialogueManager.OnEndDialogue += delegate {
				bool isSeen = Singleton<DataTable>.Instance.IsNmEnding.data;
				Singleton<DataTable>.Instance.IsNmEnding.data = true;
				reset(); //초기화

				if(isSeen==false){
					// The normal ending always uses puzzle piece 4.
					string str = string.Format ("p20_puzzle_{0}_o", 4);
					string ment;
					ment = TransLanguageManager.Instance.getTranslateText("X_COLLECTION_GETITEM_NORMAL");
					Singleton<MasterPopUpManager>.Instance.openXcollection_unlockpopup(str, ment);
				}
			};

            if (BCSceneManager.Instance.CurrentScene().name == SceneList.boyselect.ToString())
            {
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.story.ToString());
            }
            else
            {
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.story.ToString());
            }
		}
		/// <summary>
		/// Clears the prologue, date and festival flags and deletes the scores, episode, flow and
		/// selection, which returns the save to the start of a playthrough.
		/// </summary>
		public void reset(){
			Singleton<DataTable>.Instance.IsPrologue.data = false;
			Singleton<DataTable>.Instance.IsDateDone.data = false;
			Singleton<DataTable>.Instance.IsSpDateDone.data = false;
			Singleton<DataTable>.Instance.IsFestivalDone.data = false;
			Singleton<DataTable>.Instance.BoyLikeScores.delete();
			Singleton<DataTable>.Instance.Episode.delete();
			Singleton<DataTable>.Instance.FlowState.delete();
			Singleton<DataTable>.Instance.StorySelect.delete();
		}
	}
}
