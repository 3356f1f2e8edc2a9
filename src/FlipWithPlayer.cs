/*
 * Copies the player sprite's horizontal flip onto this sprite only after the two have differed for
 * more than delayFrames frames in a row.
 */
using UnityEngine;
[SelectionBase]
public class FlipWithPlayer : MonoBehaviour
{
    public SpriteRenderer thisSprite;
    public SpriteRenderer playerSprite;
    public int delayFrames;
    int framesWaited;
    void LateUpdate()
    {
        // The counter resets as soon as the flips match, so with delayFrames 2 the copy happens on
        // the third frame of mismatch.
        if (thisSprite.flipX != playerSprite.flipX) framesWaited++;
        else framesWaited = 0;
        if(framesWaited > delayFrames)
        {
            thisSprite.flipX = playerSprite.flipX;
        }
    }
}
