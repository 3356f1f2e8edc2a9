/*
 * Sets up the stage-select menu for the current mode: it picks the title and background, disables
 * stages past the player's progress and places the cursor. UpdateTimes later adds boss-name
 * masking, difficulty marks and best times to the item labels, using the progress count that Awake
 * computes. Progress and times come from per-mode PlayerPrefs keys, and the time-attack cursor
 * position is kept in a static across scene loads.
 */
using UnityEngine;

public class LoadFinishedLevels : MonoBehaviour {
    public TextMenu menuScript;
    public bool cheat;
    public SpriteRenderer title;
    public Sprite timeAttack;
    public Sprite frenzyMode;
    public GameObject normalBg;
    public GameObject timeAttackBg;
    public GameObject frenzyBg;
    public static int timeAttackSelection;

    int levelsBeaten;

    void Awake() {
        // A saved level of 1 (the default) means no stage is beaten; SaveLvl 4 gives 3, which
        // unlocks items 0 to 3.
        levelsBeaten = PlayerPrefs.GetInt(GameControl.frenzyMode ? "FrenzyLvl" : "SaveLvl", 1) - 1;
        if(GameControl.timeAttack) {
            // Time attack unlocks one stage fewer, clamped at zero, so SaveLvl 4 allows items 0 to
            // 2.
            levelsBeaten = Mathf.Max(levelsBeaten - 1, 0);
        }

        if(GameControl.timeAttack) {
            title.sprite = timeAttack;
            normalBg.SetActive(false);
            timeAttackBg.SetActive(true);
        } else if(GameControl.frenzyMode) {
            title.sprite = frenzyMode;
            normalBg.SetActive(false);
            frenzyBg.SetActive(true);
        }
        
        if(!cheat) {
            for(int i = 0; i < menuScript.items.Length; i++) {
                if(i > levelsBeaten)
                    menuScript.items[i].disabled = true;
            }

            if(!GameControl.timeAttack)
                menuScript.currentSelection = Mathf.Min(levelsBeaten, 14);
            else
                menuScript.currentSelection = timeAttackSelection;
        }
    }

    public void UpdateTimes() {
        for(int i = 0; i < menuScript.items.Length; i++) {
            // In normal mode, the first unbeaten stage has its boss name replaced with question
            // marks.
            if(i == levelsBeaten && !GameControl.timeAttack && !GameControl.frenzyMode) {
                StaticText stext = menuScript.items[i].transform.GetComponent<StaticText>();
                stext.Text = removeBossName(stext.Text);
            }

            if(i < levelsBeaten || GameControl.timeAttack) {
                StaticText stext = menuScript.items[i].transform.GetComponent<StaticText>();
                stext.Text += " [/COLOR]";

                if(!GameControl.timeAttack && !GameControl.frenzyMode) {
                    // Marks start above a stored difficulty of 2: a saved Diff of 4 adds two
                    // marks, and a value of 2 or less adds none.
                    int difficultyMarks = PlayerPrefs.GetInt("Diff" + (i + 1).ToString(), 0) - 2;
                    if(difficultyMarks > 0) {
                        for(int j = 0; j < difficultyMarks; j++) {
                            stext.Text += "§";
                        }
                    }
                }

                stext.Text += getTime(i + 1);
            }
        }
    }

    string getTime(int levelNumber) {
        // 9999 stands for a stage with no recorded time, which gives an empty string; 125.7
        // seconds formats as "2:05".
        float currentTime = PlayerPrefs.GetFloat((GameControl.frenzyMode ? "FrenzyTime" : "Time") + levelNumber.ToString(), 9999f);
        if(currentTime < 9999) {
            string minutes = Mathf.Floor(currentTime / 60).ToString("0");
            string seconds = Mathf.Floor(currentTime % 60).ToString("00");
            return string.Format(" [COLOR:1,0,0]{0}:{1}[/COLOR]", minutes, seconds);
        }

        return "";
    }

    string removeBossName(string text) {
        string[] parts = text.Split(':');
        string returnText = parts[0];
        // A label that begins with a colour tag splits to "[COLOR" first, so the tag's value is
        // kept: "[COLOR:1,1,1]Stage: Name" becomes "[COLOR:1,1,1]Stage: [COLOR:1,0,0]?????".
        if(returnText == "[COLOR")
            returnText += ":" + parts[1];

        returnText += ": [COLOR:1,0,0]?????";
        return returnText;
    }

    void Update() {
        if(GameControl.timeAttack) {
            timeAttackSelection = menuScript.currentSelection;
        }
    }
}
