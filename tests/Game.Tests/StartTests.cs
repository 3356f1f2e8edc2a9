using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void BootLoadsLanguageAndFadesIntoTheTitle()
	{
		LocalizedText.strings.Clear();
		Scenes.Boot(prefs);
		Assert.Equal("Continue", LocalizedText.strings["title-continue"]);
		GameObject kept = GameControl.instance.gameObject;
		GameObject startScene = Object.FindObjectOfType<StartUp>().gameObject;
		SpriteRenderer fade = SceneLoader.instance.GetComponent<SpriteRenderer>();

		Assert.True(Engine.StepUntil(() => fade.color.a >= 1));
		Assert.Equal("startup", SceneManager.GetActiveScene().name);
		WaitForScene("menu");
		Assert.True(fade.color.a < 1);
		Assert.True(Engine.StepUntil(() => fade.color.a == 0));

		Assert.True(kept != null && startScene == null);
		Assert.NotNull(Object.FindObjectOfType<TitleMenu>());
		Assert.Contains("New Game", Texts());
	}
}
