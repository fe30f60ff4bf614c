using System.Linq;
using UnityEngine;
using Xunit;

public class CollectionTests
{
	/// <summary>
	/// Boots and taps through to the main scene; the saved game's table, to set up states.
	/// </summary>
	static DataTable ToMain()
	{
		Harness.Boot();
		Harness.ToMain();
		Assert.Equal(new[] { "main" }, Harness.Host.Scenes());
		return Singleton<DataTable>.Instance;
	}

	static T Scene<T>() where T : Component
	{
		return Harness.Host.Scene().GetComponent<T>();
	}

	static void ReadToEnd(string scene)
	{
		for (int i = 0; i < 6 && Harness.Host.Scene().name != scene; i++) {
			Harness.Run("tap OnTouch");
			Harness.Run("wait 1");
		}
		Assert.Equal(scene, Harness.Host.Scene().name);
	}

	static T Open<T>(string illust) where T : Component
	{
		Singleton<MasterPopUpManager>.Instance.openIllustSharePopUp(illust, null, Illust.ResType.illust);
		Harness.Run("wait 1");
		return Harness.Host.Layers().Last().GetComponent<T>();
	}

	// J20: a row per boy, locked cells locked; an unlocked special date shows its picture (a tap toggles
	// the buttons) and is read again from the album with no progress made.
	[Fact]
	public void AlbumShowsUnlockedCellAndReplaysSpecialDateWithoutProgress()
	{
		var d = ToMain();
		d.IsAlbumUnLock[0, 1] = true;
		int episode = d.Episode.data, flow = d.FlowState.data;
		Harness.Run("tap albumClick");
		Harness.Run("wait 1");
		var album = Scene<albumManager>();
		Assert.Equal("Ryan", album.names[0].text);
		Assert.Equal(new[] { true, false, true, true }, album.locks.Take(4).Select(l => l.activeSelf));

		Harness.Run("click cells[1]");
		Assert.Equal("illust_sp_date_1", album.illustPopup.illust.sprite.sprite2D.name);
		Assert.True(album.illustPopup.readBtn.activeSelf);
		Harness.Run("tap illust.OnClick");
		Assert.False(album.illustPopup.btns.activeSelf);
		Assert.Contains("hidden", Harness.Run("tap readBtnClick"));
		Harness.Run("tap illust.OnClick");
		Assert.True(album.illustPopup.btns.activeSelf);

		Harness.Run("tap readBtnClick");
		Harness.Run("wait 1");
		Assert.Equal(new[] { "main", "album", "story" }, Harness.Host.Scenes());
		ReadToEnd("album");
		Assert.Empty(Harness.Host.Layers());
		Assert.False(d.IsSpDateDone.data);
		Assert.Equal(0, d.BoyLikeScores[0]);
		Assert.Equal(episode, d.Episode.data);
		Assert.Equal(flow, d.FlowState.data);
		Assert.False(d.IsAlbumUnLock[0, 2]);
	}

	// J20: the message of a locked cell follows its column.
	[Theory]
	[InlineData("cells[4]", "Go on a date with him to unlock.")]
	[InlineData("cells[5]", "See his ending to unlock.")]
	public void AlbumLockedCellTellsHowToUnlock(string cell, string message)
	{
		ToMain();
		Harness.Run("tap albumClick");
		Harness.Run("wait 1");
		Harness.Run("click " + cell);
		Assert.Contains("label message: " + message + "\n", Harness.Show().Replace("\r", ""));
		Assert.False(Scene<albumManager>().illustPopup.gameObject.activeSelf);
	}

	// J20: a normal date shows its minicut and cannot be read; an ending is read again without being
	// counted as seen, and no share or x-collection popup follows.
	[Fact]
	public void AlbumNormalDateHasNoReadAndEndingReplayCountsNothing()
	{
		var d = ToMain();
		d.IsAlbumUnLock[1, 0] = true;
		d.IsAlbumUnLock[1, 2] = true;
		Harness.Run("tap albumClick");
		Harness.Run("wait 1");
		var pop = Scene<albumManager>().illustPopup;
		Harness.Run("click cells[3]");
		Assert.Equal("minicut_date_2", pop.illust.sprite.sprite2D.name);
		Assert.False(pop.readBtn.activeSelf);
		Assert.Contains("hidden", Harness.Run("tap readBtnClick"));
		Harness.Run("tap EndLayer");
		Harness.Run("click cells[5]");
		Assert.Equal("illust_ending_2", pop.illust.sprite.sprite2D.name);
		Harness.Run("tap readBtnClick");
		Harness.Run("wait 1");
		ReadToEnd("album");
		Assert.Empty(Harness.Host.Layers());
		Assert.False(d.IsEnding[1]);
		Assert.False(d.IsUnlockPuzzle[1]);
	}

