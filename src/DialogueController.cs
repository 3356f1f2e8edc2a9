/*
 * Plays voiced, localized dialogue lines in a speech bubble that follows the speaking character
 * and stays inside the camera view. PlayDialogueScene steps through an array with the static
 * currentLine and waits for each PlayDialogue to finish. It checks stopCutscene before each line,
 * and ClearAll sets that flag from outside. A line ends once its text has finished and its voice
 * clip has stopped, or earlier on a B press if the line is skippable. Update counts button mashing
 * to show the skip prompt, and turns on a doubled voice pitch while both triggers and B are held.
 */
using System.Collections;
using UnityEngine;

public class DialogueController : MonoBehaviour
{
    public TextBlitter dialogueText;
    public SpriteRenderer textBox;
    public static string currentText;
    public Dialogue[] dialogues;
    [System.Serializable]
    public struct Dialogue
    {
        public AudioClip voiceClip;
        public Transform sourceCharacter;
        public string localizationKey;
        [TextArea(3, 3)]
        public string text;
    }
    AudioSource audioSource;
    /// <summary>
    /// Set by the Awake that ran last, and other scripts reach the controller through it.
    /// </summary>
    public static DialogueController instance;
    Vector3 textLocalPos;
    /// <summary>
    /// Static so DialogueTrigger can compare the line on screen with its own array.
    /// </summary>
    public static int currentLine = 0;
    public bool inCutscene;
    public bool stopCutscene;
    bool skipped;
    bool canSkip;
    int buttonMash;

