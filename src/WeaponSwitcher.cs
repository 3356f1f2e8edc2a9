/*
 * Swaps the player's current and secondary weapons on a Y press and animates the two weapon icons
 * trading places along an arc. Update starts a swap only when none is running, the game isn't
 * paused and a secondary weapon exists. The swapping flag blocks overlapping swaps until the
 * coroutine ends. Sprites are refreshed every frame from the weapon values.
 */
using UnityEngine;
using System.Collections;

public class WeaponSwitcher : MonoBehaviour {

    public SpriteRenderer weapon1, weapon2;
    public float swapTime;
    public float arcAmount;
    bool swapping = false;
    Vector3 wpn1Pos, wpn2Pos;
    Transform wpn1, wpn2;

    Zap gunScript;

    public Zap.Weapon referenceWeapons;
    public Sprite[] gunSprites;
	// Use this for initialization
	void Start () {
        wpn1 = weapon1.transform;
        wpn2 = weapon2.transform;
        wpn1Pos = weapon1.transform.localPosition;
        wpn2Pos = weapon2.transform.localPosition;
        gunScript = Player.instance.GetComponentInChildren<Zap>();
        if (Player.instance.GetComponent<PlayerMovement>().shmupMode)
        {
            gameObject.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (ReadControls.yPress && !swapping && !GameControl.paused && gunScript.secondaryWeapon != Zap.Weapon.none)
        {
            StartCoroutine(SwapAnim());
        }
        SetSprites();
    }

    IEnumerator SwapAnim()
    {
        swapping = true;

        Zap.Weapon temp = gunScript.secondaryWeapon;
        gunScript.secondaryWeapon = gunScript.currentWeapon;
        gunScript.currentWeapon = temp;

        // SetSprites gives each renderer the other's sprite, so starting each icon at the other's
        // slot keeps the images where they were before they glide home.
        wpn1.localPosition = wpn2Pos;
        wpn2.localPosition = wpn1Pos;

        float startTime = Time.time;
        while(Time.time <= startTime + swapTime)
        {
            float progress = Mathf.Clamp01((Time.time - startTime) / swapTime);

            wpn1.localPosition = Vector3.Lerp(wpn2Pos, wpn1Pos, progress);
            wpn2.localPosition = Vector3.Lerp(wpn1Pos, wpn2Pos, progress);

            Vector2 moveDir = (wpn1Pos - wpn2Pos);
            moveDir.y = -moveDir.y;
            // Sine of pi times progress is 0 at both ends and 1 at progress 0.5, so the sideways
            // push peaks mid-swap; with y negated, a separation of (2,1) pushes along (2,-1).
            float arcFactor = Mathf.Sin(Mathf.PI * progress);

            wpn1.localPosition -= (Vector3)moveDir * arcFactor * arcAmount;
            wpn2.localPosition += (Vector3)moveDir * arcFactor * arcAmount;

            yield return null;
        }

        // Snap to the home positions, since the last frame's progress may stop short of 1.
        wpn1.localPosition = wpn1Pos;
        wpn2.localPosition = wpn2Pos;

        swapping = false;
        yield return null;
    }

    void SetSprites()
    {
        // Weapon enum values index gunSprites directly, so the array order must match Zap.Weapon,
        // including none.
        weapon1.sprite = gunSprites[(int)gunScript.currentWeapon];
        weapon2.sprite = gunSprites[(int)gunScript.secondaryWeapon];
    }
}