	// J21: a piece per ending seen (index 3 the normal ending), the unlock animation only the first time,
	// a piece's info popup closed by a tap.
	[Fact]
	public void XCollectionShowsSeenPiecesAndTheirInfo()
	{
		var d = ToMain();
		d.IsEnding[0] = true;
		d.IsNmEnding.data = true;
		Harness.Run("tap puzzleClick");
		Harness.Run("wait 1");
		var x = Scene<xcollection>();
		bool[] seen = { true, false, false, true, false };
		Assert.Equal(seen, x.puzzles.Select(p => p.gameObject.activeSelf));
		Assert.Equal(seen.Select(s => !s), x.veils.Select(v => v.activeSelf));
		string show = Harness.Show();
		Assert.Equal(seen, x.puzzleItemAnims.Select(a => show.Contains("animator " + a.name + ": unlock")));
		Assert.Contains("label titleLabel: " + TransLanguageManager.Instance.getTranslateText("X_COLLECTION_TITLE"), show);
		Assert.False(x.bigPictureBtn.activeSelf);

		Harness.Run("click puzzles[3]");
		Assert.Equal("A piece from the normal ending.", x.PuzzlePopup.textLabel.text);
		Harness.Run("tap touchScreen");
		Assert.False(x.PuzzlePopup.gameObject.activeSelf);

		Harness.Run("tap backBtnClick");
		Harness.Run("tap puzzleClick");
		Harness.Run("wait 1");
		Assert.DoesNotContain("animator", Harness.Show());
	}

	// J21: piece 3 is the normal ending's, not IsEnding[3]; the big picture only when all are seen.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void XCollectionBigPictureNeedsTheNormalEnding(bool normal)
	{
		var d = ToMain();
		for (int i = 0; i < 5; i++)
			d.IsEnding[i] = true;
		d.IsNmEnding.data = normal;
		Harness.Run("tap puzzleClick");
		Harness.Run("wait 1");
		var x = Scene<xcollection>();
		Assert.Equal(normal, x.puzzles[3].gameObject.activeSelf);
		Assert.Equal(normal, x.bigPictureBtn.activeSelf);
		Harness.Run("tap bigPictureBtnClick");
		Assert.Equal(normal, x.IllustPop.gameObject.activeSelf);
		if (normal)
			Assert.Equal("illust_puzzle", x.IllustPop.illust.sprite.sprite2D.name);
	}

	// J22 (and J20's profile table outside the album): after an ending the share popup shows its
	// illustration; the Twitter share signs in, posts and pays 300 gold once; closed, it is shared.
	[Fact]
	public void EndingSharePopupPostsToTwitterAndPaysOnce()
	{
		var d = ToMain();
		new boyselectManager.Logic().goEndingStory(0);
		Harness.Run("wait 1");
		ReadToEnd("main");
		Assert.True(d.IsAlbumUnLock[0, 2]);
		var pop = Object.FindObjectOfType<IllustSharePopUp>();
		Assert.Equal("illust_ending_1", pop.illust.sprite.sprite2D.name);
		Harness.Run("tap EndLayer");
		Harness.Run("tap illust.OnClick");
		Assert.False(pop.btns.activeSelf);
		Assert.Contains("hidden", Harness.Run("tap twitBtnClick"));
		Harness.Run("tap illust.OnClick");

		int gold = GoldManager.Gold;
		string log = Harness.Run("tap twitBtnClick");
		Assert.Contains("[Twitter] signed in", log);
		Assert.Contains("[Twitter] posted with image: A moment to remember! #dressupdate", log);
		Assert.Equal(gold + 300, GoldManager.Gold);
		Assert.False(pop.twitBtn.activeSelf);
		Assert.Contains("label message: +300 Gold", Harness.Show());
		Harness.Run("wait 3");
		// The share button is gone: no second payment.
		Assert.Contains("hidden", Harness.Run("tap twitBtnClick"));
		Assert.Equal(gold + 300, GoldManager.Gold);
		Harness.Run("tap EndLayer");
		Assert.Empty(Harness.Host.Layers());
		Assert.True(d.SharedIllust.ContainsItem("illust_ending_1"));
		Assert.False(Open<IllustSharePopUp>("illust_ending_1").twitBtn.activeSelf);
	}

	// J22: closing without a post pays nothing but still marks the illustration shared.
	[Fact]
	public void SharePopupClosedWithoutPostHidesShareNextTime()
	{
		var d = ToMain();
		int gold = GoldManager.Gold;
		var pop = Open<IllustSharePopUp>("illust_sp_date_2");
		Assert.True(pop.twitBtn.activeSelf);
		Harness.Run("tap EndLayer");
		Assert.Equal(gold, GoldManager.Gold);
		Assert.True(d.SharedIllust.ContainsItem("illust_sp_date_2"));
		Assert.False(Open<IllustSharePopUp>("illust_sp_date_2").twitBtn.activeSelf);
	}

	// J22: every illustration the game offers to share has its text and its image in the share bundle.
	[Fact]
	public void EveryShareableIllustrationHasTextAndShareImage()
	{
		Harness.Boot();
		string data = TransLanguageManager.dataPath + "xml/data/";
		var rows = XmlParser.Read<IllustSharePopUp.IllustShareMent>(data + "sns/illust_share_ment", false, false);
		var names = albumManager.Logic.profileInfo.Select(p => p.endingIllust)
			.Concat(XmlParser.Read<mClass.SingleString>(data + "datemap/sp_date_illust", false, false).Select(s => s.ment))
			.Concat(new[] { "illust_puzzle" });
		var bundle = Singleton<AdvancedBundleManager>.Instance.getAssetBundle("share");
		foreach (string name in names) {
			var row = rows.Single(r => r.imgName == name);
			Assert.NotNull(bundle.LoadAsset<Sprite>(row.shareImg + ".png"));
			Assert.False(string.IsNullOrEmpty(row.shareMent));
		}
	}
}
