using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SaveDataType;
using UnityEngine;
using Xunit;
using static Harness;
using Lang = TransLanguageManager.LanguageType;

// Issue 9: bundles, timed events, Adjust, language, developer panel, save data, debug scripts.
public class ServicesTests
{
	static string ToMain()
	{
		return Run("tap TouchScreen", "tap companyLogoEnd", "wait 5");
	}

	// J8: not cached -> ask, the resource scene loads every bundle with progress, then runs the pending action;
	// after a restart the cached bundles load behind the loading popup.
	[Fact]
	public void BundlesLoadThroughResourceSceneThenFromCache()
	{
		Harness.Boot(h => h.Bundles = true);
		ToMain();
		Run("tap EndLayer", "tap puzzleClick", "wait 1");
		Assert.Contains("Additional data must be downloaded. Download now?", Harness.Show());
		Run("tap OKClick");
		var rs = UnityEngine.Object.FindObjectOfType<ResourceScene>();
		string end = null;
		Singleton<AdvancedBundleManager>.Instance.OnCompleteLoad += () => end = rs.progressLabel.text + "|" + rs.message.text;
		var steps = new List<string>();
		while (end == null && steps.Count < 5) {
			steps.Add(rs.progressLabel.text);
			Assert.EndsWith("...", rs.message.text);
			Assert.Equal("resource_1", rs.bg.sprite2D.name);
			Player.Frame();
		}
		Assert.Equal(new[] { "[515151]0% ([C7602E]0[-]/3)[-]", "[515151]33% ([C7602E]1[-]/3)[-]", "[515151]66% ([C7602E]2[-]/3)[-]" }, steps);
		Assert.Equal("Applying...|Complete!", end);
		Player.Frame();
		Assert.Equal(new[] { "main", "xcollection" }, Harness.Host.Scenes());

		Harness.Boot(h => h.Bundles = true, true);
		ToMain();
		Run("tap albumClick");
		Assert.Contains("layers: loadingObj", Harness.Show());
		Run("wait 1");
		Assert.Contains("layers: (none)", Harness.Show());
		Assert.Equal(new[] { "main", "album" }, Harness.Host.Scenes());
	}

