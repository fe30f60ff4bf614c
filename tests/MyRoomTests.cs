using System;
using System.Linq;
using UnityEngine;
using Xunit;

// My room (J12 room state and start button, J13 looks, J14 like check popup, J15 premium popups): the saved
// game is set up through DataTable's fields, then the room is entered from the main screen as a player would.
public class MyRoomTests
{
	static DataTable Data { get { return Singleton<DataTable>.Instance; } }

	static myroomManager Room { get { return Harness.Host.Scene().GetComponent<myroomManager>(); } }

	/// <summary>
	/// Boots to the main screen, sets the save (prologue and tutorial done, then save) and the gold (the
	/// daily reward taken back), enters my room; gives what the entry printed.
	/// </summary>
	static string Enter(Action<DataTable> save = null, int gold = 0)
	{
		Harness.Boot();
		Harness.ToMain();
		Data.IsPrologue.data = true;
		Data.IsTutorial.data = true;
		if (save != null)
			save(Data);
		GoldManager.loseGold(GoldManager.Gold, null, false);
		GoldManager.gainGold(gold);
		return Harness.Run("tap startClick") + Harness.Run("wait 2");
	}

	static string Layers()
	{
		return string.Join(",", Harness.Host.Layers().Select(l => l.name));
	}

	static bool Active(Component c)
	{
		return c.gameObject.activeInHierarchy;
	}

	// J12: the intro's end selects the tab, unlocks the fifth boy after the four endings (his popup first),
	// plays the tutorial star once, then offers the premium pack; episode 4 shows the mid ad on entry.
	[Fact]
	public void IntroEndAfterFourEndings()
	{
		myroomManager.IsfromTutorial = true;
		string log = Enter(d => {
			d.Episode.data = 4;
			for (int i = 0; i < 4; i++)
				d.IsEnding[i] = true;
		});
		Assert.Contains("[Ad] mid ad shown and closed", log);
		Harness.Run("tap endIntroAni");
		Assert.True(Room.toggles[0].value);
		Assert.False(Data.IsCharacterLock[4]);
		Assert.Equal(1, Room.goBtnParticlePos.childCount);
		Assert.False(myroomManager.IsfromTutorial);
		Assert.Equal("characteropenpopup(Clone)", Layers());
		Harness.Run("tap EndLayer");
		Harness.Run("wait 1");
		Assert.Equal("premiumPop2", Layers());
	}

	// J12: each saved stage gives its button text, tab, tag and entry popup; start goes where the stage and
	// flow say. A stage already done falls back to the normal one.
	[Theory]
	[InlineData(1, 0, false, "Start", 0, "", "storycover")]
	[InlineData(1, 1, false, "Start", 0, "", "boyselect")]
	[InlineData(3, 0, false, "Go on a date", 1, "OkCancelPopUp(Clone)", "datemap Normal")]
	[InlineData(3, 0, true, "Start", 0, "", "storycover")]
	[InlineData(5, 0, false, "Go to the festival", 2, "", "story")]
	[InlineData(5, 1, false, "Go to the festival", 2, "halloweenpopup(Clone)", "halloweenselectpopup(Clone)")]
	[InlineData(6, 1, false, "Go on a date", 1, "", "datemap Special")]
	[InlineData(7, 0, false, "See the ending", 0, "likecheckpopup(Clone)", "storycover")]
	[InlineData(7, 2, false, "See the ending", 0, "", "story")]
	public void StageAndStart(int episode, int flow, bool done, string label, int tab, string entry, string start)
	{
		string log = Enter(d => {
			d.Episode.data = episode;
			d.FlowState.data = flow;
			d.IsDateDone.data = d.IsFestivalDone.data = d.IsSpDateDone.data = done;
		});
		Assert.Equal(label, Room.startBtnLabel.text);
		Assert.Equal(entry, Layers());
		Assert.Equal(episode == 4 || episode == 6, log.Contains("mid ad"));
		Harness.Run("tap endIntroAni");
		Assert.True(Room.toggles[tab].value);
		Assert.Equal(new[] { tab == 1, tab == 2 }, Room.tags.Select(t => t.activeSelf));
		Harness.Run("tap startBtnClick");
		Harness.Run("wait 1");
		var top = Harness.Host.Layers().Select(l => l.name).LastOrDefault(n => n.StartsWith("halloweensel"));
		Assert.Equal(start, top ?? Harness.Host.Scene().name + (start.StartsWith("datemap") ? " " + datemapManager.dateType : ""));
	}

