// Story and start jobs (issue 5): the start button, the story cover, the story player and the tutorial.
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryTests
{
	static Host ToMain()
	{
		var host = Harness.Boot();
		Harness.ToMain();
		Assert.Equal(new[] { "main" }, host.Scenes());
		return host;
	}

	static T Scene<T>() where T : Component
	{
		return Harness.Host.Scene().GetComponent<T>();
	}

	/// <summary>
	/// Taps the story on to its end (at most n taps).
	/// </summary>
	static void TapToEnd(int n = 10)
	{
		for (int i = 0; i < n && Harness.Host.Scenes().Last() == "story"; i++)
			Harness.Run("tap OnTouch");
		Assert.NotEqual("story", Harness.Host.Scenes().Last());
	}

	/// <summary>
	/// A story from main as its callers start one: the statics set, then the story scene pushed.
	/// </summary>
	static DialogueManager Play(DialogueManager.FolderCategory category, string xml, EventDelegate.Callback onEnd)
	{
		DialogueManager.category = category;
		DialogueManager.StoryXml = xml;
		if (onEnd != null)
			DialogueManager.OnEndDialogue += onEnd;
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "story");
		Harness.Run("wait 0");
		return Scene<DialogueManager>();
	}

	// J4: a new save starts with the prologue (cover, story); its end sets IsPrologue and goes on to the
	// tutorial, or to my room when the tutorial is done; a later start goes to my room.
	[Theory]
	[InlineData(false, "tutorial")]
	[InlineData(true, "myroom")]
	public void StartPlaysPrologueThenTutorialOrMyRoom(bool tutorialDone, string next)
	{
		var host = ToMain();
		Singleton<DataTable>.Instance.IsTutorial.data = tutorialDone;
		Harness.Run("tap startClick");
		Assert.Equal(new[] { "main", "storycover" }, host.Scenes());
		foreach (var c in new[] { "tap OnSubmitName Ann", "tap OnBoxTouch", "tap OnEndLetterAni", "tap OnTouchLetter" })
			Harness.Run(c);
		Assert.Equal(new[] { "main", "story" }, host.Scenes());
		Assert.False(Singleton<DataTable>.Instance.IsPrologue.data);
		TapToEnd();
		Assert.Equal(new[] { "main", next }, host.Scenes());
		Assert.True(Singleton<DataTable>.Instance.IsPrologue.data);

		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POPFORNAME, "main");
		Harness.Run("tap startClick");
		Assert.Equal(new[] { "main", "myroom" }, host.Scenes());
	}

	// J9: the prologue cover asks for the name (an empty one is ignored) before the letter shakes; the box
	// touch plays the letter, whose end lets it be touched, and the touch goes to the story. A normal cover
	// shows its episode's letter with the name and shakes at once.
	[Fact]
	public void StoryCoverAsksNameThenLetterLeadsToStory()
	{
		var host = ToMain();
		Harness.Run("tap startClick");
		var cover = Scene<storycoverManager>();
		Assert.True(cover.requestName.activeSelf);
		Harness.Run("tap OnSubmitName");
		Assert.Equal("", Singleton<DataTable>.Instance.UserName.data);
		Assert.False(cover.touchBox.enabled);
		Harness.Run("tap OnSubmitName Ann");
		Assert.Equal("Ann", Singleton<DataTable>.Instance.UserName.data);
		Assert.True(cover.touchBox.enabled);
		Assert.Equal("letter_Shake", cover.letterAnim.state);
		Harness.Run("tap OnBoxTouch");
		Assert.Equal("letter", cover.letterAnim.state);
		Assert.False(cover.touchLetter.enabled);
		Harness.Run("tap OnEndLetterAni");
		Assert.True(cover.touchLetter.enabled);
		Harness.Run("tap OnTouchLetter");
		Assert.Equal(new[] { "main", "story" }, host.Scenes());
		TapToEnd();

		storycoverManager.coverType = storycoverManager.CoverType.normal;
		DialogueManager.StoryXml = "episode1";
		BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "storycover");
		cover = Scene<storycoverManager>();
		Assert.Equal("Dear Ann, episode 1 is waiting for you.", cover.letterTextLabel.text);
		Assert.False(cover.requestName.activeSelf);
		Assert.True(cover.touchBox.enabled);
		Assert.Equal("letter_Shake", cover.letterAnim.state);
	}

	// J10: each tap shows the next row: speaker (### is the name) and line, background, characters from the
	// pool appearing, moving and leaving in the three slots with focus and faces; after the last row the
	// end handler runs once, on the scene the story went back to.
	[Fact]
	public void StoryPlaysRowsWithCharactersThenEnds()
	{
		var host = ToMain();
		Singleton<DataTable>.Instance.UserName.data = "Ann";
		int ends = 0;
		string endScene = null;
		var story = Play(DialogueManager.FolderCategory.prologue, "prologue", () => {
			ends++;
			endScene = Singleton<MasterPopUpManager>.Instance.nowScene.name;
		});
		var o = story.storyObj;
		var ch = o.character;
		Assert.Equal("Spring. A new town, a new school, a new start.", o.mentlabel.text);
		Assert.Equal("street", o.bg.sprite2D.name);
		Harness.Run("tap OnTouch");
		Assert.Equal("Ann", o.namelabel.text);
		Assert.Equal(new[] { -1, 0, -1 }, ch.curInfo);
		Harness.Run("tap OnTouch");
		Assert.Equal("Ryan", o.namelabel.text);
		Assert.Equal("CenterToLeft", ch.anims[0].state);
		Assert.Equal("Appear", ch.anims[2].state);
		Assert.Same(o.characterPool.characterPool[(int)Chidx.B1], ch.characters[2]);
		Assert.Equal("face_1", ch.characters[2].faceSprite.spriteName);
		Assert.False(ch.positions[0].GetChild(0).GetComponent<ColorObj>().focus);
		Assert.True(ch.positions[2].GetChild(0).GetComponent<ColorObj>().focus);
		Harness.Run("tap OnTouch");
		Assert.Same(o.characterPool.characterPool[(int)Chidx.B2], ch.characters[1]);
		Harness.Run("tap OnTouch");
		Assert.Equal("Disappear", ch.anims[1].state);
		Assert.Equal("Disappear", ch.anims[2].state);
		Assert.Equal(0, ends);
		Harness.Run("tap OnTouch");
		Assert.Equal(new[] { "main" }, host.Scenes());
		Assert.Equal(1, ends);
		Assert.Equal("main", endScene);
	}

	// J10: characters that trade slots in one row both stay, each in the other's slot, and one that moves
	// aside for a newcomer stays too; every slot's wrapper holds the character the slot records.
	[Theory]
	[InlineData(Chidx.B2, Chidx.G1)]
	[InlineData(Chidx.B3, Chidx.G1)]
	public void CharactersTradeSlotsAndMoveAside(Chidx left, Chidx center)
	{
		ToMain();
		var o = Play(DialogueManager.FolderCategory.prologue, "prologue", null).storyObj;
		Harness.Run("tap OnTouch", "tap OnTouch", "tap OnTouch");
		Assert.Equal(new[] { 0, 2, 1 }, o.character.curInfo);
		Harness.Run("tap storyObj.character.setCharacter " + left + " " + center + " B1 1", "wait 1");
		var ch = o.character;
		var pool = o.characterPool.characterPool;
		Assert.Equal(new[] { pool[(int)left], pool[(int)center], pool[(int)Chidx.B1] }, ch.characters);
		for (int i = 0; i < 3; i++) {
			Assert.Equal(1, ch.positions[i].childCount);
			Assert.Same(ch.characters[i], ch.positions[i].GetChild(0).GetComponent<ColorObj>().ch);
			Assert.Same(ch.positions[i].GetChild(0).GetComponent<ColorObj>().obj, ch.characters[i].transform.parent);
		}
		Assert.Equal("LeftToCenter", ch.anims[1].state);
	}

	// J10 choices (episode1_1: answer 0 pleases boy 0 by 10): the answer button is offered only with his
	// answer item and marks the answer; taps wait for the choice to close; only the right pick pays, and
	// not in a replay (a story without end handlers).
	[Theory]
	[InlineData(false, 0, true, 10)]
	[InlineData(false, 1, true, 0)]
	[InlineData(true, 0, true, 10)]
	[InlineData(false, 0, false, 0)]
	public void ChoicePaysOnlyTheRightAnswer(bool owned, int pick, bool handler, int points)
	{
		ToMain();
		if (owned)
			Singleton<DataTable>.Instance.ItemBuyList.addItem(Singleton<ShopManager>.Instance.answerData[0].field.ID);
		var story = Play(DialogueManager.FolderCategory.normal, "episode1_1", handler ? delegate { } : (EventDelegate.Callback)null);
		var choice = story.choice;
		Harness.Run("tap OnTouch");
		Assert.True(choice.gameObject.activeSelf);
		Assert.False(choice.ChoiceBtn[2].gameObject.activeSelf);
		Assert.Equal(owned, choice.AnswerBtn.gameObject.activeSelf);
		if (owned) {
			Harness.Run("click choice.AnswerBtn");
			Assert.Equal("choice_btn_answer", choice.ChoiceBtn[0].GetComponent<UISprite>().spriteName);
			Assert.False(choice.AnswerBtn.gameObject.activeSelf);
		}
		string ment = story.storyObj.mentlabel.text;
		Harness.Run("click choice.ChoiceBtn[" + pick + "]");
		Harness.Run("tap OnTouch");
		Assert.Equal(ment, story.storyObj.mentlabel.text);
		Harness.Run("tap OnCloseAniEnd");
		Assert.False(choice.gameObject.activeSelf);
		Assert.Equal(points, Singleton<DataTable>.Instance.BoyLikeScores[0]);
		Assert.Equal(points > 0, story.storyObj.heartup.activeSelf);
		TapToEnd();
	}

	// J10 skip: the skip button shows and ends the story only in developer mode with its toggle on.
	[Theory]
	[InlineData(false, true)]
	[InlineData(true, false)]
	[InlineData(true, true)]
	public void SkipWorksOnlyInDeveloperMode(bool debugPanel, bool toggle)
	{
		Harness.Boot(h => h.DebugPanel = debugPanel);
		Harness.ToMain();
		if (toggle)
			Harness.Run("tap enableSkipBtnClick");
		try {
			int ends = 0;
			var story = Play(DialogueManager.FolderCategory.normal, "episode1", () => ends++);
			bool skips = debugPanel && toggle;
			Assert.Equal(skips, story.storyObj.skipBtn.activeSelf);
			Harness.Run("tap skipBtnClick");
			Assert.Equal(skips ? 1 : 0, ends);
			Assert.Equal(skips ? "main" : "story", Harness.Host.Scenes().Last());
			if (!skips)
				TapToEnd();
		} finally {
			if (toggle)
				Harness.Run("tap enableSkipBtnClick");
		}
	}

	// J11: the first visit types the announce lines (a tap skips the typing, the next goes on); the like
	// check runs the steps over the tutorial buttons with the mark on the current one (leaving is ignored
	// meanwhile), then the closing lines preview the first look; trying a look on and off shows its
	// charisma; leaving asks first; start goes to my room.
	[Fact]
	public void TutorialAnnouncesStepsPreviewsThenMyRoom()
	{
		var host = ToMain();
		Singleton<DataTable>.Instance.IsPrologue.data = true;
		Harness.Run("tap startClick");
		Assert.Equal(new[] { "main", "tutorial" }, host.Scenes());
		Assert.True(Singleton<DataTable>.Instance.IsTutorial.data);
		var pop = host.Layers().OfType<announcepopup>().Single();
		var typed = pop.typingLabel.GetComponent<UILabel>();
		Harness.Run("tap screenTouch");
		Assert.Equal("Welcome to your room!", typed.text);
		Harness.Run("tap screenTouch");
		Assert.Equal("Here you can dress up and check the boys.", pop.typingLabel.originString);
		for (int i = 0; i < 4; i++)
			Harness.Run("tap screenTouch");
		Assert.Empty(host.Layers().OfType<announcepopup>());

		var tut = Scene<tutorialManager>();
		Harness.Run("tap likeCheckClick");
		Assert.Same(tut.tutorialBtns[0].transform, tut.markObj.parent);
		Harness.Run("click tutorialBtns[1]");
		Assert.Same(tut.tutorialBtns[0].transform, tut.markObj.parent);
		Harness.Run("tap EndScene");
		Assert.Empty(host.Layers());
		for (int i = 0; i < 4; i++)
			Harness.Run("click tutorialBtns[" + i + "]");
		Harness.Run("wait 1.1");
		Assert.False(tut.markObj.gameObject.activeSelf);
		pop = host.Layers().OfType<announcepopup>().Single();
		Assert.Equal("Well done!", pop.typingLabel.originString);
		for (int i = 0; i < 4; i++)
			Harness.Run("tap screenTouch");
		var list = tut.lookList;
		int total = Singleton<ShopManager>.Instance.getTotalCharisma();
		Assert.Equal(list.items[0].ItemInfo.ID, list.nowEquipItemID);

		var item = (tutorialLookItem)list.items[1];
		Harness.Run("tap lookList.items[1].TutorialEquipBtnClicked");
		Assert.Equal(item.ItemInfo.field.ID, list.nowEquipItemID);
		Assert.Equal((total + item.ItemInfo.field.charisma).ToString(), list.charismaObj.label.text);
		Assert.Equal("110001", Singleton<DataTable>.Instance.ItemEquipData[0]);
		Harness.Run("tap lookList.items[1].TutorialUnEquipBtnClicked");
		Assert.Equal("110001", list.nowEquipItemID);
		Assert.Equal(total.ToString(), list.charismaObj.label.text);

		Harness.Run("tap EndScene");
		Assert.Single(host.Layers().OfType<OkCancelPopUp>());
		Assert.Equal(new[] { "main", "tutorial" }, host.Scenes());
		Harness.Run("tap StartBtnClick");
		Assert.Equal(new[] { "main", "myroom" }, host.Scenes());
	}
}
