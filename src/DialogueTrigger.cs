/*
 * Starts a dialogue scene once when the player enters this trigger and no other scene is running.
 * The camera is held still for the length of the scene, and afterwards it goes back to scrolling
 * with a smooth catch-up.
 */
using System.Collections;
using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{
    public DialogueController.Dialogue[] dialogue;
    public bool repeatable = false;
    public bool stopAtDistance = false;
    public float stopDistance;
    bool triggered;
    bool alreadyDone;
    public Renderer render;
    public SineWave talkingScript;
    public float sineDistance;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" && !DialogueController.instance.inCutscene && !alreadyDone)
        {
            // The scene starts from Update instead of here.
            triggered = true;
        }
    }

    void Update()
    {
        if (triggered && !alreadyDone)
        {
            // StartCoroutine runs PlayTheDialogue up to its first yield, so alreadyDone is already
            // true on the next frame and the scene is started once.
            StartCoroutine(PlayTheDialogue());
        }
        // Walking stopDistance away cancels the scene (with stopAtDistance) only if its own line is
        // on screen, and re-arms repeatable triggers for the player's next entry.
        if (alreadyDone && Mathf.Abs(Player.instance.transform.position.x - transform.position.x) >= stopDistance)
        {
            if (stopAtDistance && DialogueController.currentLine < dialogue.Length && DialogueController.currentText == dialogue[DialogueController.currentLine].text)
            {
                DialogueController.instance.ClearAll(true);
            }
            if (repeatable)
            {
                alreadyDone = false;
                triggered = false;
            }
        }
    }

    IEnumerator PlayTheDialogue()
    {
        // Clears any line still on screen without stopping a running scene.
        DialogueController.instance.ClearAll();
        CameraController.state = CameraController.CameraState.none;
        alreadyDone = true;
        yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(dialogue));
        triggered = false;
        CameraController.state = CameraController.CameraState.scrolling;
        // Resets the scroll offset and the speed ramp so the camera eases back to the player.
        Scrolling.instance.SmoothReturn();
    }
}
