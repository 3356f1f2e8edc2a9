/*
 * Checks startup in two ways: booting the scenes directly, and running the console Program.Main
 * with input typed in. Run swaps Console.Out for a string writer and feeds the given keys as
 * Console.In. It always puts the old output back, then returns what was written.
 */
using Environment = System.Environment;
using AppContext = System.AppContext;
using Console = System.Console;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void BootLoadsLanguageAndFadesIntoTheTitle()
	{
		// The strings are cleared first, so the lookup below proves that Boot loaded them.
		LocalizedText.strings.Clear();
		Scenes.Boot(prefs);
		Assert.Equal("Continue", LocalizedText.strings["title-continue"]);
		GameObject kept = GameControl.instance.gameObject;
		GameObject startScene = Object.FindObjectOfType<StartUp>().gameObject;
		SpriteRenderer fade = SceneLoader.instance.GetComponent<SpriteRenderer>();

		// The fade must reach full opacity while the startup scene is still active, and it must
		// clear after the menu loads.
		Assert.True(Engine.StepUntil(() => fade.color.a >= 1));
		Assert.Equal("startup", SceneManager.GetActiveScene().name);
		WaitForScene("menu");
		Assert.True(fade.color.a < 1);
		Assert.True(Engine.StepUntil(() => fade.color.a == 0));

		// The GameControl object must survive the scene change, while the startup scene's object
		// must be gone.
		Assert.True(kept != null && startScene == null);
		Assert.NotNull(Object.FindObjectOfType<TitleMenu>());
		Assert.Contains("New Game", Texts());
	}

	static string Run(string keys)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Console.SetIn(new StringReader(keys));
		try {
			Program.Main();
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}

	[Fact]
	public void TheStartShowsTheTitleWithoutInputAndPlaysTypedKeysToTheStageClear()
	{
		// Points Program at the test's prefs directory.
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", prefs);
		// Empty input must still render the menu screen.
		Assert.Contains("=== Screen: menu ===\n  Copyright", Run("").Replace("\r", ""));
		// The keys file is found by walking five directories up from the build output.
		string played = Run(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../example/play.keys")));
		Assert.Contains("Saved Level: 2", played);
		Assert.Contains("Stage Clear Text: STAGE CLEAR!", played);
	}
}