	// J12: the review prompt's OK opens the store and is not offered again.
	[Fact]
	public void ReviewAcceptedOnce()
	{
		Enter(d => d.Episode.data = 3);
		Assert.Contains("OpenURL:", Harness.Run("click cancelBtn"));
		Assert.True(Data.IsReview.data);
		Harness.Run("tap EndScene");
		Harness.Run("tap startClick");
		Harness.Run("wait 2");
		Assert.Equal("", Layers());
	}

	// J13: a basic look bought through the confirm popup: gold taken, owned, worn, charisma up, share
	// popup whose Twitter post pays 300 once; then equip, unequip and a held preview.
	[Fact]
	public void BasicLookBuyShareEquipPreview()
	{
		Enter(null, 5000);
		Harness.Run("tap endIntroAni");
		Harness.Run("click basicLooks.items[2].button.buyBtn");
		Assert.Equal("itembuycheckpopup(Clone)", Layers());
		Harness.Run("tap buyBtnClick");
		Assert.Contains("label goldLabel: 4000", Harness.Show());
		Assert.True(Data.ItemBuyList.ContainsItem("110003"));
		Assert.Equal("110003", Data.ItemEquipData[0]);
		Assert.Equal(20, Singleton<ShopManager>.Instance.getTotalCharisma());
		Assert.Equal("gLookChangePopUp", Layers());
		var share = Singleton<MasterPopUpManager>.Instance.gLookChangePopUp;
		Assert.Contains("posted", Harness.Run("tap twitBtnClick"));
		Assert.Equal(4300, GoldManager.Gold);
		Assert.False(share.twitBtn.activeSelf);
		Harness.Run("tap EndLayer");

		var items = Room.basicLooks.items;
		Harness.Run("click basicLooks.items[0].button.equipBtn");
		Assert.Equal("110001", Data.ItemEquipData[0]);
		Assert.True(Active(items[2].button.equipBtn));
		Harness.Run("click basicLooks.items[0].button.UnEquipBtn");
		Assert.Equal("110001", Data.ItemEquipData[0]);

		Harness.Run("tap basicLooks.items[3].OnPress true");
		Assert.Equal("110004", Room.basicLooks.previewObj.getCurItemID());
		Assert.Contains("animator " + Room.basicLooks.charAnim.name + ": previewOn", Harness.Show());
		Assert.Equal("110004", Room.basicLooks.previewObj.prevChar.cloth.spriteName);
		Harness.Run("tap basicLooks.items[3].OnPress false");
		Assert.Contains("animator " + Room.basicLooks.charAnim.name + ": previewOff", Harness.Show());
		// Only the preview stage wore the look: the room still shows what is saved.
		Assert.DoesNotContain("cloth: 110004", Harness.Show());
	}

	// J13: too little gold buys nothing and offers the gold charge popup.
	[Fact]
	public void TooLittleGold()
	{
		Enter();
		Harness.Run("tap endIntroAni");
		Harness.Run("click basicLooks.items[2].button.buyBtn");
		Harness.Run("tap buyBtnClick");
		Assert.False(Data.ItemBuyList.ContainsItem("110003"));
		Assert.Contains("goldchargepopup(Clone)", Layers());
		Assert.Equal("110001", Data.ItemEquipData[0]);
	}

	// J13: a date look adds like points to its boy and is worn by the heroine; a present look is worn by its
	// boy; each opens its share popup; unequip gives the basic outfit back, or none for the boy.
	[Theory]
	[InlineData(1, "dateLooks", 1, "120002", 0, "110001", "gLookChangePopUp")]
	[InlineData(2, "presentLooks", 0, "130001", 1, "", "sharePopup")]
	public void DateAndPresentLooks(int tab, string list, int row, string id, int slot, string unequipped, string share)
	{
		Enter(null, 5000);
		Harness.Run("tap endIntroAni");
		Harness.Run("tap toggles[" + tab + "].Set true");
		Harness.Run("wait 1");
		if (Layers() != "")
			Harness.Run("tap EndLayer");
		Harness.Run("click " + list + ".items[" + row + "].button.buyBtn");
		Harness.Run("tap buyBtnClick");
		Assert.Equal(share, Layers());
		Assert.Equal(id, Data.ItemEquipData[slot]);
		Assert.Equal(tab == 1 ? 10 : 0, Data.BoyLikeScores[1]);
		Harness.Run("tap EndLayer");
		Harness.Run("click " + list + ".items[" + row + "].button.UnEquipBtn");
		Assert.Equal(unequipped, Data.ItemEquipData[slot]);
	}

