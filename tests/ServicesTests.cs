using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SaveDataType;
using UnityEngine;
using UnityEngine.UI;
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

	// An inactive object, so inspector data set on it is in place before Awake (as the editor would).
	static GameObject Inactive(Transform parent, params Type[] types)
	{
		var go = new GameObject("obj");
		go.transform.SetParent(parent);
		go.SetActive(false);
		foreach (var t in types)
			go.AddComponent(t);
		return go;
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

	// J26: the device language's table; NGUI and uGUI labels (key, comma keys with StrFormat, FormatData),
	// images and sprites follow the language and its default fonts. J8: a language change clears the cache.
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

		var root = new GameObject("texts").transform;
		var sprites = Enumerable.Range(0, 5).Select(i => Sprite.Create(new Texture2D(2, 2) { name = "img" + i }, new Rect(), Vector2.zero)).ToArray();
		var key = Inactive(root, typeof(UILabel), typeof(TransLanguageNGUI)).GetComponent<UILabel>();
		var keys = Inactive(root, typeof(UILabel), typeof(TransLanguageNGUI)).GetComponent<UILabel>();
		var data = Inactive(root, typeof(UILabel), typeof(TransLanguageNGUI)).GetComponent<UILabel>();
		var text = Inactive(root, typeof(Text), typeof(TransLanguageUGUI)).GetComponent<Text>();
		var image = Inactive(root, typeof(UI2DSprite), typeof(TransImageNGUI)).GetComponent<UI2DSprite>();
		var sprite = Inactive(root, typeof(Image), typeof(TransSpriteUGUI)).GetComponent<Image>();
		key.GetComponent<TransLanguage>().TextKey = "GOLD";
		keys.GetComponent<TransLanguage>().TextKey = "GOLD,COMMON_OK";
		keys.GetComponent<TransLanguage>().StrFormat = "{0}: {1}";
		data.GetComponent<TransLanguage>().TextKey = "RESOURCE_PROGRESS";
		data.GetComponent<TransLanguage>().FormatData = new[] { "2", "5" };
		text.GetComponent<TransLanguage>().TextKey = "COMMON_OK";
		image.GetComponent<TransImageNGUI>().image = sprite.GetComponent<TransSprite>().image = sprites;
		try {
			foreach (Transform t in root)
				t.gameObject.SetActive(true);
			Player.Frame();
			Func<string> state = () => string.Join("|", key.text, keys.text, data.text, text.text, key.bitmapFont.dynamicFont.name,
				text.font.name, image.sprite2D.name, sprite.sprite.name);
			Assert.Equal("Gold|Gold: OK|Loading 2/5|OK|font_ENG|font_ENG|img4|img4", state());
			// No Korean table is shipped: its keys are missing, so plain labels keep their text.
			lang.GlobalLanguage = Lang.KOR;
			Assert.Equal("Gold|: |Loading 2/5|OK|font_KOR|font_KOR|img0|img0", state());
			Assert.False(bundles.CacheCheck());
			Assert.Equal(0, bundles.bundleIdx);
			lang.GlobalLanguage = Lang.ENG;
			Assert.Equal("Gold|Gold: OK|Loading 2/5|OK|font_ENG|font_ENG|img4|img4", state());
		} finally {
			UnityEngine.Object.DestroyImmediate(root.gameObject);
		}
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

	// J29: datatest logs the stored value on start; testsc logs its label once per change.
	[Fact]
	public void DebugScriptsLog()
	{
		Harness.Boot();
		MD5Prefs.mSetInt("BOOL_TYPE_DATA", 50060);
		var go = Inactive(null, typeof(datatest), typeof(UILabel), typeof(testsc));
		var label = go.GetComponent<UILabel>();
		go.GetComponent<testsc>().label = label;
		label.text = "one";
		string log = Capture(() => {
			go.SetActive(true);
			Player.Wait(0.1f);
			label.text = "two";
			Player.Wait(0.1f);
		});
		UnityEngine.Object.DestroyImmediate(go);
		Assert.Equal(new[] { "[Log] getNewData : 50060", "[Log] one", "[Log] two" },
			log.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("[Log] ")));
	}
}
