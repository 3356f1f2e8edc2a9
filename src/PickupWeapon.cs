/*
 * Weapon pickup that, on player contact, plays a sound, flashes the player, equips its weapon in
 * the Zap component and then removes itself. It also blinks while waiting to be collected.
 */
using UnityEngine;

public class PickupWeapon : MonoBehaviour
{
    //Public fields
    public Zap.Weapon weaponType;
    public AudioClip pickupSound;
    public static bool retroWeaponSwap = false;

    //Non-public fields
    private SpriteRenderer render;
    private bool brighten;
    private Zap gunScript;

    private void Start() {
        render = GetComponent<SpriteRenderer>();
        gunScript = Player.instance.GetComponentInChildren<Zap>();
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if (collision.collider.gameObject.tag == "Player" && Player.instance.state != Player.State.Dead) {

            Player.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(pickupSound);
            Player.instance.gameObject.SendMessage("Flash", 0.75f);

            if (gunScript.currentWeapon != weaponType) {
                // Normally the old current weapon always becomes the secondary. With
                // retroWeaponSwap, the secondary is kept unless it is empty or equal to the picked
                // weapon; in those cases the old current weapon takes its place.
                if (!retroWeaponSwap || gunScript.secondaryWeapon == Zap.Weapon.none) {
                    gunScript.secondaryWeapon = gunScript.currentWeapon;
                }
                if (retroWeaponSwap && gunScript.secondaryWeapon == weaponType) {
                    gunScript.secondaryWeapon = gunScript.currentWeapon;
                }

                gunScript.currentWeapon = weaponType;
            }

            Destroy(gameObject);
        }
    }

    private void Update() {
        render.color = brighten ? Color.white : Color.grey;
        // brighten is true for the last 0.05 s of each 1.05 s cycle, so the item shows white
        // briefly once per cycle; the color lags the flag by one frame.
        brighten = Time.time % 1.05f > 1f;
    }
}
