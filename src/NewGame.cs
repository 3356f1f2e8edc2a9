/*
 * Resets saved progress and loads mode select, or on cancel hides itself and restores the title
 * menu.
 */
using UnityEngine;

public class NewGame : MonoBehaviour {
    public TextMenu menuScript;
    public GameObject titleMenu;
    public GameObject copyright;

    void OnEnable() {
        menuScript.currentSelection = 1;
    }
	
    public void StartNewGame() {
        PlayerPrefs.SetInt("SaveLvl", 1);
        PlayerPrefs.SetInt("FrenzyLvl", 1);
        // Per-level keys are cleared for indexes 0 to 15 inclusive, covering normal times,
        // difficulty records and frenzy times.
        for(int i = 0; i <= 15; i++) {
            PlayerPrefs.DeleteKey("Time" + i.ToString());
            PlayerPrefs.DeleteKey("Diff" + i.ToString());
            PlayerPrefs.DeleteKey("FrenzyTime" + i.ToString());
        }
        PlayerPrefs.DeleteKey("Complete");
        SceneLoader.LoadScene("mode select", true);
    }

    public void CancelNewGame() {
        titleMenu.SetActive(true);
        copyright.SetActive(true);
        gameObject.SetActive(false);
    }
}
