/*
 * Shows the current round number as a sprite. The round value is static, so it outlives the scene.
 * Assigning CurrentRound always refreshes the sprite, and NextAct moves on one round, plays the
 * card animation, tells the passed-battle screen and resets the timer.
 */
using UnityEngine;
public class TitleCard : MonoBehaviour
{
    static int currentRound = 1;
    public int CurrentRound
    {
        get { return currentRound; }
        set
        {
            currentRound = value;
            SetSprite();
        }
    }
    public SpriteRenderer roundNumberSprite;
    public Sprite[] sprites;
    public Sprite[] japaneseSprites;
    [HideInInspector] public MiniBossScreen battlePassed;
    public static TitleCard instance;
    public bool roundZero = false;

    void Start()
    {
        instance = this;
        // A resumed run starts at the saved act, with a floor of 0 for round-zero stages and 1 for
        // the rest.
        CurrentRound = Mathf.Max(roundZero ? 0 : 1, CheckPoint.savedData.act);
    }

    void SetSprite()
    {
        Sprite localized = LocalizedRoundNo();
        if (localized != null)
        {
            roundNumberSprite.sprite = localized;
        }
    }

    public void NextAct()
    {
        CurrentRound += 1;
        GetComponent<Animator>().SetTrigger("Next Act");
        if (battlePassed != null)
        {
            battlePassed.SendMessage("NextLevel");
        }
        Timer.timer = 0;
    }

    Sprite LocalizedRoundNo()
    {
        switch (LocalizedText.currentLanguage)
        {
            case "english":
            default:
                // Every language reaches this branch. The round is clamped to the last sprite, so
                // 4 sprites and round 6 give index 3.
                return sprites[Mathf.Min(sprites.Length - 1, currentRound)];
        }
    }
}
