/*
 * Sets up the title menu from saved progress and starts new or continued games. With no SaveLvl
 * stored, the continue item is disabled and the menu moves to its smaller position; otherwise
 * continue is preselected. This happens in Awake, so it comes before TextMenu's Start, which
 * removes disabled items.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleMenu : MonoBehaviour
{
	public TextMenu menuScript;
	public int continueItemNo;
	public Vector3 smallMenuPos;
	public GameObject areYouSure;
	public GameObject copyright;
	
	private void Awake()
	{
		if(PlayerPrefs.GetInt("SaveLvl", 0) == 0)
		{
			menuScript.items[continueItemNo].disabled = true;
			transform.position = smallMenuPos;
		}
		else
		{
			menuScript.currentSelection = continueItemNo;
		}

		// Difficulty defaults to 2 when none is stored.
		Difficulty.difficultyLevel = PlayerPrefs.GetInt("Difficulty", 2);
		Difficulty.DifficultyScale = 1;
	}

	public void LevelSelect()
	{
		SceneLoader.LoadScene("stage select");
	}

	public void ContinueGame()
	{
		SceneLoader.LoadScene("mode select");
	}

	public void NewGame()
	{
		// An existing save opens the confirmation panel and hides this menu, instead of wiping
		// progress at once.
		if(PlayerPrefs.GetInt("SaveLvl", 0) > 0)
		{
			areYouSure.SetActive(true);
			copyright.SetActive(false);
			gameObject.SetActive(false);
		}
		else
		{
			StartNewGame();
		}
	}
	
	public void StartNewGame()
	{
		PlayerPrefs.SetInt("SaveLvl", 1);
		PlayerPrefs.SetInt("FrenzyLvl", 1);
		
		// Clears the per-round times and difficulties for indices 0 through 15 in both modes, then
		// the completion flag.
		for(int i = 0; i <= 15; i++)
		{
			PlayerPrefs.DeleteKey("Time" + i.ToString());
			PlayerPrefs.DeleteKey("Diff" + i.ToString());
			PlayerPrefs.DeleteKey("FrenzyTime" + i.ToString());
		}

		PlayerPrefs.DeleteKey("Complete");
		
		SceneLoader.LoadScene("mode select");
	}
}
