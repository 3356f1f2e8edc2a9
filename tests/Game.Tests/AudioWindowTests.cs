using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The music player, the mixer and the window helpers.</summary>
public class AudioWindowTests : GameTest
{
	static float Mixer(string name)
	{
		Assert.True(SceneLoader.instance.masterMixer.GetFloat(name, out float value), name + " never set");
		return value;
	}

	/// <summary>
	/// Loads a scene through the game's loader, with the master volume of every frame on the way; returns on the
	/// frame the fade-in ends, so a next load starts as soon as a quick player's would.
	/// </summary>
	static List<float> Load(string scene, bool fadeMusic)
	{
		List<float> volumes = new List<float>();
		SceneLoader.LoadScene(scene, fadeMusic);
		Assert.True(Engine.StepUntil(() => {
			SceneLoader.instance.masterMixer.GetFloat("MasterVolume", out float v);
			volumes.Add(v);
			return Scenes.Settled() && SceneManager.GetActiveScene().name == scene;
		}));
		return volumes;
	}

	[Fact]
	public void LevelMusicJingleResumeAndTriggerTrack()
	{
		Boot();
		SceneLoader.LoadScene("stage");
		WaitForScene("stage");
		AudioSource music = MusicPlayer.music;
		Assert.True(music.clip.name == "stage music" && music.isPlaying && music.loop);

		// The first act's fight ends: its line, StageClear's jingle once, then the level music again.
		Object.FindObjectsOfType<MiniBossScreen>().First(s => s.transform.position.x < 82).EndLevel();
		Assert.True(Engine.StepUntil(() => music.clip.name == "stage clear"));
		Assert.True(music.isPlaying && !music.loop);
		Assert.True(Engine.StepUntil(() => music.clip.name == "stage music", 900));
		Assert.True(music.isPlaying && music.loop);

		// Restart from act 2's checkpoint and walk right into the music trigger.
		Press(1, KeyCode.Return);
		Press(1, KeyCode.DownArrow);
		Press(1, KeyCode.X);
		WaitForScene("stage");
		music = MusicPlayer.music;
		Input.SetKey(KeyCode.RightArrow, true);
		Assert.True(Engine.StepUntil(() => music.volume < 1, 120));
		Input.ReleaseAll();
		Assert.True(Engine.StepUntil(() => music.clip.name == "hive music", 150));
		Assert.True(music.isPlaying && music.loop && music.volume == 1);
	}

	[Fact]
	public void MusicGoesOnThroughAKeptLoadAndFadesWithTheMasterVolumeOtherwise()
	{
		Boot();
		MusicPlayer title = MusicPlayer.instance;
		List<float> faded = Load("mode select", true);
		Assert.Contains(faded, v => v < 0 && v > -30);
		Assert.Equal(-80, faded.Min());
		Assert.Equal(0, faded.Last());
		Assert.True(title == null && MusicPlayer.music.isPlaying);

		MusicPlayer kept = MusicPlayer.instance;
		float time = MusicPlayer.music.time;
		Assert.All(Load("stage select", false), v => Assert.Equal(0, v));
		Assert.Same(kept, MusicPlayer.instance);
		Assert.True(MusicPlayer.music.isPlaying && MusicPlayer.music.time > time);
		Assert.Single(MusicPlayer.music.played);

		// Kept once, it now belongs to the stage select: the next fading load replaces it.
		Load("menu", true);
		Assert.True(kept == null && MusicPlayer.instance != null);
	}

	[Fact]
	public void PlayLeavesTheClipPlayingRestartsAStoppedOneAndDropsRequestsDuringAFade()
	{
		Boot();
		AudioSource music = MusicPlayer.music;
		AudioClip title = music.clip, boss = AudioClip.Create("boss", 441000, 1, 44100, false);
		MusicPlayer.instance.Play(title);
		Engine.Step();
		Assert.Single(music.played);
		music.Stop();
		MusicPlayer.instance.Play(title);
		Engine.Step();
		Assert.True(music.isPlaying && music.played.Count == 2);

		// The title music fades out for the boss's; the level music asked for meanwhile is dropped.
		MusicPlayer.instance.Play(boss, true, true);
		Engine.Step(30);
		MusicPlayer.instance.ResumeLevelMusic();
		Assert.True(Engine.StepUntil(() => music.clip == boss, 200));
		Engine.Step(60);
		Assert.True(music.clip == boss && music.isPlaying && music.volume == 1);
	}

