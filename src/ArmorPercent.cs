/*
 * Shows the player's armor as a three-digit percentage, read from PlayerDamage each frame and
 * tinted by a colour sampled from a gradient.
 */
using UnityEngine;

public class ArmorPercent : MonoBehaviour {
	StaticText counterText;
    PlayerDamage damageScript;
	public Gradient gradient;

	public static ArmorPercent instance;

	void Start () {
        counterText = GetComponent<StaticText>();
		damageScript = Player.instance.GetComponentInChildren<PlayerDamage>();

        instance = this;
	}

	void Update () {
		// Armor is halved onto the gradient, so 100 armor samples 0.5 and 200 samples 1.0.
		Color g = gradient.Evaluate((damageScript.armor/100f)/2f);
		string rgb = g.r + "," + g.g + "," + g.b;
		counterText.Text =  "[COLOR:" + rgb + "]" + damageScript.armor.ToString("000") + "%";
	}
}
