/*
 * Shows the warning object while the player is in a cutscene, unless the game is quitting.
 */
using UnityEngine;

public class HoldYourFire : MonoBehaviour {
	public GameObject holdYourFire;

	void Update () {
		holdYourFire.SetActive(Player.instance.state == Player.State.Cutscene && !PauseMenu.isQuitting);
	}
}
