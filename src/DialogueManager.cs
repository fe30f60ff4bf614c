using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The story scene. It plays the story file named by category and StoryXml, one row a tap; at the
/// end the OnEndDialogue handlers run once and the game goes to nextScene, or back when none is set.
/// </summary>
public class DialogueManager : BCScene
{
	/// <summary>
	/// The folder under xml/story/ of each kind of story.
	/// </summary>
	public enum FolderCategory
	{
		prologue,
		normal,
		date,
		sp_date,
		festival,
		ending
	}

	/// <summary>
	/// One row of a story file. Only name and ment are always shown; an empty field changes nothing.
	/// chars = "left,center,right,focus" (names for DataTable.getChIndexByName, empty = no one; focus 1..3
	/// by slot, or a Chidx name such as Mono), face = "left,center,right", mask = 0/1 (B5's mask),
	/// bg = sprite under story/bg/, effect = rain / star / none (the particles), mini = mini popup sprite, illust = illustration shown with this row,
	/// minicut = minicut popup (the story waits until it closes), choice = texts split by '|' with the
	/// right answer, the boy (bIdx) it pleases and his like points.
	/// </summary>
	public class StoryRow
	{
		public string name;
		public string ment;
		public string chars;
		public string face;
		public string mask;
		public string bg;
		public string effect;
		public string mini;
		public string illust;
		public string minicut;
		public string choice;
		public int answer;
		public int boy;
		public int point;
	}

	public static FolderCategory category;
	public static string StoryXml;
	public static SceneList nextScene = SceneList.none;
	/// <summary>
	/// Raised once when the story ends, then cleared: every caller adds a fresh handler per story.
	/// </summary>
	public static event EventDelegate.Callback OnEndDialogue;

	public StoryObj storyObj;
	public Choice choice;
	public minicutpopup minicutPop;

	List<StoryRow> rows;
	StoryRow row;
	int rowIdx = -1;
	bool isWait = false;
	bool isEnd = false;
	/// <summary>
	/// A story started without end handlers is an album replay, so it gives no like points.
	/// </summary>
	bool isReplay;

	protected override void Awake()
	{
		base.Awake();
		Singleton<MasterPopUpManager>.Instance.setTopUI(false, false, false, false, false);
		baseManager.ActiveBanner(true);

		isReplay = OnEndDialogue == null;
		rows = XmlParser.Read<StoryRow>(string.Format("{0}xml/story/{1}/{2}", TransLanguageManager.dataPath, category, StoryXml), false, false);

		choice.OnChoice = delegate { choice.CloseChoice(); };
		choice.OnClose = OnChoiceClose;
		choice.OnAnswerBtnClick = choice.markAnswer;
		choice.AnswerBtn.onClick.Add(new EventDelegate(choice.AnswerBtnClicked));
		choice.gameObject.SetActive(false);
		minicutPop.dontDestroy = true;
		storyObj.heartup.SetActive(false);
		storyObj.illust.gameObject.SetActive(false);
		storyObj.skipBtn.SetActive(DevelopModeManager.UseSkipDebug);
		setEffect("none");
	}

	/// <summary>
	/// The first row shows once every object of the scene is awake (the character pool fills in its Awake),
	/// unless a tap came first.
	/// </summary>
	void Start()
	{
		if (rowIdx < 0)
			OnTouch();
	}

	#region user button event methods
	/// <summary>
	/// A tap on the dialogue: the next row, or the end after the last one. Ignored while a choice or a
	/// minicut is open.
	/// </summary>
	public void OnTouch()
	{
		if (isWait || isEnd)
			return;

		storyObj.heartup.SetActive(false);

		if (++rowIdx < rows.Count)
			setRow(rows[rowIdx]);
		else
			EndStory();
	}

	/// <summary>
	/// The end of the choice's close animation (an animation event of the choice).
	/// </summary>
	public void OnCloseAniEnd()
	{
		if (choice.gameObject.activeSelf)
			choice.OnCloseAniEnd();
	}

	/// <summary>
	/// Works only with the developer skip toggle on: ends the story at once.
	/// </summary>
	public void skipBtnClick()
	{
		if (!DevelopModeManager.UseSkipDebug || isEnd)
			return;

		choice.gameObject.SetActive(false);
		isWait = false;
		EndStory();
		Singleton<baseObj>.Instance.playBtnSound(BtnSoundType.e_button);
	}
	#endregion

