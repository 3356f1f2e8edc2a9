/*
 * Switches a train between its inside and outside views as the player crosses two thresholds.
 * Above roofYPos, high-order carriage sprites move to a background layer, outside collision
 * replaces inside collision, and the mask and sound muffler turn off. Crossing hatchXPos swaps the
 * front and back open-carriage objects, and flags make each switch run only when a threshold is
 * crossed.
 */
using UnityEngine;
using UnityEngine.Audio;

public class Train : MonoBehaviour {
    public GameObject insideCollision;
    public GameObject outsideCollision;

    public float roofYPos;
    public float hatchXPos;
    public GameObject spriteMask;
    public GameObject soundMuffler;

    public GameObject openCarriageFront;
    public GameObject openCarriageBack;
    SpriteRenderer[] carriageSprites;

    bool pastHatch = false;
    bool isInBackground = false;

    void Awake() {
        carriageSprites = GetComponentsInChildren<SpriteRenderer>();
        // The train starts on the front side of the hatch, which matches pastHatch being false.
        openCarriageBack.SetActive(false);
    }

    void Update() {

        if(!isInBackground && Player.instance.transform.position.y >= roofYPos) {
            MoveCarriagesToBG(true);
        } else if(isInBackground && Player.instance.transform.position.y < roofYPos) {
            MoveCarriagesToBG(false);
        }

        if(!pastHatch && Player.instance.transform.position.x >= hatchXPos) {
            openCarriageFront.SetActive(false);
            openCarriageBack.SetActive(true);
            pastHatch = true;
        } else if(pastHatch && Player.instance.transform.position.x < hatchXPos) {
            openCarriageFront.SetActive(true);
            openCarriageBack.SetActive(false);
            pastHatch = false;
        }
    }

    void MoveCarriagesToBG(bool background) {
        foreach(SpriteRenderer sr in carriageSprites) {
            // Only sprites with a sorting order above 50 change layer; the rest stay where they
            // are.
            if(sr.sortingOrder > 50) {
                sr.sortingLayerName = background ? "MidBG" : "Default";
            }

            isInBackground = background;
        }

        outsideCollision.SetActive(background);
        insideCollision.SetActive(!background);
        spriteMask.SetActive(!background);
        soundMuffler.SetActive(!background);
    }
}
