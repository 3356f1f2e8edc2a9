/*
 * Handles menu actions on a stage select screen: setting the starting act, jumping to scenes, and
 * the cancel input that leaves the screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StageSelect : MonoBehaviour
{
	public bool backToModeSelect;
	public bool ignoreBackButton;

	public void JumpToScene(string sceneName)
	{
		SceneLoader.LoadScene(sceneName, true);
	}

	public void SetAct(int actNumber)
	{
		ActStartPos.StartAtAct = actNumber;
	}

	public void ShiggIntro(int sceneNumber)
	{
		// Does nothing in time attack; otherwise it passes the scene number through a static field
		// to the intro scene.
		if(GameControl.timeAttack)
			return;
		
		ActStartPos.StartAtAct = 1;
		ShiggDialogue.sceneToPlay = sceneNumber;
		
		SceneLoader.LoadScene("shigg intro");
	}

	private void Update()
	{
		if(!ignoreBackButton && ReadControls.cancelPress)
		{
			// Going back to mode select keeps the music playing, while going back to the menu
			// fades it out.
			if(backToModeSelect)
				SceneLoader.LoadScene("mode select", false);
			else
				SceneLoader.LoadScene("menu", true);
		}
	}

	public void TimeAttack(string sceneName)
	{
		if(GameControl.timeAttack)
		{
			ActStartPos.StartAtAct = 1;
			JumpToScene(sceneName);
		}
	}
}
