using System;
using System.Linq;
using System.Reflection;
using Xunit;
using static Harness;

// J16-J19: boy select, endings, date map, festival, from a saved state in my room.
public class ChoosingTests
{
	static DataTable Data { get { return Singleton<DataTable>.Instance; } }

	static string[] Layers()
	{
		return Harness.Host.Layers().Select(l => l.name.Replace("(Clone)", "")).ToArray();
	}

	static string Top()
	{
		return Harness.Host.Scenes().Last();
	}

	/// <summary>
	/// A saved game past the prologue and tutorial, with state set on top, entered from main into my room.
	/// </summary>
	static void Room(Action<DataTable> state)
	{
		Harness.Boot();
		Data.IsPrologue.data = true;
		Data.IsTutorial.data = true;
		state(Data);
		Run("tap TouchScreen", "tap companyLogoEnd", "wait 5", "tap EndLayer", "tap startClick", "wait 2");
		Assert.Equal("myroom", Top());
		Run("tap endIntroAni");
	}

	/// <summary>
	/// Taps through the story: the first choice, the minicut closed, until the story scene is left.
	/// </summary>
	static void PlayStory()
	{
		Assert.Equal("story", Top());
		for (int i = 0; i < 20 && Top() == "story"; i++) {
			string s = Harness.Show();
			if (s.Contains("ChoiceLabels[0]"))
				Run("click choice.ChoiceBtn[0]", "tap OnCloseAniEnd");
			else
				Run(s.Contains("minicutPop") ? "tap EndLayer" : "tap OnTouch");
		}
		Run("wait 2");
	}

	// J16: the title, a swipe moves one boy and renames, go -> his popup -> his episode story; the end
	// advances the episode and resets the flow.
	[Fact]
	public void BoySelectPlaysChosenBoysEpisode()
	{
		Room(d => { d.Episode.data = 2; d.FlowState.data = 1; });
		Run("tap startBtnClick", "wait 1");
		Assert.Equal("boyselect", Top());
		string s = Harness.Show();
		Assert.Contains("Episode 2", s);
		Assert.Contains("namelabel: Ryan", s);
		Run("tap scroll.OnPress true", "tap scroll.OnDrag -40,0", "tap scroll.ScrollEnd -1", "tap goBtnClick");
		Assert.Contains("namelabel: Leo", Harness.Show());
		Assert.Equal("boyselectpopup", Layers().Last());
		Run("tap enterBtnClick", "wait 1");
		Assert.Equal("episode2_2", DialogueManager.StoryXml);
		Assert.Equal(2, Data.FlowState.data);
		PlayStory();
		Assert.Equal("myroom", Top());
		Assert.Equal(3, Data.Episode.data);
		Assert.Equal(0, Data.FlowState.data);
		Assert.Equal(-1, Data.StorySelect.data);
	}

	// J16/J17: go opens the boy's popup only when he is free (Normal) or free and at his ending score
	// (Ending); otherwise the lock popup. Slot 1 is Leo, slot 4 Kai (locked from the start).
	[Theory]
	[InlineData(1, 4, false, 100, "boyselectlockpopup")]
	[InlineData(7, 0, false, 100, "boyselectpopup")]
	[InlineData(7, 1, false, 99, "boyselectlockpopup")]
	[InlineData(7, 4, false, 100, "boyselectlockpopup")]
	[InlineData(7, 4, true, 100, "boyselectpopup")]
	public void BoySelectGoOpensPopupOrLock(int episode, int slot, bool kaiFree, int score, string popup)
	{
		Room(d => {
			d.Episode.data = episode;
			d.FlowState.data = 1;
			d.BoyLikeScores.addPoint(slot, score);
			d.BoyLikeScores.addPoint(0, 100);
			d.IsCharacterLock[4] = !kaiFree;
		});
		Run("tap startBtnClick", "wait 1");
		if (slot > 0)
			Run("tap scroll.ScrollEnd " + (slot == 4 ? 1 : -1));
		Run("tap goBtnClick");
		Assert.Equal(popup, Layers().Last());
	}

	// J17: a reachable ending marks IsEnding, resets the run, unlocks the album cell, shows the
	// illustration and, only the first time, the puzzle piece.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void EndingResetsRunAndUnlocksAlbum(bool seen)
	{
		Room(d => {
			d.Episode.data = 7;
			d.FlowState.data = 1;
			d.IsDateDone.data = d.IsSpDateDone.data = d.IsFestivalDone.data = true;
			d.BoyLikeScores.addPoint(0, 100);
			d.IsEnding[0] = seen;
		});
		Run("tap startBtnClick", "wait 1", "tap goBtnClick", "tap enterBtnClick", "wait 1");
		Assert.Equal("ending1", DialogueManager.StoryXml);
		PlayStory();
		Assert.Equal("main", Top());
		Assert.True(Data.IsEnding[0]);
		Assert.True(Data.IsAlbumUnLock[0, 2]);
		Assert.Equal(new[] { 1, 0, 0, -1 }, new[] { Data.Episode.data, Data.BoyLikeScores[0], Data.FlowState.data, Data.StorySelect.data });
		Assert.False(Data.IsPrologue.data || Data.IsDateDone.data || Data.IsSpDateDone.data || Data.IsFestivalDone.data);
		Assert.Contains("IllustSharePopUp", Layers());
		Assert.Equal(!seen, Layers().Contains("xcollection_unlockpopup"));
	}

