using SaveDataType;

/// <summary>
/// The game's saved progress. Each field is a SaveDataType wrapper under its own name (MD5Prefs
/// hashes the key and encrypts the value); Init rebuilds all of them from storage or defaults.
/// </summary>
public class DataTable : Singleton<DataTable>
{
	/// <summary>
	/// Stand sprite names by chIdx under Resources character/stand/; index 6 is a full Resources
	/// path.
	/// </summary>
	public static string[] chStandName = { "G1", "B1", "B2", "B3", "B4", "B5", "character/stand/D1" };

	/// <summary>
	/// Character prefab names by chIdx under Resources character/prefab/.
	/// </summary>
	public static string[] chPrefabName = { "G1", "B1", "B2", "B3", "B4", "B5" };

	/// <summary>
	/// Like score each boy (bIdx) needs for his ending; also the 100 % mark of the like check.
	/// </summary>
	public int[] boyEndingScore = { 100, 100, 100, 100, 100 };

	public intSingle Episode;
	/// <summary>
	/// myroomManager.FlowState: 0 intro, 1 choice, 2 play.
	/// </summary>
	public intSingle FlowState;
	/// <summary>
	/// The chosen boy or place; negative when none.
	/// </summary>
	public intSingle StorySelect;
	public intSingle GameState;
	public intSingle VideoCount;

	public boolSingle IsPrologue;
	public boolSingle IsTutorial;
	public boolSingle IsDateDone;
	public boolSingle IsSpDateDone;
	public boolSingle IsFestivalDone;
	public boolSingle IsNmEnding;
	public boolSingle IsReview;
	public boolSingle IsFirstPreviewBtn;
	public boolSingle IsFirstSeletScroll;

	public stringSingle UserName;
	public stringSingle VideoTime;
	public stringSingle DailyGoldTime;

	/// <summary>
	/// By bIdx; only the fifth boy starts locked.
	/// </summary>
	public boolArray IsCharacterLock;
	public boolArray IsEnding;
	public boolArray IsUnlockPuzzle;
	public boolArray IsCompleteSNSEvent;
	public boolArray DailyCheckBoxs;
	public likeScoreArray BoyLikeScores;
	/// <summary>
	/// Worn outfit ID by chIdx; the heroine starts in 110001.
	/// </summary>
	public stringArray ItemEquipData;
	/// <summary>
	/// [bIdx, column]: column 1 special date, column 2 ending.
	/// </summary>
	public boolTable IsAlbumUnLock;
	public stringSingleList ItemBuyList;
	public stringSingleList SharedIllust;

	void Awake ()
	{
		Init ();
	}

	public void Init ()
	{
		Episode = newInt ("Episode", 1);
		FlowState = newInt ("FlowState", 0);
		StorySelect = newInt ("StorySelect", -1);
		GameState = newInt ("GameState", 0);
		VideoCount = newInt ("VideoCount", 0);

		IsPrologue = newBool ("IsPrologue", false);
		IsTutorial = newBool ("IsTutorial", false);
		IsDateDone = newBool ("IsDateDone", false);
		IsSpDateDone = newBool ("IsSpDateDone", false);
		IsFestivalDone = newBool ("IsFestivalDone", false);
		IsNmEnding = newBool ("IsNmEnding", false);
		IsReview = newBool ("IsReview", false);
		IsFirstPreviewBtn = newBool ("IsFirstPreviewBtn", true);
		IsFirstSeletScroll = newBool ("IsFirstSeletScroll", true);

		UserName = newString ("UserName");
		VideoTime = newString ("VideoTime");
		DailyGoldTime = newString ("DailyGoldTime");

		IsCharacterLock = new boolArray ("IsCharacterLock", 5);
		IsCharacterLock.load (new bool[] { false, false, false, false, true });
		IsEnding = newBools ("IsEnding", 5);
		IsUnlockPuzzle = newBools ("IsUnlockPuzzle", 5);
		IsCompleteSNSEvent = newBools ("IsCompleteSNSEvent", goldchargepopup.shareEventCount);
		DailyCheckBoxs = newBools ("DailyCheckBoxs", 7);

		BoyLikeScores = new likeScoreArray ("BoyLikeScores", 5);
		BoyLikeScores.load ();
		ItemEquipData = new stringArray ("ItemEquipData", 6);
		ItemEquipData.load (new string[] { "110001", "", "", "", "", "" });
		IsAlbumUnLock = new boolTable ("IsAlbumUnLock", 5, 3);
		IsAlbumUnLock.load ();

		ItemBuyList = new stringSingleList ("ItemBuyList");
		ItemBuyList.load (new string[] { "110001" });
		SharedIllust = new stringSingleList ("SharedIllust");
		SharedIllust.load ();
	}

	/// <summary>
	/// The chIdx of a story script's character name (a Chidx name such as B1), or -1.
	/// </summary>
	public int getChIndexByName (string name)
	{
		return System.Enum.IsDefined (typeof(Chidx), name) ? (int)System.Enum.Parse (typeof(Chidx), name) : -1;
	}

	static intSingle newInt (string key, int defaultValue)
	{
		intSingle value = new intSingle (key);
		value.load (defaultValue);
		return value;
	}

	static boolSingle newBool (string key, bool defaultValue)
	{
		boolSingle value = new boolSingle (key);
		value.load (defaultValue);
		return value;
	}

	static stringSingle newString (string key)
	{
		stringSingle value = new stringSingle (key);
		value.load (string.Empty);
		return value;
	}

	static boolArray newBools (string key, int size)
	{
		boolArray value = new boolArray (key, size);
		value.load ();
		return value;
	}
}
