/*
 * Shows and hides a muzzle flash sprite, choosing an animator colour index from the parent Zap's
 * current weapon. Each Show and Hide is passed on to an optional partner flash so paired flashes
 * stay in step.
 */
using UnityEngine;

public class Muzzleflash : MonoBehaviour {

	private SpriteRenderer render;
	private Animator anim;
	private Zap zapScript;
	public Muzzleflash partner;

	public void Awake() {
		render = GetComponent<SpriteRenderer>();
		anim = GetComponent<Animator>();
		// Awake needs a Zap on the parent object, because Show reads its weapon.
		zapScript = transform.parent.GetComponent<Zap>();
		Hide();
	}

	/// <summary>
	/// Null checks are needed because a partner's Hide can run before its own Awake.
	/// </summary>
	public void Hide() {
		if (render != null) {
			render.enabled = false;
		}
		if (anim != null) {
			anim.enabled = false;
		}
		if (partner != null) {
			partner.Hide();
		}
	}

	public void Show() {
		render.enabled = true;
		anim.enabled = true;
		// Spread shot sets Colour 1, laser sets 2, and any other weapon sets 0.
		if (zapScript.currentWeapon == Zap.Weapon.spreadShot) {
			anim.SetInteger("Colour", 1);
		} else if (zapScript.currentWeapon == Zap.Weapon.laser) {
			anim.SetInteger("Colour", 2);
		} else {
			anim.SetInteger("Colour", 0);
		}
		if (partner != null) {
			partner.Show();
		}
	}
}
