/*
 * Loads saved accessibility and control options from PlayerPrefs into static fields on Awake. Each
 * setter takes an int, updates the matching static field and writes it back to PlayerPrefs at
 * once.
 */
using UnityEngine;

public class Accessibility : MonoBehaviour {
    private void Awake() {
        RetreiveValues();
    }

    public void SetNoFlicker(int noFlicker) {
        // Only 1 turns the option on; any other value turns it off.
        Options.noFlicker = noFlicker == 1;
        PlayerPrefs.SetInt("NoFlicker", Options.noFlicker ? 1 : 0);
    }

    public void SetScreenShake(int screenShake) {
        Options.screenShakeLevel = screenShake;
        PlayerPrefs.SetInt("ScreenShake", Options.screenShakeLevel);
    }

    public void SetAmmoMode(int ammoMode) {
        PickupWeapon.retroWeaponSwap = ammoMode == 1 ? true : false;
        PlayerPrefs.SetInt("PickupMode", PickupWeapon.retroWeaponSwap ? 1 : 0);
    }

    private void RetreiveValues() {
        Options.noFlicker = PlayerPrefs.GetInt("NoFlicker", 0) == 1 ? true : false;
        Options.screenShakeLevel = PlayerPrefs.GetInt("ScreenShake", 2);
        PickupWeapon.retroWeaponSwap = PlayerPrefs.GetInt("PickupMode", 0) == 1 ? true : false;
        GameControl.altAimMode = PlayerPrefs.GetInt("AltAimMode", 0) == 1 ? true : false;
        Debug.Log("Accessibility settings retreived");
    }
}