	void setRow(StoryRow r)
	{
		row = r;
		string name = TransLanguageManager.Instance.getTranslateText(r.name ?? string.Empty);
		string userName = Singleton<DataTable>.Instance.UserName.data;
		storyObj.namelabel.text = (name != string.Empty ? name : r.name ?? string.Empty).Replace("###", userName);
		storyObj.mentlabel.text = (r.ment ?? string.Empty).Replace("###", userName);

		if (has(r.bg))
			storyObj.bg.sprite2D = Resources.Load<Sprite>("story/bg/" + r.bg);

		if (has(r.effect))
			setEffect(r.effect);

		if (has(r.chars))
		{
			string[] c = (r.chars + ",,,").Split(',');
			int focus;
			if (!int.TryParse(c[3], out focus))
				focus = c[3] == string.Empty ? 0 : (int)System.Enum.Parse(typeof(Chidx), c[3]);
			storyObj.character.setCharacter(c[0], c[1], c[2], focus);
		}

		if (has(r.face))
		{
			int[] f = System.Array.ConvertAll((r.face + ",0,0").Split(','), s => s == string.Empty ? 0 : int.Parse(s));
			storyObj.character.setFace(f[0], f[1], f[2]);
		}

		if (has(r.mask))
			storyObj.character.setMask(int.Parse(r.mask));

		if (has(r.mini))
			storyObj.minipopup.OpenMinipopUp(r.mini);

		// An illustration stays for its row; tapping it goes on like a tap on the dialogue.
		storyObj.illust.gameObject.SetActive(has(r.illust));
		if (has(r.illust))
			storyObj.illust.setIllustPopUp(r.illust, OnTouch, Illust.ResType.illust);

		if (has(r.choice))
		{
			isWait = true;
			string[] texts = r.choice.Split('|');
			choice.setChoice(texts, r.answer);
			for (int i = 0; i < choice.ChoiceBtn.Count; i++)
				choice.ChoiceBtn[i].gameObject.SetActive(i < texts.Length);
			// The answer button is offered only when the answer item for this boy is owned.
			bool isOwned = Singleton<DataTable>.Instance.ItemBuyList.ContainsItem(Singleton<ShopManager>.Instance.answerData[r.boy].field.ID);
			choice.AnswerBtn.gameObject.SetActive(isOwned);
			choice.answerLabel.SetActive(isOwned);
		}

		if (has(r.minicut))
			openMinicut(r.minicut, delegate { isWait = false; });
	}

	/// <summary>
	/// The right answer adds the row's like points to its boy (shown by the heart); the next tap goes on.
	/// </summary>
	void OnChoiceClose(int selectIdx)
	{
		isWait = false;

		if (selectIdx == row.answer && !isReplay)
		{
			Singleton<DataTable>.Instance.BoyLikeScores.addPoint(row.boy, row.point);
			storyObj.heartLabel.text = "+" + row.point;
			storyObj.heartup.SetActive(true);
		}
	}

	void setEffect(string effect)
	{
		storyObj.rain1.gameObject.SetActive(effect == "rain");
		storyObj.rain2.gameObject.SetActive(effect == "rain");
		storyObj.fallingStar.gameObject.SetActive(effect == "star");
	}

	void openMinicut(string imgName, EventDelegate.Callback OnClose)
	{
		isWait = true;
		minicutPop.setMinicutpopup(imgName, OnClose);
		AddLayer(minicutPop);
	}

	/// <summary>
	/// A normal date ends on its minicut, which also unlocks the first album cell of that boy.
	/// </summary>
	void EndStory()
	{
		isEnd = true;

		if (category == FolderCategory.date)
		{
			int idx = int.Parse(StoryXml.Substring("date".Length)) - 1;
			if (!isReplay)
				Singleton<DataTable>.Instance.IsAlbumUnLock[idx, (int)albumManager.AlbumType.NormalDate] = true;
			openMinicut(datemapManager.Logic.NmDateMinicut[idx].ment, Finish);
		}
		else
		{
			Finish();
		}
	}

	/// <summary>
	/// Leaves first, and raises the end handlers once the next scene hosts the popups, since the
	/// handlers open theirs (results, illustrations) on the current scene.
	/// </summary>
	void Finish()
	{
		EventDelegate.Callback onEnd = OnEndDialogue;
		OnEndDialogue = null;
		SceneList next = nextScene;
		nextScene = SceneList.none;

		if (next == SceneList.none)
			EndScene();
		else if (next == SceneList.main)
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POPFORNAME, next.ToString());
		else
			BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, next.ToString());

		if (onEnd != null)
			Singleton<baseObj>.Instance.StartCoroutine(raiseEnd(onEnd));
	}

	static IEnumerator raiseEnd(EventDelegate.Callback onEnd)
	{
		BCScene scene = Singleton<MasterPopUpManager>.Instance.nowScene;
		while (scene == null || scene is DialogueManager)
		{
			yield return null;
			scene = Singleton<MasterPopUpManager>.Instance.nowScene;
		}
		onEnd();
	}

	static bool has(string s)
	{
		return !string.IsNullOrEmpty(s);
	}
}
