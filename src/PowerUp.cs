/*
 * Pickup that grants health or armor on player contact and then removes itself, blinking while it
 * waits. At difficulty 4 or above, every type except healthBuff removes itself in Start unless
 * frenzy mode is on.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{
    //Public fields
    public PowerUpType powerUp;
    public AudioClip pickupSound;

    //Non-public fields
    private SpriteRenderer render;
    private bool brighten;

    private void Start() {
        render = GetComponent<SpriteRenderer>();
        if (Difficulty.difficultyLevel >= 4 && powerUp != PowerUpType.healthBuff && !GameControl.frenzyMode) {
            Destroy(gameObject);
        }

    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if (collision.collider.gameObject.tag == "Player" && Player.instance.state != Player.State.Dead) {
			Player.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(pickupSound);
            Player.instance.gameObject.SendMessage("Flash", 0.75f);

            GivePowerUp();

            Destroy(gameObject);
        }
    }

    private void Update() {
        render.color = brighten ? Color.white : Color.grey;
        brighten = Time.time % 1.05f > 1f;
    }

    private void GivePowerUp() {
		// The PlayerDamage lookup is only used by the armor cases.
		PlayerDamage playerDamage = Player.instance.GetComponentInChildren<PlayerDamage>();
        switch (powerUp) {
            case PowerUpType.healthBuff:
                // The health buff sets the bar's extended value to 10 and shakes the bar.
                UIBar.health.ExtendedValue = 10f;
                UIBar.health.GetComponent<PerlinShake>().intensity = 1f;
                break;
            case PowerUpType.fullArmour:
                // Full armor raises armor to at least 100 but never lowers it, so 200 stays 200.
                playerDamage.armor = Mathf.Max(playerDamage.armor, Mathf.Max(playerDamage.armor, 100));
                
				ArmorPercent.instance.GetComponent<PerlinShake>().intensity = 0.75f;
                break;
            case PowerUpType.doubleArmour:
                // Double armor sets 200 regardless of the current value.
                playerDamage.armor = 200;
                ArmorPercent.instance.GetComponent<PerlinShake>().intensity = 1f;
                break;
            case PowerUpType.halfArmor:
                // Half armor adds 50, capped at 100, without lowering existing armor: 70 becomes
                // 100, and 150 stays 150.
                playerDamage.armor = Mathf.Max(playerDamage.armor, Mathf.Min(playerDamage.armor + 50, 100));
                
                ArmorPercent.instance.GetComponent<PerlinShake>().intensity = 0.75f;
                break;
        }
    }

    //Internal enums
    public enum PowerUpType { healthBuff, fullArmour, doubleArmour, halfArmor }
}