	// J14: charisma and each boy's affection against his ending score, with the tiers (up to 20 Question, up
	// to 80 Knowledge, then Love; full at 100); makeup goes back to the looks tab; the answer shop sells with
	// gold, not for a locked boy.
	[Fact]
	public void LikeCheckAndAnswerShop()
	{
		Enter(d => {
			int[] pts = { 20, 21, 80, 81, 150 };
			for (int i = 0; i < 5; i++)
				d.BoyLikeScores[i] = pts[i];
			d.ItemBuyList.addItem("110006");
		}, 1000);
		Harness.Run("tap endIntroAni");
		Harness.Run("wait 1");
		Harness.Run("tap EndLayer");
		Harness.Run("tap toggles[2].Set true");
		Harness.Run("tap likeCheckClick");
		var pop = Harness.Host.Layers().Last().GetComponent<likecheckpopup>();
		Assert.Equal("Charisma 30%", pop.percentLabel.text);
		Assert.Equal(new[] { "20%", "21%", "80%", "81%", "100%" }, pop.mIcon.Select(i => i.percent.text));
		Assert.Equal(new[] { "box2", "box3", "box3", "box1", "box1" }, pop.mIcon.Select(i => i.arrow.spriteName.Substring(8, 4)));
		Assert.Equal("p08_c_happy", pop.mIcon[4].tag.sprite2D.name);
		Assert.Equal("p08_c_happy_x", pop.mIcon[3].tag.sprite2D.name);

		Harness.Run("tap answerBtnClick");
		Harness.Run("click items[1].buyBtn");
		Assert.Equal(500, GoldManager.Gold);
		Assert.True(Data.ItemBuyList.ContainsItem("140002"));
		Assert.Contains("hidden", Harness.Run("click items[4].buyBtn"));
		Assert.False(Data.ItemBuyList.ContainsItem("140005"));
		Harness.Run("tap EndLayer");
		Harness.Run("tap makeupBtnClick");
		Assert.True(Room.toggles[0].value);
		Assert.Equal("", Layers());
	}

	// J15: the premium buttons show their packs; room entry and the date-looks tab offer theirs.
	[Fact]
	public void PremiumPopups()
	{
		Enter();
		Harness.Run("tap endIntroAni");
		Harness.Run("wait 1");
		Assert.Equal("premiumPop2", Layers());
		Harness.Run("tap EndLayer");
		Harness.Run("tap PreminumBtnClick");
		Assert.Equal("premiumPop1", Layers());
		Harness.Run("tap EndLayer");
		Harness.Run("tap PremiumDressBtnClick");
		Assert.Equal("premiumPop3", Layers());
		Harness.Run("tap EndLayer");
		Harness.Run("tap toggles[1].Set true");
		Harness.Run("wait 1");
		Assert.Equal("premiumPop4", Layers());
	}

	// J15: no offer for a pack sold out, not on sale, or ticked "don't show again" (kept after leaving).
	[Theory]
	[InlineData("sold")]
	[InlineData("notsale")]
	[InlineData("ticked")]
	public void PremiumNotOffered(string why)
	{
		Enter(d => {
			if (why == "sold")
				d.ItemBuyList.addItem("150001");
		});
		if (why == "notsale")
			Room.premiumPop2.itemIDs = new[] { "999999" };
		if (why == "ticked") {
			Harness.Run("tap endIntroAni");
			Harness.Run("wait 1");
			Harness.Run("tap checkBoxClick");
			Harness.Run("tap EndLayer");
			Harness.Run("tap EndScene");
			Harness.Run("tap startClick");
			Harness.Run("wait 2");
		}
		Harness.Run("tap endIntroAni");
		Harness.Run("wait 1");
		Assert.Equal("", Layers());
	}
}