	// J8: the resource scene cycles its background every 5 s while it stays (here with no pending action).
	[Fact]
	public void ResourceSceneChangesBackgroundEvery5s()
	{
		Harness.Boot();
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "resource");
		var rs = UnityEngine.Object.FindObjectOfType<ResourceScene>();
		var bgs = new List<string>();
		for (int i = 0; i < 4; i++) {
			Player.Wait(i == 0 ? 0.2f : 5f);
			bgs.Add(rs.bg.sprite2D.name);
		}
		Assert.Equal(new[] { "resource_1", "resource_2", "resource_3", "resource_1" }, bgs);
		Assert.Equal("Complete!", rs.message.text);
	}

	// J8: an unreadable bundle list is logged and main's buttons do nothing.
	[Fact]
	public void FailedBundleListIsLogged()
	{
		string list = Path.Combine(AppContext.BaseDirectory, "Resources", "xml", "data", "bundle", "BMData.xml");
		File.Move(list, list + ".off");
		try {
			Harness.Boot(h => h.Bundles = true);
			string log = Harness.Log + ToMain() + Run("tap EndLayer", "tap startClick", "wait 1");
			Assert.Contains("[Error] XmlParser: no data at xml/data/bundle/BMData", log);
			Assert.Contains("[Error] BMData 불러오기 실패", log);
			Assert.StartsWith("scenes: main\nlayers: (none)", Harness.Show());
		} finally {
			File.Move(list + ".off", list);
		}
	}

	// J24: timed events of the server stand-in pay gold, or an item (recorded and worn), or its price when owned.
	[Theory]
	[InlineData("2016-12-25", false, 1300, "label itemName: 1000 Gold", "110001")]
	[InlineData("2017-02-14", false, 300, "label itemName: School Uniform", "110003")]
	[InlineData("2017-02-14", true, 1300, "label itemName: 1000 Gold", "110001")]
	public void TimedEventPaysReward(string day, bool owned, int gold, string shown, string worn)
	{
		Harness.Server.FixedNow = DateTime.Parse(day + " 10:00:00");
		try {
			Harness.Boot();
			if (owned)
				Singleton<DataTable>.Instance.ItemBuyList.addItem("110003");
			string log = ToMain() + Run("tap EndLayer", "wait 1");
			Assert.Contains(shown, Harness.Show());
			Assert.Equal(gold, GoldManager.Gold);
			Assert.Equal(day != "2016-12-25", Singleton<DataTable>.Instance.ItemBuyList.ContainsItem("110003"));
			Assert.Equal(worn, Singleton<DataTable>.Instance.ItemEquipData[0]);
			// J25: the item reward reaches Adjust with the item table's token.
			Assert.Equal(worn == "110003", log.Contains("[Adjust] event it1103"));
		} finally {
			Harness.Server.FixedNow = null;
		}
	}

	// J25: IAP, item and story sends carry the tables' tokens (IAP with its revenue in KRW); unknown IDs send nothing.
	[Fact]
	public void AdjustSendsTableTokens()
	{
		Harness.Boot();
		var adjust = Singleton<AdjustManager>.Instance;
		string log = Capture(() => {
			BecomeInappManager.Instance.TestOnly_CompletePurchase("phantom_global_5", 5500);
			BecomeInappManager.Instance.TestOnly_CompletePurchase("other_pack", 100);
			adjust.SendAdjustItem("110004");
			adjust.SendAdjustItem("110001");
			adjust.SendAdjustStory("ending3");
			adjust.SendAdjustStory("episode1");
		});
		Assert.Equal(new[] { "[Adjust] event p5g0ld revenue 5500 KRW", "[Adjust] event it1104", "[Adjust] event st0ed3" },
			log.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("[Adjust]")));
		Assert.Equal(50000, GoldManager.Gold);
	}

	// J26: the device language's table; the scenes' NGUI and uGUI labels (a key, comma keys with StrFormat,
	// FormatData), images and sprites follow the language and its default fonts. J8: a language change clears
	// the cache.
	[Fact]
	public void LabelsImagesAndFontsFollowLanguage()
	{
		Harness.Boot();
		var lang = TransLanguageManager.Instance;
		Assert.Equal(Lang.ENG, lang.GlobalLanguage);
		var bundles = Singleton<AdvancedBundleManager>.Instance;
		bundles.LoadAllBundles();
		Player.Wait(0.5f);
		Assert.True(bundles.CacheCheck());

		string[] placed = { "touchLabel", "permissionText", "permissionImage" };
		Func<string> state = () => string.Join("|", Harness.Show().Split('\n').Select(l => l.Trim()).Where(l => placed.Any(p => l.Contains(" " + p + ": "))));
		Assert.Equal("label touchLabel: Touch the screen (font font_ENG)|label permissionText: The game asks for your permission before it starts. (font font_ENG)"
			+ "|sprite permissionImage: permission_image", state());
		var scene = Harness.Host.Scene().transform;
		var keys = scene.Find("touchLabel").GetComponent<TransLanguage>();
		var data = scene.Find("permissionText").GetComponent<TransLanguage>();
		keys.StrFormat = "{0}: {1}";
		keys.setText("GOLD,COMMON_OK");
		data.FormatData = new[] { "2", "5" };
		data.setText("RESOURCE_PROGRESS");
		string eng = "label touchLabel: Gold: OK (font font_ENG)|label permissionText: Loading 2/5 (font font_ENG)|sprite permissionImage: permission_image";
		Assert.Equal(eng, state());
		// No Korean table or image is shipped: its keys are missing, so plain labels keep their text.
		lang.GlobalLanguage = Lang.KOR;
		Assert.Equal("label touchLabel: :  (font font_KOR)|label permissionText: Loading 2/5 (font font_KOR)", state());
		Assert.False(bundles.CacheCheck());
		Assert.Equal(0, bundles.bundleIdx);
		lang.GlobalLanguage = Lang.ENG;
		Assert.Equal(eng, state());

		Run("tap TouchScreen", "tap companyLogoEnd", "wait 1");
		Assert.Contains("sprite gameLogo: game_logo\n", Harness.Show());
		lang.GlobalLanguage = Lang.KOR;
		Assert.DoesNotContain("gameLogo", Harness.Show());
	}

	// J27: the panel and its toggles work only with isDebugMode; the labels show the toggles.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void DeveloperPanelOnlyInDebugMode(bool debug)
	{
		Harness.Boot(h => h.DebugPanel = debug);
		var dev = Harness.Host.Root.GetComponent<DevelopModeManager>();
		Assert.Equal(debug, dev.debugObj.activeSelf);
		foreach (bool on in new[] { true, false }) {
			Run("tap enableSkipBtnClick", "tap enableVideoUnlockBtnClick");
			Assert.Equal(debug && on, DevelopModeManager.UseSkipDebug);
			Assert.Equal(debug && on, DevelopModeManager.UnlockVideoLimit);
			string state = debug && on ? "On" : "Off";
			Assert.Equal("Skip\n" + state + " video\nunlock\n" + state, dev.enableSkipLabel.text + " " + dev.enableVideoUnlockLabel.text);
			Assert.Equal(debug, Harness.Show().Contains("label enableSkipLabel: Skip\\n"));
		}
		// Without debug mode the panel's buttons are hidden: nothing is granted or unlocked.
		Run("tap gainGold", "tap UnlockAlbumBtnClick");
		Assert.Equal(debug ? 10000 : 0, GoldManager.Gold);
		Assert.Equal(debug, Singleton<DataTable>.Instance.IsAlbumUnLock[4, 2]);
		if (!debug)
			return;
		Run("tap dataClearBtnClick");
		Assert.Equal(0, GoldManager.Gold);
		Assert.False(Singleton<DataTable>.Instance.IsAlbumUnLock[4, 2]);
		Assert.True(Singleton<DataTable>.Instance.IsCharacterLock[4]);
	}

	// J28: every SaveDataType kind saves encrypted under MD5-hashed keys and loads back after a restart.
	[Fact]
	public void SaveDataSurvivesRestart()
	{
		Harness.Boot();
		var t = Singleton<DataTable>.Instance;
		GoldManager.gainGold(1234);
		t.IsPrologue.data = true;
		t.Episode.data = 3;
		t.UserName.data = "Alice";
		t.ItemEquipData[0] = "110003";
		t.BoyLikeScores.addPoint(2, 15);
		t.IsAlbumUnLock[1, 2] = true;
		t.ItemBuyList.addItem("110003");
		var row = new mClass.DateSelect { ment = "m", text = "x" };
		new mClassTable<mClass.DateSelect>("T_table")["a"] = row;
		new mClass<mClass.DateSelect>("T_class").setClass(row);
		new mByteClass<mClass.DateSelect>("T_bytes").setClass(row);
		var jag = new stringJaggedArray("T_jag", new[] { 2, 1 });
		jag.load();
		jag[1, 0] = "k";
		Run("quit");
		string file = File.ReadAllText(Harness.PrefsFile);
		Assert.DoesNotContain("Alice", file);
		Assert.DoesNotContain("UserName", file);
		Assert.Contains(Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.ASCII.GetBytes("UserName"))), file);

		Harness.Boot(null, true);
		t = Singleton<DataTable>.Instance;
		Assert.Equal("1234 True False 3 Alice 110003 15 True False True", string.Join(" ", GoldManager.Gold, t.IsPrologue.data, t.IsTutorial.data,
			t.Episode.data, t.UserName.data, t.ItemEquipData[0], t.BoyLikeScores[2], t.IsAlbumUnLock[1, 2], t.IsAlbumUnLock[1, 1],
			t.ItemBuyList.ContainsItem("110001") && t.ItemBuyList.ContainsItem("110003")));
		var table = new mClassTable<mClass.DateSelect>("T_table");
		table.load();
		var cls = new mClass<mClass.DateSelect>("T_class");
		cls.load();
		var bytes = new mByteClass<mClass.DateSelect>("T_bytes");
		bytes.load();
		Assert.Equal("m x|m x|m x", string.Join("|", new[] { table["a"], cls.getClass(), bytes.getClass() }.Select(r => r.ment + " " + r.text)));
		jag = new stringJaggedArray("T_jag", new[] { 2, 1 });
		jag.load();
		Assert.Equal(new[] { "", "", "k" }, new[] { jag[0, 0], jag[0, 1], jag[1, 0] });
	}

	// J29: only in developer mode, datatest logs the stored value once at start and testsc logs the top bar's
	// gold label once per change.
	[Fact]
	public void DebugScriptsLog()
	{
		Harness.Boot();
		Assert.DoesNotContain("getNewData", Harness.Log);
		MD5Prefs.mSetInt("BOOL_TYPE_DATA", 50060);
		Harness.Boot(h => h.DebugPanel = true, true);
		string log = Harness.Log + ToMain();
		Assert.Equal(new[] { "[Log] getNewData : 50060", "[Log] 0", "[Log] 300" },
			log.Split('\n').Select(l => l.Trim()).Where(l => l == "[Log] getNewData : 50060" || l == "[Log] 0" || l == "[Log] 300"));
	}
}