    private void Awake()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();
        textLocalPos = dialogueText.transform.localPosition;
    }

    public void ShowDialogue(Dialogue dialogue)
    {
        StartCoroutine(PlayDialogue(dialogue));
    }
    public void PlayScene(Dialogue[] scene)
    {
        StartCoroutine(PlayDialogueScene(scene));
    }

    public IEnumerator PlayDialogueScene(Dialogue[] scene, float waitTime = 0.5f)
    {
        inCutscene = true;
        stopCutscene = false;
        currentLine = 0;
        // Any scene line still running when stopCutscene is set plays to its end, because the flag
        // is only read between lines.
        while (currentLine < scene.Length)
        {
            if (stopCutscene)
            {
                break;
            }
            yield return StartCoroutine(PlayDialogue(scene[currentLine]));
            currentLine++;
        }
        stopCutscene = false;
        inCutscene = false;
        currentLine = 0;
        currentText = "";
        yield return new WaitForSeconds(waitTime);
    }
    public IEnumerator PlayDialogue(Dialogue dialogue, bool skippable = true)
    {
        // In these modes every line is skipped at once, so whole scenes pass with no delay.
        if (GameControl.timeAttack || GameControl.frenzyMode)
        {
            yield break;
        }
        canSkip = skippable;
        dialogueText.ClearText(true);
        if (dialogue.sourceCharacter != null)
            PositionBubble(dialogue.sourceCharacter.position, false);

        // The null-coalescing fallback applies when the lookup yields null.
        currentText = LocalizedText.strings[dialogue.localizationKey] ?? "Missing Localization Text";
        dialogueText.DisplayTextLocalized(dialogue.localizationKey, skippable);

        if (Player.instance != null)
        {
            Player.instance.GetComponentInChildren<Voice>().isTalking = true;
        }
        audioSource.Stop();
        audioSource.clip = dialogue.voiceClip;
        audioSource.Play();

        while (!dialogueText.isFinished)
        {
            if (dialogue.sourceCharacter != null)
                PositionBubble(dialogue.sourceCharacter.position, true);
            yield return null;
        }
        // Keeps the finished text up for at least 0.1 seconds before a skip press can end it.
        float endWait = Time.time + 0.1f;
        while (Time.time < endWait)
        {
            if (dialogue.sourceCharacter != null)
                PositionBubble(dialogue.sourceCharacter.position, true);
            yield return null;
        }
        while (true)
        {
            if (dialogue.sourceCharacter != null)
                PositionBubble(dialogue.sourceCharacter.position, true);
            // Waiting on the voice clip means an unskipped line lasts as long as its audio, and
            // the line is held while the game is paused.
            if (dialogueText.isFinished && !audioSource.isPlaying && !GameControl.paused)
            {
                break;
            }
            else if (dialogueText.isFinished && !skipped && ReadControls.bPress && skippable)
            {
                audioSource.Stop();
                skipped = false;
                break;
            }
            yield return null;
        }

        canSkip = false;
        skipped = false;
        currentText = "";
        dialogueText.ClearText(true);
        if (SkipScenePrompt.instance != null)
            SkipScenePrompt.instance.Show(false);
        if (Player.instance != null)
        {
            Player.instance.GetComponentInChildren<Voice>().isTalking = false;
        }

    }

    /// <summary>
    /// Puts the bubble on the side of the speaker facing the screen centre, then clamps it inside
    /// the view. With the camera at (0,0) and a speaker at (5,1): x is right of centre, so 5 − 14.5
    /// = −9.5; y isn't more than 3 above centre, so 1 + 6 = 7, clamped to 6. The bubble goes to
    /// (−9.5, 6).
    /// </summary>
    void PositionBubble(Vector3 source, bool lerp = false)
    {
        Vector3 finalPosition = source;
        if (source.x > Camera.main.transform.position.x)
        {
            finalPosition += Vector3.right * -14.5f;
        }
        else
        {
            finalPosition += Vector3.right * 2.5f;
        }

        if (source.y > Camera.main.transform.position.y + 3)
        {
            finalPosition -= Vector3.up * 0.5f;
        }
        else
        {
            finalPosition += Vector3.up * 6f;
        }

        finalPosition.x = Mathf.Clamp(finalPosition.x, Camera.main.transform.position.x - 12.5f, Camera.main.transform.position.x + 1);
        finalPosition.y = Mathf.Clamp(finalPosition.y, Camera.main.transform.position.y - 1, Camera.main.transform.position.y + 6);

        if (lerp)
        {
            // Follows a moving speaker at up to 30 units per second instead of snapping to it.
            transform.position = Vector3.MoveTowards(transform.position, finalPosition, 30f * Time.deltaTime);
        }
        else
        {
            transform.position = finalPosition;
        }

        // Flips the box so that its tail points back toward the speaker.
        textBox.flipX = textBox.transform.position.x < source.x;
        textBox.flipY = textBox.transform.position.y < source.y;

        if (dialogueText.numberOfLines > dialogueText.maxLines)
        {
            // Each line over the limit stretches the box by 0.125: 2 extra lines give a y scale of
            // 1.25.
            int extraLines = dialogueText.numberOfLines - dialogueText.maxLines;

            float stretchPerLine = 0.125f;
            Vector3 sc = textBox.transform.localScale;
            sc.y = 1 + (extraLines * stretchPerLine);
            textBox.transform.localScale = sc;

            float lineHeight = (dialogueText.sliceSize.y + dialogueText.padding.y + dialogueText.leading) * 0.0625f;
            float verticalOffset = extraLines * lineHeight;

            // Moves the text up by half the added height, which keeps it centred in the stretched
            // box.
            dialogueText.transform.localPosition = textLocalPos + (Vector3.up * verticalOffset * 0.5f);
        }
        else
        {
            textBox.transform.localScale = Vector3.one;
            dialogueText.transform.localPosition = textLocalPos;
        }
    }

    public void ClearAll(bool stopCutScenes = false)
    {
        currentText = "";
        dialogueText.ClearText(true);
        audioSource.Stop();
        // The flag is only set during a scene, so the scene loop sees it before its next line.
        if (stopCutScenes && inCutscene)
            stopCutscene = true;
        inCutscene = false;
    }

    void Update()
    {
        if (canSkip && SkipScenePrompt.instance != null && !SkipScenePrompt.instance.prompt.activeSelf)
        {
            // B presses don't count, since B already skips the current line.
            if (ReadControls.anyButtonPress && !ReadControls.b)
                buttonMash += 1;
            if (buttonMash >= 3)
            {
                SkipScenePrompt.instance.Show(true);
                buttonMash = 0;
            }
        }
        GameControl.chipmunk = ReadControls.leftTrigger && ReadControls.rightTrigger && ReadControls.b;
        if (GameControl.chipmunk)
        {
            audioSource.pitch = 2f;
        }
        else
        {
            audioSource.pitch = 1f;
        }
    }
}
