/*
 * Turns a patrol into a chase while the player is inside a triggerArea rectangle centred on this
 * creature: chaseSpeed, ledges ignored, faster animation. It faces the player once per entry,
 * after which patrol turning applies. Leaving restores normal speed, ledge checks and animation
 * speed 1.
 */
using UnityEngine;

public class ThermiteTermite : MonoBehaviour {
	public PatrolLeftright patrolScript;
	public Vector2 triggerArea;
	public float chaseSpeed;
	float normalSpeed;
	bool chasingPlayer;
	bool directionSet;
	public Animator anim;
	bool animSpedUp;
	public float fastAnimSpeed;

	void Awake () {
		normalSpeed = patrolScript.xSpeed;
	}

	void Update () {
		Rect area = new Rect();
		area.size = triggerArea;
		area.center = transform.position;
		chasingPlayer = area.Contains(Player.instance.transform.position);
		// With fallOffLedges set, PatrolLeftright skips its ledge ray, so a chase never turns
		// around on its own.
		patrolScript.fallOffLedges = chasingPlayer;
		patrolScript.xSpeed = chasingPlayer ? chaseSpeed : normalSpeed;

		if (chasingPlayer && !directionSet) {
			// Sign returns 1 for a zero difference, so a player at exactly the same x is chased
			// to the right.
			patrolScript.dir = (int)Mathf.Sign(Player.instance.transform.position.x - transform.position.x);
			directionSet = true;
		}

		if (directionSet && !chasingPlayer) {
			directionSet = false;
		}

		if (chasingPlayer && !animSpedUp) {
			anim.SetFloat("Speed",fastAnimSpeed);
			animSpedUp = true;
		} else if (!chasingPlayer && animSpedUp) {
			anim.SetFloat("Speed",1f);
			animSpedUp = false;
		}
	}
}
