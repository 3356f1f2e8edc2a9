/*
 * Builds the two story scenes and the credits scene from Build helpers. Story sets up the camera,
 * music, two speakers, a dialogue box and a ShiggDialogue, turning each string array into one
 * sequence of lines. The credits scene adds a scrolling picture with a Credits component and a
 * ship with a CreditsShip component.
 */
using UnityEngine;
using static Build;

/// <summary>
/// The story scenes ("shigg intro" and "ending"), played by ShiggDialogue, and the credits.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// lines[i] becomes sequence i, and nextScenes[i] is the scene it names next, so nextScenes
	/// needs at least as many entries as lines.
	/// </summary>
	static void Story(string music, string speakerName, string[][] lines, string[] nextScenes)
	{
		Camera();
		Music(Clip(music, 60));
		Transform shigg = Object(speakerName, null, 6, -4).transform;
		Picture(shigg.gameObject, speakerName, 32, 32);
		Transform hero = Object("Hero", null, -6, -4).transform;
		Picture(hero.gameObject, "hero", 16, 32);
		DialogueBox(null);
		ShiggDialogue story = Object("Story").AddComponent<ShiggDialogue>();
		story.sequences = new ShiggDialogue.Sequence[lines.Length];
		for (int i = 0; i < lines.Length; i++) {
			story.sequences[i] = new ShiggDialogue.Sequence { nextScene = nextScenes[i], lines = new DialogueController.Dialogue[lines[i].Length] };
			// Speakers alternate by index: a three-line sequence goes shigg, hero, shigg.
			for (int j = 0; j < lines[i].Length; j++)
				story.sequences[i].lines[j] = Line(lines[i][j], j % 2 == 0 ? shigg : hero);
		}
	}

	static void ShiggIntro()
	{
		// There is only one sequence, so it plays only when ShiggDialogue.sceneToPlay is 1.
		Story("story music", "Shigg", new[] { new[] { "shigg-intro-1", "shigg-intro-2", "shigg-intro-3" } }, new[] { "stage" });
	}

	static void Ending()
	{
		Story("ending music", "Shigg", new[] { new[] { "ending-1", "ending-2" } }, new[] { "credits" });
	}

	/// <summary>The credits scroll for the song's length, then the title; the first time they unlock frenzy mode.</summary>
	static void CreditsScene()
	{
		Camera();
		Music(Clip("credits music", 10));
		GameObject roll = Object("Credits Roll", null, 0, -9);
		Picture(roll, "credits", 256, 640);
		Credits credits = roll.AddComponent<Credits>();
		credits.songLength = 10;
		credits.loadSceneAtTime = 14;
		credits.frenzyUnlock = Text("Frenzy Unlocked", null, -8, 0, "credits-frenzyunlocked").gameObject;
		credits.frenzyUnlock.SetActive(false);
		GameObject ship = Object("Ship", null, -4, 4);
		Picture(ship, "ship", 32, 16);
		CreditsShip fly = ship.AddComponent<CreditsShip>();
		fly.flyOffTime = 8;
		fly.leaveAccel = 20;
		// The jet is a child of the ship, so it moves with the ship; it starts inactive.
		fly.jetFx = Object("Jet", ship.transform, -1, 0);
		fly.jetFx.SetActive(false);
	}
}
