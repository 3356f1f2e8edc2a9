using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: boots the game from its first scene, then runs frames on keys typed on standard input,
/// one line a step: key names held (KeyCode names joined by '+', or '-' for none) and a number of
/// frames, e.g. "RightArrow+X 30". When input ends it prints what the screen shows.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Boot();
		Engine.StepUntil(Scenes.Settled);
		Engine.Step(2);
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null) {
			string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0 || parts[0].StartsWith("#"))
				continue;
			int frames = 1;
			if (parts.Length > 1 && !int.TryParse(parts[1], out frames)) {
				Console.WriteLine("> expected: keys frames");
				continue;
			}
			Input.ReleaseAll();
			foreach (string key in parts[0].Split('+').Where(k => k != "-"))
				if (Enum.TryParse(key, true, out KeyCode code))
					Input.SetKey(code, true);
				else
					Console.WriteLine("> unknown key " + key);
			Console.WriteLine("> " + line.Trim());
			for (int i = 0; i < frames && !Application.isQuitting; i++)
				Engine.Step();
		}
		Input.ReleaseAll();
		Engine.Step();
		Console.WriteLine(Screen());
		PlayerPrefs.Save();
	}

	/// <summary>What the screen shows: the scene, each active text, and the player where there is one.</summary>
	public static string Screen()
	{
		string shown = "=== Screen: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " ===";
		foreach (TextBlitter text in UnityEngine.Object.FindObjectsOfType<TextBlitter>())
			if (text.shownText.Trim() != "")
				shown += "\n" + (Selected(text) ? "> " : "  ") + text.name + ": " + text.shownText.Replace("\n", " / ");
		shown += "\nMusic: " + (MusicPlayer.music != null && MusicPlayer.music.clip != null ? MusicPlayer.music.clip.name : "none")
			+ ", window " + UnityEngine.Screen.width + "x" + UnityEngine.Screen.height + (UnityEngine.Screen.fullScreen ? " full screen" : "");
		if (Player.instance != null)
			shown += "\nPlayer: " + Player.instance.state + " at " + Player.instance.transform.position
				+ (UIBar.health != null ? ", health " + UIBar.health.CurrentValue : "")
				+ ", timer " + Timer.timer.ToString("0.00");
		return shown;
	}

	static bool Selected(TextBlitter text)
	{
		TextMenu menu = text.transform.parent == null ? null : text.transform.parent.GetComponent<TextMenu>();
		return menu != null && menu.items[menu.currentSelection].transform == text.transform;
	}
}
