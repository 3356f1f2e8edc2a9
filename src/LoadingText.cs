/*
 * Shows a localized loading label after a delay, followed by zero to three dots that cycle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingText : MonoBehaviour {
    public float speed;
    public StaticText textObject;
    public float waitBeforeShowing;
    float timer;

    void Update() {
        if(Time.timeSinceLevelLoad < waitBeforeShowing) {
            textObject.Text = " ";
            //don't change the no break space
            return;
        }

        // The dot count steps once per speed units of timer; with speed 0.5, a timer of 1.2 gives
        // two dots plus one padding space. The timer advances a fixed 1/60 each frame.
        int dots = Mathf.FloorToInt((timer % (speed * 4)) / speed);
        textObject.Text = LocalizedText.strings[textObject.localizationKey] + new string('.', dots) + new string(' ', 3 - dots);
        timer += 1f / 60f;
    }
}
