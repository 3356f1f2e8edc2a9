/*
 * Runs a boss's two speed-up stages off the boss health bar. When health first falls to each
 * threshold, it starts a dialogue cutscene and scales rotation speed, top speed and acceleration.
 * phase steps 0, 1, 2 so each stage fires once, and the object destroys itself at zero health only
 * after the second cutscene has ended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MelonHeadDialogue : MonoBehaviour
{
	public int speedUpAtHealth;
	public float speedUpAmt;
	public int secondSpeedUp;

	public SineRotate rotateScript;
	public FlyFollowPlayer followScript;

	public DialogueController.Dialogue[] firstScene;
	public DialogueController.Dialogue[] secondScene;

	private int phase = 0;
	void Update()
	{
		if (phase == 0 && UIBar.boss.CurrentValue <= speedUpAtHealth)
		{
			StartCoroutine(CutScene(firstScene));
			rotateScript.speed *= speedUpAmt;
			followScript.topSpeed *= speedUpAmt;
			// Acceleration scales by twice the factor: with speedUpAmt 1.5, top speed grows ×1.5
			// but acceleration ×3.
			followScript.acceleration *= speedUpAmt * 2;
			phase = 1;

		}

		// The follow script is off while a cutscene plays, so one big hit that passes both
		// thresholds plays the second scene only after the first has ended.
		if (phase == 1 && followScript.enabled && UIBar.boss.CurrentValue <= secondSpeedUp)
		{
			StartCoroutine(CutScene(secondScene));
			rotateScript.speed *= speedUpAmt;
			followScript.topSpeed *= speedUpAmt;
			followScript.acceleration *= speedUpAmt * 2;
			phase = 2;

		}

		if (phase == 2 && followScript.enabled && UIBar.boss.CurrentValue <= 0) Destroy(this.gameObject);

	}


	/// <summary>
	/// Stops the body and the follow script and holds the player in the cutscene state until the
	/// scene ends. The enabled checks in Update depend on this.
	/// </summary>
	IEnumerator CutScene(DialogueController.Dialogue[] scene)
	{
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		followScript.enabled = false;
		Player.instance.state = Player.State.Cutscene;
		yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(scene, .5f));
		Player.instance.state = Player.State.Normal;
		followScript.enabled = true;
	}

}
