/*
 * These tests check the talker's dialogue, the skip prompt, the ship boss's lines, the intro, the
 * ending and the menu text. Input is driven with Press and HoldUntil, and frames are stepped until
 * DialogueController.currentText equals a localized line. Most tests load the stage and walk right
 * until the talker's first line appears. Others load another scene through SceneLoader and wait
 * for each following scene in turn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Dialogue, the story scenes and the ending.</summary>
public class DialogueTests : StageTest
{
	/// <summary>
	/// Compares against the string table rather than literal text, so the assertions follow
	/// whatever the table holds for each key.
	/// </summary>
	static string Line(string key) { return LocalizedText.strings[key]; }

	TextBlitter Bubble() { return DialogueController.instance.dialogueText; }

	/// <summary>
	/// Holds right for up to 120 frames until the talker starts its first line, then steps one more
	/// frame.
	/// </summary>
	void WalkUpToTheTalker()
	{
		LoadStage();
		Assert.True(HoldUntil(() => DialogueController.currentText == Line("talker-1"), 120, KeyCode.RightArrow));
		Engine.Step();
	}

	[Fact]
	public void TheTalkerTypesItsLinesWrappedWithItsVoiceAndBFinishesThenSkips()
	{
		WalkUpToTheTalker();
		Engine.Step(10);
		Assert.False(Bubble().isFinished);
		// After 10 frames the bubble must show part of the line, but not all of it.
		Assert.True(Bubble().shownText.Length > 0 && Bubble().shownText.Length < Line("talker-1").Length);
		Assert.True(player.GetComponentInChildren<Voice>().isTalking);
		Assert.Equal("voice", DialogueController.instance.GetComponent<AudioSource>().clip.name);
		// The first V press only completes the typing. The finished text is wrapped over 2 lines,
		// so newlines are stripped before it is compared with the line.
		Press(1, KeyCode.V);
		Assert.True(Bubble().isFinished);
		Assert.Equal(2, Bubble().numberOfLines);
		Assert.Equal(Line("talker-1"), Bubble().shownText.Replace("\n", ""));
		Engine.Step(10);
		// A second V press on a finished line moves to the next line within 5 frames. The dialogue
		// then ends within 600 frames, and the voice must stop with it.
		Press(1, KeyCode.V);
		Assert.True(Engine.StepUntil(() => DialogueController.currentText == Line("talker-2"), 5));
		Assert.True(Engine.StepUntil(() => DialogueController.currentText == "", 600));
		Assert.False(player.GetComponentInChildren<Voice>().isTalking);
	}

	[Fact]
	public void ThreeOtherPressesShowTheSkipPromptWalkingAwayCancels()
	{
		WalkUpToTheTalker();
		GameObject prompt = SkipScenePrompt.instance.prompt;
		// Two Z presses leave the prompt hidden. The third press shows it.
		Press(1, KeyCode.Z);
		Press(1, KeyCode.Z);
		Assert.False(prompt.activeSelf);
		Press(1, KeyCode.Z);
		Assert.True(prompt.activeSelf);
		Assert.True(HoldUntil(() => DialogueController.currentText == "", 240, KeyCode.RightArrow));
		// Walking away must end the dialogue with the player past x = 12, out of the cutscene.
		Assert.True(player.transform.position.x > 2 + 10);
		Assert.False(DialogueController.instance.inCutscene);
	}

	[Fact]
	public void ATalkerNotAskedToStopAtADistanceKeepsTalking()
	{
		LoadStage();
		DialogueTrigger talker = Find<DialogueTrigger>();
		// With stopAtDistance off, the line must still be current 30 frames later, after the
		// player has walked past.
		talker.stopAtDistance = false;
		talker.stopDistance = 0;
		Assert.True(HoldUntil(() => DialogueController.currentText == Line("talker-1"), 120, KeyCode.RightArrow));
		Engine.Step(30);
		Assert.Equal(Line("talker-1"), DialogueController.currentText);
	}

	[Fact]
	public void ARepeatableTalkerLeftBehindWaitsForThePlayerToComeBack()
	{
		LoadStage();
		Find<DialogueTrigger>().repeatable = true;
		Assert.True(HoldUntil(() => DialogueController.currentText == Line("talker-1"), 120, KeyCode.RightArrow));
		Assert.True(HoldUntil(() => DialogueController.currentText == "", 240, KeyCode.RightArrow));
		// Once the player has walked off, 90 frames pass with no new line. Walking back left then
		// restarts the first line within 300 frames.
		Assert.False(Engine.StepUntil(() => DialogueController.currentText != "", 90));
		Assert.True(HoldUntil(() => DialogueController.currentText == Line("talker-1"), 300, KeyCode.LeftArrow));
	}

	[Fact]
	public void TimeAttackSkipsDialogue()
	{
		Boot();
		GameControl.timeAttack = true;
		LoadStage();
		// The condition is never true, so right is held for the full 60 frames. currentText may be
		// null here, hence the ?? "".
		HoldUntil(() => false, 60, KeyCode.RightArrow);
		Assert.Equal("", DialogueController.currentText ?? "");
		Assert.Empty(Bubble().shownText);
	}

	[Fact]
	public void TheShipBossSaysItsLinesInOrderBeforeItFights()
	{
		LoadStage("shmup", 3);
		GameObject gun = GameObject.Find("Tuff Boss").GetComponent<TuffCookie>().spawners;
		Assert.True(Engine.StepUntil(() => DialogueController.currentText == Line("boss-hello"), 900));
		Assert.Equal(Player.State.Cutscene, player.state);
		Assert.True(Engine.StepUntil(() => DialogueController.currentText == Line("player-ready"), 300));
		// The boss's spawners stay inactive through the lines and turn on within 300 frames after
		// player-ready, when control returns to the player.
		Assert.False(gun.activeSelf);
		Assert.True(Engine.StepUntil(() => gun.activeSelf, 300));
		Assert.Equal(Player.State.Normal, player.state);
	}

	[Fact]
	public void TheIntroPlaysTheChosenSequenceThenLoadsTheStageAtActOne()
	{
		Boot();
		// These static fields are set before the load, so the intro picks sequence 1 and the stage
		// then opens at round 1.
		ShiggDialogue.sceneToPlay = 1;
		ActStartPos.StartAtAct = 1;
		SceneLoader.LoadScene("shigg intro");
		WaitForScene("shigg intro");
		foreach (string key in new[] { "shigg-intro-1", "shigg-intro-2", "shigg-intro-3" })
			Assert.True(Engine.StepUntil(() => DialogueController.currentText == Line(key), 300), key);
		WaitForScene("stage");
		Assert.Equal(1, TitleCard.instance.CurrentRound);
	}

	[Fact]
	public void TheEndingLeadsToCreditsThatUnlockFrenzyOnceThenTheTitle()
	{
		Boot();
		SceneLoader.LoadScene("ending");
		WaitForScene("ending");
		Assert.True(Engine.StepUntil(() => DialogueController.currentText == Line("ending-1"), 60));
		WaitForScene("credits");
		Credits credits = Find<Credits>();
		// The credits show frenzyUnlock within 900 frames and save Complete as 1, then lead to the
		// menu.
		Assert.True(Engine.StepUntil(() => credits.frenzyUnlock.activeSelf, 900));
		Assert.Equal(1, PlayerPrefs.GetInt("Complete"));
		WaitForScene("menu");
	}

	[Fact]
	public void MenuTextShowsColourTagsAsGlyphColours()
	{
		Boot();
		TextMenu menu = Find<TitleMenu>().menuScript;
		SpriteRenderer[] selected = menu.items[menu.currentSelection].transform.GetComponentsInChildren<SpriteRenderer>();
		SpriteRenderer[] other = menu.items[menu.currentSelection + 1].transform.GetComponentsInChildren<SpriteRenderer>();
		Assert.All(selected, g => Assert.Equal(menu.selectionColor, g.color));
		Assert.All(other, g => Assert.Equal(Color.white, g.color));
		// The selected item has one glyph for each non-space character, so "New Game" gives 7.
		Assert.Equal("New Game".Replace(" ", "").Length, selected.Length);
	}
}