	// J17: with no boy at his ending score the normal ending is forced; it resets the run too.
	[Fact]
	public void NoReachableEndingForcesNormalEnding()
	{
		Room(d => { d.Episode.data = 7; d.FlowState.data = 1; d.BoyLikeScores.addPoint(0, 99); });
		Run("tap startBtnClick", "wait 1");
		Assert.Equal("OkPopUpManager", Layers().Last());
		Run("tap OKClick", "wait 1");
		Assert.Equal("nm_ending", DialogueManager.StoryXml);
		PlayStory();
		Assert.True(Data.IsNmEnding.data);
		Assert.Equal(1, Data.Episode.data);
		Assert.Equal(0, Data.BoyLikeScores[0]);
		Assert.Contains("p20_puzzle_4_o", Harness.Show());
	}

	// J18: the normal date at a place -> its story -> the place's like points and the result popup.
	[Fact]
	public void NormalDateGivesPointsAndResult()
	{
		Room(d => { d.Episode.data = 3; d.IsReview.data = true; });
		Run("tap startBtnClick", "wait 1");
		Assert.Contains("title: Normal Date", Harness.Show());
		Run("click placeBtn[2]");
		Assert.Equal("dateselectnmpopup", Layers().Last());
		Run("tap Ok", "wait 1");
		Assert.Equal("date3", DialogueManager.StoryXml);
		PlayStory();
		Assert.Equal("myroom", Top());
		Assert.Equal("dateresultpopup", Layers().Last());
		Assert.Equal(10, Data.BoyLikeScores[2]);
		Assert.True(Data.IsDateDone.data && Data.IsAlbumUnLock[2, 0]);
	}

	// J18: the special date's look is bought through the confirm popup, then the date plays: like points,
	// the result popup, the album cell and the illustration.
	[Fact]
	public void SpecialDateBuysLookThenUnlocksIllustration()
	{
		Room(d => d.Episode.data = 6);
		GoldManager.gainGold(2000);
		int gold = GoldManager.Gold;
		Run("tap startBtnClick", "wait 1", "click placeBtn[1]");
		Assert.Equal("dateselectsppopup", Layers().Last());
		Assert.Contains("label itemName: Cafe Date Look", Harness.Show());
		Assert.Contains("hidden", Run("tap enterBtnClick"));
		Run("tap buyBtnClick");
		Assert.Equal("itembuycheckpopup", Layers().Last());
		Run("tap buyBtnClick", "tap EndLayer");
		Assert.Equal(gold - 1500, GoldManager.Gold);
		Assert.True(Data.ItemBuyList.ContainsItem("120002"));
		Run("tap enterBtnClick", "wait 1");
		Assert.Equal("sp_date2", DialogueManager.StoryXml);
		PlayStory();
		Assert.Equal(new[] { "dateresultpopup", "IllustSharePopUp" }, Layers());
		Assert.Equal(30, Data.BoyLikeScores[1]);
		Assert.True(Data.IsSpDateDone.data && Data.IsAlbumUnLock[1, 1]);
	}

	// J18: a locked place shows the lock popup; on the special map place 4 takes the plain popup.
	[Theory]
	[InlineData(3, true, "dateselectlockpopup")]
	[InlineData(6, false, "dateselectnmpopup")]
	public void DatePlaceFourPopup(int episode, bool locked, string popup)
	{
		Room(d => { d.Episode.data = episode; d.IsReview.data = true; d.IsCharacterLock[4] = locked; });
		Run("tap startBtnClick", "wait 1", "click placeBtn[4]");
		Assert.Equal(popup, Layers().Last());
	}

	// J18/J19: giving up (after the confirm) marks the special date or the festival done, with no points.
	[Theory]
	[InlineData(6)]
	[InlineData(5)]
	public void GiveUpAfterConfirm(int episode)
	{
		Room(d => { d.Episode.data = episode; d.FlowState.data = 1; });
		Run(episode == 6 ? "wait 0" : "tap EndLayer", "tap startBtnClick", "wait 1", episode == 6 ? "tap giveupClick" : "tap giveUpBtnClick");
		Assert.Equal("OkCancelPopUp", Layers().Last());
		Run("tap Ok", "wait 2");
		Assert.True(episode == 6 ? Data.IsSpDateDone.data : Data.IsFestivalDone.data);
		Assert.Equal(0, Data.BoyLikeScores[0] + Data.FlowState.data);
		Assert.Equal("myroom", Top());
		// Only the premium pack may be offered on the room's return.
		Assert.All(Layers(), l => Assert.StartsWith("premiumPop", l));
		Assert.Contains("startBtnLabel: Start", Harness.Show());
	}

	// J19: the festival popup, the partner popup, buy his present look, enter -> festival story -> like
	// points and the result popup.
	[Fact]
	public void FestivalWithBoughtLook()
	{
		Room(d => { d.Episode.data = 5; d.FlowState.data = 1; });
		Assert.Equal("halloweenpopup", Layers().Last());
		GoldManager.gainGold(2000);
		Run("tap EndLayer", "tap startBtnClick");
		Assert.Equal("halloweenselectpopup", Layers().Last());
		Run("click items[0].buyBtn", "tap buyBtnClick", "tap EndLayer");
		Assert.True(Data.ItemBuyList.ContainsItem("130001"));
		Run("click items[0].UnEquipBtn", "wait 1");
		Assert.Equal("festival1", DialogueManager.StoryXml);
		Assert.Equal("130001", Data.ItemEquipData[1]);
		PlayStory();
		Assert.Equal("dateresultpopup", Layers().Last());
		Assert.Equal(15, Data.BoyLikeScores[0]);
		Assert.True(Data.IsFestivalDone.data);
	}
}
