/*
 * Drives the title, mode select and stage select with simulated keys, starting each test from a
 * boot with preset PlayerPrefs. Menu lines are read from the TextBlitter on each item. Go presses
 * one key and waits for the named scene. Items and Selected read the one TextMenu on screen, so
 * they throw when none or several are shown. The constructor resets the static time attack cursor,
 * which GameTest leaves as it is.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Title, new game and continue, mode select and stage select, driven by keys.</summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// X and V are the default confirm and cancel keys in the bindings list.
	/// </summary>
	const KeyCode Up = KeyCode.UpArrow, Down = KeyCode.DownArrow, Left = KeyCode.LeftArrow, Right = KeyCode.RightArrow, Ok = KeyCode.X, Cancel = KeyCode.V;

	public MenuTests()
	{
		// Static, so without this a cursor left by an earlier test would carry over.
		LoadFinishedLevels.timeAttackSelection = 0;
	}

	[Fact]
	public void TitleStartsOnContinueRepeatsWhenHeldStopsAtTheEndsAndContinues()
	{
		Boot(p => PlayerPrefs.SetInt("SaveLvl", 2));
		Assert.Equal("Continue", Selected());
		// Ten frames of Down move one item; sixty frames repeat down to Quit and stay there; sixty
		// of Up come back to Continue, so the cursor stops at the ends.
		Press(10, Down);
		Assert.Equal("New Game", Selected());
		Press(60, Down);
		Assert.Equal("Quit", Selected());
		Press(60, Up);
		Assert.Equal("Continue", Selected());
		Go("mode select", Ok);
	}

	[Fact]
	public void WithoutASaveContinueIsGoneTheMenuIsSmallAndNewGameStartsAtOnce()
	{
		Boot();
		TitleMenu title = Object.FindObjectOfType<TitleMenu>();
		// Without a save the menu moves to smallMenuPos and lists three items.
		Assert.Equal(title.smallMenuPos, title.transform.position);
		Assert.Equal(new[] { "New Game", "Options", "Quit" }, Items());
		Go("mode select", Ok);
		// Starting a new game writes SaveLvl 1.
		Assert.Equal(1, PlayerPrefs.GetInt("SaveLvl"));
	}

	[Fact]
	public void NewGameOverProgressAsksFirstNoKeepsItAndYesWipesIt()
	{
		Boot(p => {
			PlayerPrefs.SetInt("SaveLvl", 5);
			PlayerPrefs.SetInt("FrenzyLvl", 3);
			PlayerPrefs.SetInt("Complete", 1);
			foreach (string key in new[] { "Time1", "Diff1", "FrenzyTime1", "Time15", "Diff15", "FrenzyTime15" })
				PlayerPrefs.SetInt(key, 3);
		});
		// From Continue, one Down reaches New Game; confirming it over a save shows the prompt
		// with the cursor on No.
		Press(1, Down);
		Press(1, Ok);
		Assert.Contains(LocalizedText.strings["newgame-areyousure"], Texts());
		Assert.Equal("No", Selected());
		// Answering No returns to the title and keeps SaveLvl 5.
		Press(1, Ok);
		Assert.Equal("New Game", Selected());
		Assert.Equal(5, PlayerPrefs.GetInt("SaveLvl"));

		// A new start: the stand-in runs a menu enabled mid-Update in that same frame, so a second
		// New Game in this scene would answer its own prompt (Unity waits for the next frame).
		Boot();
		Press(1, Down);
		Press(1, Ok);
		// Up moves the prompt's cursor from No to Yes.
		Press(1, Up);
		Go("mode select", Ok);
		// Yes resets both level counters to 1 and deletes the completion flag and every best-time
		// and difficulty key.
		Assert.Equal(1, PlayerPrefs.GetInt("SaveLvl"));
		Assert.Equal(1, PlayerPrefs.GetInt("FrenzyLvl"));
		Assert.DoesNotContain(new[] { "Complete", "Time1", "Diff1", "FrenzyTime1", "Time15", "Diff15", "FrenzyTime15" }, PlayerPrefs.HasKey);
	}

	[Fact]
	public void ModeSelectDescribesEachModeCancelsToTheTitleAndNormalFromTheStartPlaysTheIntro()
	{
		Boot(p => PlayerPrefs.SetInt("SaveLvl", 1));
		Go("mode select", Ok);
		// Shown strips newlines because a description may be wrapped.
		Assert.Contains(LocalizedText.strings["modeselect-0"], Shown());
		Press(1, Right);
		Assert.Contains(LocalizedText.strings["modeselect-1"], Shown());
		Go("menu", Cancel);
		Go("mode select", Ok);
		Go("shigg intro", Ok);
		// Normal mode from the start goes to the intro at act 1 with neither time attack nor
		// frenzy on.
		Assert.Equal(1, ActStartPos.StartAtAct);
		Assert.False(GameControl.timeAttack || GameControl.frenzyMode);
	}

	[Fact]
	public void FrenzyIsLockedBelowLevel25AndOpensAt25()
	{
		Boot(p => PlayerPrefs.SetInt("SaveLvl", 24));
		Go("mode select", Ok);
		// Left from Normal reaches the frenzy entry, which at SaveLvl 24 shows the locked text;
		// confirming leaves the scene unchanged for 60 frames.
		Press(1, Left);
		Assert.Contains(LocalizedText.strings["modeselect-locked-2"], Shown());
		Press(1, Ok);
		Engine.Step(60);
		Assert.Equal("mode select", SceneManager.GetActiveScene().name);
		Assert.False(GameControl.frenzyMode);

		Boot(p => PlayerPrefs.SetInt("SaveLvl", 25));
		Go("mode select", Ok);
		Press(1, Left);
		Assert.Contains(LocalizedText.strings["modeselect-2"], Shown());
		Go("shigg intro", Ok);
		Assert.True(GameControl.frenzyMode);
	}

	[Fact]
	public void StageSelectShowsBestTimesAndMarksAndStartsThePickedAct()
	{
		Boot(p => {
			PlayerPrefs.SetInt("SaveLvl", 3);
			PlayerPrefs.SetFloat("Time1", 125.7f);
			PlayerPrefs.SetInt("Diff1", 4);
			PlayerPrefs.SetFloat("Time2", 61);
			PlayerPrefs.SetInt("Diff2", 3);
		});
		ToStageSelect(false);
		// SaveLvl 3 lists three stages, the third as "?????" with the cursor on it. Times are
		// shown as minutes and seconds: 125.7 becomes 2:05 and 61 becomes 1:01. Diff1 4 shows two
		// marks and Diff2 3 shows one.
		Assert.Equal(new[] { "1-1: Big Walker §§ 2:05", "1-2: Big Walker § 1:01", "1-3: ?????" }, Items());
		Assert.Equal("1-3: ?????", Selected());
		// Up selects 1-2, so the stage starts at round 2.
		Press(1, Up);
		Go("stage", Ok);
		Assert.Equal(2, TitleCard.instance.CurrentRound);
	}

	[Fact]
	public void AfterTheStoryEveryStageIsOpenWithTheCursorOnTheLast()
	{
		Boot(p => PlayerPrefs.SetInt("SaveLvl", 25));
		ToStageSelect(false);
		// At SaveLvl 25 all fifteen stages are listed, with the cursor on the last.
		Assert.Equal(15, Items().Length);
		Assert.Equal("3-5", Selected());
	}

	[Fact]
	public void TimeAttackListsTheBeatenStagesWithTheirTimesAndStartsFromAct1()
	{
		Boot(p => {
			PlayerPrefs.SetInt("SaveLvl", 3);
			PlayerPrefs.SetFloat("Time1", 125.7f);
			PlayerPrefs.SetFloat("Time2", 61);
		});
		ToStageSelect(true);
		// Only the two stages with times are listed, with no marks, and the stage still starts at
		// round 1 after Down.
		Assert.Equal(new[] { "1-1: Big Walker  2:05", "1-2: Big Walker  1:01" }, Items());
		Press(1, Down);
		Go("stage", Ok);
		Assert.Equal(1, TitleCard.instance.CurrentRound);
	}

	/// <summary>From the title with a save: Continue, then normal or time attack.</summary>
	static void ToStageSelect(bool timeAttack)
	{
		Go("mode select", Ok);
		// From Normal, Right picks time attack.
		if (timeAttack)
			Press(1, Right);
		Go("stage select", Ok);
	}

	static void Go(string scene, KeyCode key)
	{
		Press(1, key);
		WaitForScene(scene);
	}

	static string[] Shown()
	{
		return Texts().Select(t => t.Replace("\n", "")).ToArray();
	}

	static TextMenu Menu()
	{
		// Single throws unless exactly one menu exists.
		return Object.FindObjectsOfType<TextMenu>().Single();
	}

	static string[] Items()
	{
		// Trim drops padding, so items compare by their visible text.
		return Menu().items.Select(i => i.transform.GetComponent<TextBlitter>().shownText.Trim()).ToArray();
	}

	static string Selected()
	{
		return Items()[Menu().currentSelection];
	}
}
