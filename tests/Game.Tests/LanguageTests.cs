/*
 * Checks the localised text table, LocalizedText.strings. Boot must load every key the code and
 * the example's scenes ask for. A walk through every scene must show no error marker. Each system
 * language must load its own file with the English key set. A missing key must show "ERR:"
 * followed by the key. Watched gathers logged errors and exceptions into errors while a run lasts,
 * and shown gathers every non-empty text seen. Watch, Visit, EveryOption and direct UnionWith
 * calls feed shown. Tests that change the static table clear it when they are done.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The language files hold every text the code and the example's scenes ask for.</summary>
public class LanguageTests : GameTest
{
	/// <summary>
	/// Messages of logs of type Error or Exception raised while Watched runs; warnings and plain
	/// logs are not kept.
	/// </summary>
	readonly List<string> errors = new List<string>();
	/// <summary>
	/// A set, so text that stays on screen across many frames is only kept once.
	/// </summary>
	readonly HashSet<string> shown = new HashSet<string>();

	/// <summary>Runs the game with the log watched for exceptions (a missing key throws outside menus).</summary>
	void Watched(Action run)
	{
		Application.LogCallback log = (message, trace, type) => { if (type == LogType.Exception || type == LogType.Error) errors.Add(message); };
		Application.logMessageReceived += log;
		// The handler is removed in finally, so later runs do not add to this list even if the run
		// throws.
		try { run(); } finally { Application.logMessageReceived -= log; }
	}

	/// <summary>Runs frames until the condition holds, keeping every text shown on the way.</summary>
	void Watch(Func<bool> until, int maxFrames = 1500)
	{
		// Texts are gathered before the condition is checked, so the frame that meets it is
		// counted too.
		Assert.True(Engine.StepUntil(() => { shown.UnionWith(Texts()); return until(); }, maxFrames));
	}

	/// <summary>Every menu on screen with each of its items' options in turn, as TextMenu builds them.</summary>
	void EveryOption()
	{
		foreach (TextMenu menu in UnityEngine.Object.FindObjectsOfType<TextMenu>())
			for (int i = 0; i < menu.items.Length; i++)
				for (int o = 0; o < menu.items[i].options.Length; o++) {
					// Each option index is set and the menu rebuilt so its text appears;
					// afterwards every item is left on its last option.
					menu.items[i].currentOption = o;
					menu.BuildMenu();
					shown.UnionWith(Texts());
				}
	}

	void Visit(string scene)
	{
		SceneLoader.LoadScene(scene);
		WaitForScene(scene);
		shown.UnionWith(Texts());
	}

	[Fact]
	public void BootLoadsTheFileWithEveryKeyTheCodeNames()
	{
		// The table is cleared first, so only keys loaded during Boot count.
		LocalizedText.strings.Clear();
		Watched(() => Boot());
		Assert.Empty(errors);
		// Action names become keys by dropping slashes and lowering case: "Jump/Confirm" becomes
		// "controls-jumpconfirm".
		IEnumerable<string> keys = ReadControls.instance.characterActions.Actions
			.Select(a => "controls-" + a.Name.Replace("/", "").ToLower())
			.Concat(new[] { "controls-restoredefaults", "controls-cancelchanges", "controls-saveandreturntotitle",
				"modeselect-0", "modeselect-1", "modeselect-2", "modeselect-locked-2", "options-controlpresettext",
				// StaticText and dialogue keys of the example's scenes
				"loading", "title-copyright", "newgame-areyousure", "stage-clear", "stage-newrecord", "dialogue-skip",
				"boss-hello", "player-ready", "player-cleared", "talker-1", "talker-2", "shigg-intro-1", "shigg-intro-2", "shigg-intro-3", "ending-1", "ending-2",
				"credits-frenzyunlocked" });
		// A key fails when it is absent or its text is only whitespace.
		Assert.DoesNotContain(keys, k => !LocalizedText.strings.TryGetValue(k, out string text) || text.Trim() == "");
	}

	[Fact]
	public void NoSceneShowsAMissingText()
	{
		Watched(() => {
			// SaveLvl 2 adds Continue to the title, so two presses of Down land on Options.
			Boot(p => PlayerPrefs.SetInt("SaveLvl", 2));
			shown.UnionWith(Texts());
			Press(1, KeyCode.DownArrow);
			Press(1, KeyCode.DownArrow);
			Press(1, KeyCode.X);
			EveryOption();
			Visit("menu");
			// Back at the title, one Down and X reach the New Game prompt.
			Press(1, KeyCode.DownArrow);
			Press(1, KeyCode.X);
			shown.UnionWith(Texts());

			Visit("controls");
			Visit("mode select");
			// Each Right moves mode select on to the next mode and its description.
			for (int i = 0; i < 2; i++) {
				Press(1, KeyCode.RightArrow);
				shown.UnionWith(Texts());
			}
			Visit("stage select");

			Visit("shigg intro");
			Watch(() => SceneManager.GetActiveScene().name == "stage");
			WaitForScene("stage");
			// After 75 frames in the stage, Return pauses so the pause menu's texts are gathered.
			Engine.Step(75);
			Press(1, KeyCode.Return);
			shown.UnionWith(Texts());
			Press(1, KeyCode.X);
			Visit("shmup");

			Visit("ending");
			Watch(() => SceneManager.GetActiveScene().name == "credits");
			Watch(() => SceneManager.GetActiveScene().name == "menu");
		});
		Assert.Empty(errors);
		// The "ERR:" marker is what a menu shows for a missing key.
		Assert.DoesNotContain(shown, t => t.Contains("ERR:"));
		// Newlines are removed before matching because shown text may be wrapped.
		foreach (string key in new[] { "newgame-areyousure", "modeselect-1", "modeselect-locked-2", "stageselect-1-1", "shigg-intro-3", "pause-restart", "ending-2", "credits-frenzyunlocked" })
			Assert.Contains(shown, t => t.Replace("\n", "").Contains(LocalizedText.strings[key]));
	}

	[Fact]
	public void EachSystemLanguageLoadsItsOwnFileWithTheIdsOfTheEnglishOne()
	{
		// The UI culture is saved and put back in finally, so other tests keep the machine's
		// language.
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try {
			CultureInfo.CurrentUICulture = new CultureInfo("en-US");
			LocalizedText.LoadLanguageFile();
			Dictionary<string, string> english = new Dictionary<string, string>(LocalizedText.strings);
			foreach (string name in new[] { "ja-JP", "de-DE", "es-ES", "ko-KR", "zh-TW" }) {
				CultureInfo.CurrentUICulture = new CultureInfo(name);
				LocalizedText.LoadLanguageFile();
				// Both key sets are sorted before comparing, so only the keys matter and not their
				// order.
				Assert.Equal(english.Keys.OrderBy(k => k), LocalizedText.strings.Keys.OrderBy(k => k));
				// A different title-newgame text shows that the language's own file was loaded and
				// not the English one again.
				Assert.NotEqual(english["title-newgame"], LocalizedText.strings["title-newgame"]);
			}
		} finally {
			CultureInfo.CurrentUICulture = culture;
			LocalizedText.strings.Clear();
		}
	}

	[Fact]
	public void AMenuItemWithoutItsKeyShowsTheErrorMarker()
	{
		Boot();
		LocalizedText.strings.Remove("title-quit");
		UnityEngine.Object.FindObjectOfType<TextMenu>().BuildMenu();
		string[] texts = Texts();
		// The table is cleared before asserting, so the removed key does not stay missing if the
		// assertion fails.
		LocalizedText.strings.Clear();
		Assert.Contains(texts, t => t.Contains("ERR:title-quit"));
	}
}
