/*
 * Sends the game to the main menu scene when called.
 */
using UnityEngine;

public class StartUp : MonoBehaviour
{
	public void GoToTitle()
	{
		SceneLoader.LoadScene("menu");
	}
}