	[Fact]
	public void SavedVolumesReachTheMixerAtBootWithZeroSilent()
	{
		Boot(p => { PlayerPrefs.SetInt("MusicVol", 0); PlayerPrefs.SetInt("SoundVol", 50); });
		Assert.Equal(-80, Mixer("MusicVol"));
		Assert.Equal(Mathf.Lerp(-80, SoundVolume.soundMax, 0.75f), Mixer("SoundVol"), 3);
		Assert.Equal(Mixer("SoundVol"), Mixer("Sound2Vol"));
		Assert.Equal(SoundVolume.dialogueMax, Mixer("DialogueVol"), 3);
		Assert.Equal(SoundVolume.dialogueMax, Mixer("RadioVol"), 3);
	}

	[Fact]
	public void AltReturnTogglesFullScreenAndTheCursorOncePerPress()
	{
		Boot();
		bool full = Screen.fullScreen;
		Assert.Equal(!full, Cursor.visible);
		Press(1, KeyCode.Return);
		Assert.Equal(full, Screen.fullScreen);

		Press(10, KeyCode.LeftAlt, KeyCode.Return);
		Assert.Equal(!full, Screen.fullScreen);
		Assert.Equal(full, Cursor.visible);
		Assert.Equal(full ? 1280 : 1920, Screen.width);
		Press(1, KeyCode.RightAlt, KeyCode.Return);
		Assert.Equal(full, Screen.fullScreen);
		Assert.Equal(!full, Cursor.visible);
	}

	/// <summary>Boots with the window left in full screen at that size by an earlier run; gives the first camera's view.</summary>
	Rect BootInFullScreen(int width, int height)
	{
		Engine.Reset(prefs);
		Screen.SetResolution(width, height, true);
		PlayerPrefs.Save();
		Scenes.Boot(prefs);
		return Camera.main.rect;
	}

	[Fact]
	public void FullScreenOnAFiveByFourMonitorIsLetterboxedAndADraggedWindowKeeps16By9()
	{
		Rect view = BootInFullScreen(1280, 1024);
		Assert.Equal(0.703f, view.height, 3);
		Assert.Equal(0.148f, view.y, 3);
		Assert.Equal(1024, Screen.height);

		WaitForScene("menu");
		Screen.SetResolution(1000, 700, false);
		Engine.Step();
		Assert.Equal((1000, 558), (Screen.width, Screen.height));
	}

	[Fact]
	public void WiderThan16By9IsPillarboxedInFullScreenAndCutToWidthInAWindow()
	{
		Rect view = BootInFullScreen(2560, 1080);
		Assert.Equal(0.75f, view.width, 3);
		Assert.Equal(0.125f, view.x, 3);
		WaitForScene("menu");
		Assert.Equal(2560, Screen.width);

		Screen.SetResolution(1600, 720, false);
		Engine.Step();
		Assert.Equal((1280, 720), (Screen.width, Screen.height));
	}

	[Fact]
	public void EscapeQuitsOnlyWhenEscToQuitIsOn()
	{
		Boot();
		Press(1, KeyCode.Escape);
		Assert.False(Application.isQuitting);
		GameControl.escToQuit = true;
		Press(1, KeyCode.Escape);
		GameControl.escToQuit = false;
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void FpsCounterShowsTheFrameRate()
	{
		Scenes.Boot(prefs);
		Engine.Step(2);
		Assert.Equal("60 FPS", Object.FindObjectOfType<FPSCounter>().GetComponent<StaticText>().Text);
	}
}
