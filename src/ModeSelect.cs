/*
 * Runs a menu of three modes: normal, time attack and frenzy, with frenzy unlocked once SaveLvl
 * reaches 25. Update moves the cursor one step per stick tilt. UpdateSelection wraps the cursor,
 * recolours the entries and shows the description, and confirming sets GameControl's mode flags
 * and loads a scene. Start clears checkpoints before anything else.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ModeSelect : MonoBehaviour {
    public SpriteRenderer[] selections;
    public Color deselectedColor;
    public Color disabledColor;
    public Sprite disabledSprite;

    /// <summary>
    /// Only the third entry starts locked, and Start recomputes it from saved progress.
    /// </summary>
    bool[] unlocked = { true, true, false };

    int currentSelection;
    bool moved;

    public AudioClip changeSelectionSound;
    public AudioSource sounds;

    public TextBlitter descriptionText;

    void Start() {
        CheckPoint.ResetAll();
        unlocked[2] = PlayerPrefs.GetInt("SaveLvl", 0) >= 25;
        UpdateSelection();
    }

    void Update() {
        // UpdateSelection sets moved, so a held direction moves only once; the stick must return
        // exactly to zero before the next step.
        if(!moved) {
            if(ReadControls.control.y < 0 || ReadControls.control.x > 0) {
                currentSelection++;
                sounds.PlayOneShot(changeSelectionSound);
                UpdateSelection();
            } else if(ReadControls.control.y > 0 || ReadControls.control.x < 0) {
                currentSelection--;
                sounds.PlayOneShot(changeSelectionSound);
                UpdateSelection();
            }
        } else if(ReadControls.control == Vector2.zero) {
            moved = false;
        }

        if(ReadControls.okPress || ReadControls.start) {
            MakeSelection(currentSelection);
        }
    }

    void UpdateSelection() {
        // Mathf.Repeat wraps in both directions: with three entries, -1 becomes 2 and 3 becomes 0.
        currentSelection = Mathf.FloorToInt(Mathf.Repeat(currentSelection, selections.Length));

        for(int i = 0; i < selections.Length; i++) {
            bool isSelected = i == currentSelection;

            foreach(SpriteRenderer icon in selections[i].GetComponentsInChildren<SpriteRenderer>()) {
                // Child icons show only on the selected entry when it is unlocked; all others are
                // made transparent.
                icon.color = (isSelected && unlocked[i]) ? Color.white : Color.clear;
            }

            selections[i].color = isSelected ? (unlocked[i] ? Color.white : disabledColor) : deselectedColor;

            // Locked entries get the disabled sprite whether selected or not.
            if(!unlocked[i])
                selections[i].sprite = disabledSprite;
        }

        descriptionText.ClearText(true);
        // A locked selection shows the key "modeselect-locked-2" whatever its index, which matches
        // the only entry that can be locked.
        descriptionText.DisplayTextLocalized(unlocked[currentSelection] ? "modeselect-" + currentSelection.ToString() : ("modeselect-locked-" + 2), true, false);
        moved = true;
    }

    void MakeSelection(int selection) {
        // Both flags are cleared first so the previous mode's flags are reset; a locked choice
        // only plays the sound.
        GameControl.timeAttack = false;
        GameControl.frenzyMode = false;

        if(unlocked[selection]) {
            switch(selection) {
                case 0:
                    // A fresh save (SaveLvl 1, or 0 when missing) starts at act 1 with the intro
                    // scene instead of stage select.
                    if(PlayerPrefs.GetInt("SaveLvl") > 1) {
                        SceneLoader.LoadScene("stage select", false);
                    } else {
                        ActStartPos.StartAtAct = 1;
                        ShiggDialogue.sceneToPlay = 1;
                        SceneLoader.LoadScene("shigg intro", true);
                    }
                    break;
                case 1:
                    GameControl.timeAttack = true;
                    SceneLoader.LoadScene("stage select", false);
                    break;
                case 2:
                    GameControl.frenzyMode = true;
                    if(PlayerPrefs.GetInt("FrenzyLvl") > 1) {
                        SceneLoader.LoadScene("stage select", false);
                    } else {
                        ActStartPos.StartAtAct = 1;
                        ShiggDialogue.sceneToPlay = 1;
                        SceneLoader.LoadScene("shigg intro", true);
                    }
                    break;
            }
        }

        sounds.PlayOneShot(changeSelectionSound);
    }
}
