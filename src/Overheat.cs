/*
 * Turns the shared heat bar's level into animator, shake and voice warnings each frame, and
 * damages the player when the gun blows up.
 */
using UnityEngine;

public class Overheat : MonoBehaviour {

	public GameObject explosion;
	public Transform explosionPoint;
	private PlayerDamage playerDamage;
	private Zap zap;
	public float redWarningPeriod;
	private Animator anim;
	public AudioSource alarm;
	private bool saidUhOh;
	private PerlinShake shakeHeatBar;

	void Start () {
		playerDamage = transform.parent.GetComponentInChildren<PlayerDamage>();
		zap = GetComponent<Zap>();
		anim = GetComponent<Animator>();
		shakeHeatBar = UIBar.heat.GetComponent<PerlinShake>();
	}
	
	void Update () {
		float redWarningStart = UIBar.heat.barSize - redWarningPeriod;
		// redPhase is 0 where the red zone starts and 1 at a full bar; e.g. barSize 100 and period
		// 20 put a value of 90 at 0.5.
		float redPhase = (UIBar.heat.CurrentValue - redWarningStart) / redWarningPeriod;
		anim.SetFloat("Heat", redPhase);
		anim.SetBool("Burnout", zap.overheating);
		// Shake starts above phase 0.25 and reaches 1.2 at a full bar.
		shakeHeatBar.intensity = Mathf.Clamp01(redPhase - 0.25f) * 1.6f;
		if (redPhase >= 0.55f && !saidUhOh) {
			Grunts grunts = transform.parent.GetComponentInChildren<Grunts>();
			grunts.Yell(grunts.uhOh);
			saidUhOh = true;
		}
		// The yell re-arms only once heat falls back to the start of the red zone.
		if (saidUhOh && redPhase <= 0) {
			saidUhOh = false;
		}
	}

	public void BlowUpGun() {
		Instantiate(explosion, explosionPoint.position, Quaternion.identity);
		playerDamage.TakeDamage(3, false);
	}
}
