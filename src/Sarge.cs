/*
 * Runs a walking boss. Start launches one scripted sequence of coroutines, while Update turns the
 * moving, charging and dirOfMovement flags into smooth horizontal motion and tracks which side the
 * player is on. The sequence opens with a cutscene, then cycles random attacks in stages set by
 * health: below chargeAtHealth charges join, and below addMissilesAtHealth the doom cannons unfold
 * and join too. Attacks move the boss by awaiting MoveToPosition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sarge : MonoBehaviour
{
	public float topSpeed;
	public float chargeSpeed;
	public float acceleration;
	public float deceleration;
	/// <summary>
	/// Signed velocity along x; negative means moving left.
	/// </summary>
	private float currentSpeed;

	public float chargeWindupTime;
	public float chargeOvershoot;
	public float favouredDistance;
	public float backupDistance;

	private Animator animator;
	private float preferredXPos;
	private int dirOfMovement = -1;
	private int dirToPlayer = -1;


	public AudioClip bossMusic;
	public Enemy enemyScript;
	public AudioClip[] dashLines;
	public AudioClip[] bombsLines;


	public int chargeAtHealth;
	public DialogueController.Dialogue[] chargeScene;

	public int addMissilesAtHealth;
	public DialogueController.Dialogue[] extraDialogue1;
    public DialogueController.Dialogue[] cannonScenePt1;
    public AudioClip cannonActivateSound;
    public DialogueController.Dialogue[] cannonScenePt2, cannonScenePt3;

    public Transform leftCannon, rightCannon;
	public GameObject doomCannonProjectile;
	public Transform[] doomCannonSpawners;
	public Transform torso;
	public AudioClip[] doomCannonLines;
	public AudioClip doomCannonSound;
	public AudioSource sounds;

	public float startPos;

	private Rigidbody2D[] rigidbodies;
	
	private bool moving;
	private bool charging;

	//Start cutscené
	public DialogueController.Dialogue sparkyLine;
	public DialogueController.Dialogue[] openingScene;

    // Start is called before the first frame update
    void Start()
    {
		animator = GetComponent<Animator>();
		StartCoroutine(SargeSequence());
		rigidbodies = GetComponentsInChildren<Rigidbody2D>();
		leftCannon.gameObject.SetActive(false);
		rightCannon.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
		float targetSpeed = charging ? chargeSpeed : topSpeed;
		float accelerate = charging ? acceleration * 15 : acceleration;

		// Speed eases toward targetSpeed in dirOfMovement while moving, and toward 0 at
		// deceleration otherwise. With acceleration 10, a charge accelerates at 150 units per
		// second squared.
		currentSpeed = Mathf.MoveTowards(currentSpeed, moving ? targetSpeed * dirOfMovement : 0, (moving ? accelerate : deceleration) *Time.deltaTime);
		transform.position += Vector3.right * currentSpeed * Time.deltaTime;

		// Scaled by topSpeed and negated, so walking left at full speed gives 1 and a charge can
		// exceed it.
		animator.SetFloat("Speed", -(currentSpeed / topSpeed));
		animator.SetBool("Walking", moving || Mathf.Abs(currentSpeed) > .1f);

		//Setting value for direction of player incase we need it for an attack => also setting individual attacks to use suitable positonings
		if (transform.position.x > Player.instance.transform.position.x) dirToPlayer = -1;
		else if (transform.position.x < Player.instance.transform.position.x) dirToPlayer = 1;

		// favouredDistance from the player on Sarge's own side: with the player at 0, Sarge at 5
		// and favouredDistance 6, this gives 6.
		preferredXPos = Player.instance.transform.position.x + favouredDistance * -dirToPlayer;
    }

	private IEnumerator SargeSequence()
	{
		Player.instance.state = Player.State.Cutscene;
		yield return new WaitForSeconds(.5f);
        float startTime = Time.time;
        //Start dialogue wims his line
        StartCoroutine(DialogueController.instance.PlayDialogue(sparkyLine, false));
		//Run to position
		yield return StartCoroutine(MoveToPosition(startPos));
		//wait for rest of line
		while (Time.time < startTime + 3.4f)
		{
			yield return null;
		}
		StartCoroutine(SleepRigidbodies(2));
		yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(openingScene, .5f));

		MusicPlayer.instance.Play(bossMusic, true);
		Player.instance.state = Player.State.Normal;
		// Moves favouredDistance to the right of the player, whichever side Sarge is on.
		yield return StartCoroutine(MoveToPosition(Player.instance.transform.position.x + favouredDistance));
		yield return StartCoroutine(FireCannon());
		yield return StartCoroutine(MoveToPosition(Player.instance.transform.position.x + favouredDistance));

        // Health gates the stages. Each loop runs one whole attack, so a threshold is noticed only
        // after the current attack ends.
        while (enemyScript.health > chargeAtHealth)
		{
			yield return StartCoroutine(RandomizeAttacks(2));
		}
		Player.instance.state = Player.State.Cutscene;
		yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(chargeScene, .5f));
		
        Player.instance.state = Player.State.Normal;
		yield return StartCoroutine(Charge());
        while (enemyScript.health > addMissilesAtHealth)
        {
            yield return StartCoroutine(RandomizeAttacks(3));
        }

        yield return StartCoroutine(ActivateDoomCannons());
		yield return StartCoroutine(MoveToPosition(preferredXPos));
		yield return StartCoroutine(FireDoomCannons());

        while (enemyScript.health > 0)
        {
            yield return StartCoroutine(RandomizeAttacks(4));
        }

    }

	private IEnumerator RandomizeAttacks(int level)
	{
		// Within 3 units of the player, it first charges if already in the charge stage, or else
		// retreats to preferredXPos, and then still picks an attack.
		if (Mathf.Abs(Player.instance.transform.position.x - transform.position.x) <= 3)
		{
			if (enemyScript.health <= chargeAtHealth)
			{
				yield return StartCoroutine(Charge());
			}
			else
			{
				yield return StartCoroutine(MoveToPosition(preferredXPos));
			}
		}

		// level caps the choices: 2 gives cannon or reposition, 3 adds the charge, and 4 adds the
		// doom cannons.
		switch (Random.Range(0, level))
		{
			case 0:
                yield return StartCoroutine(FireCannon());
				
				break;
			case 1:
				yield return StartCoroutine(MoveToPosition(preferredXPos));
				break;
			case 2:
				yield return StartCoroutine(Charge());
				break;
			case 3:
				yield return StartCoroutine(FireDoomCannons());
				break;
		}
	}

	private IEnumerator MoveToPosition(float xPosition)
	{
		// Direction is taken before the target is clamped to 11.5 units either side of the camera
		// centre. Mathf.Sign(0) is 1, so a target equal to the current x counts as reached at
		// once.
		dirOfMovement = (int)Mathf.Sign(xPosition - transform.position.x);

		xPosition = Mathf.Clamp(xPosition, Camera.main.transform.position.x - 11.5f, Camera.main.transform.position.x + 11.5f);

		moving = true;
		bool arrived = false;
		// Arrival means reaching or passing the target. moving is then cleared and Update
		// decelerates, so the boss slides a little past it.
		while (!arrived)
		{
			if (dirOfMovement == -1 && transform.position.x <= xPosition) arrived = true;
			if (dirOfMovement == 1 && transform.position.x >= xPosition) arrived = true;

			yield return null;
		}
		moving = false;
	}

	private IEnumerator Charge()
	{
        // Backs off to backupDistance on its own side of the player. It then winds up and runs at
        // chargeSpeed to chargeOvershoot past the player's position at that moment.
        yield return StartCoroutine(MoveToPosition(Player.instance.transform.position.x + backupDistance * -dirToPlayer));
        //Sound effect
        //Animation 
        if (Random.Range(0, 100) <= 50) sounds.PlayOneShot(dashLines[Random.Range(0, dashLines.Length)]);

		animator.SetInteger("Dir", dirToPlayer);
		animator.SetTrigger("WindUp");
		yield return new WaitForSeconds(chargeWindupTime);

		charging = true;

		yield return StartCoroutine(MoveToPosition(Player.instance.transform.position.x + chargeOvershoot * dirToPlayer));

		charging = false;
	}


	private IEnumerator FireCannon()
	{
		moving = false;
		// Fires only from a standstill: moving is cleared and the loop waits for Update to bring
		// currentSpeed to 0. The cannon is forced toward the player for the 2 s of the attack,
		// then returned to its own tracking.
		while (Mathf.Abs(currentSpeed) > 0)
		{
			yield return null;
		}

		SargeCannonRotate cannonControl = GetComponentInChildren<SargeCannonRotate>();
		cannonControl.forceDir = dirToPlayer;

		if (Random.Range(0, 100) <= 50) sounds.PlayOneShot(bombsLines[Random.Range(0, bombsLines.Length)]);

		animator.SetInteger("Dir", dirToPlayer);
		animator.SetTrigger("FireCannon");
        //Animate atthack
        yield return new WaitForSeconds(2);
		cannonControl.forceDir = 0;
	}
	private IEnumerator ActivateDoomCannons()
	{
		Player.instance.state = Player.State.Cutscene;
        yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(extraDialogue1, 0));
        yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(cannonScenePt1, 0));

        StartCoroutine(SleepRigidbodies(2));
        leftCannon.gameObject.SetActive(true);
		rightCannon.gameObject.SetActive(true);
		sounds.PlayOneShot(cannonActivateSound);

		// Both cannons swing from 160° to 0° at 500° per second, about 0.32 s, the right one
		// mirrored. They are then set exactly to 0.
		float angle = 160;
		while (angle > 0)
		{
			leftCannon.localEulerAngles = new Vector3(leftCannon.localEulerAngles.x, leftCannon.localEulerAngles.y, angle);
			rightCannon.localEulerAngles = new Vector3(leftCannon.localEulerAngles.x, rightCannon.localEulerAngles.y, -angle);
			angle -= 500 * Time.deltaTime;
			yield return null;
		}
		leftCannon.localEulerAngles = new Vector3(leftCannon.localEulerAngles.x, leftCannon.localEulerAngles.y, 0);
		rightCannon.localEulerAngles = new Vector3(leftCannon.localEulerAngles.x, rightCannon.localEulerAngles.y, 0);

		yield return new WaitForSeconds(.125f);
		yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(cannonScenePt2, 0));
		// The pain animation plays alongside the first line of cannonScenePt3; only that line is
		// shown.
		StartCoroutine(PainReceptors());
		yield return StartCoroutine(DialogueController.instance.PlayDialogue(cannonScenePt3[0], false));

        yield return new WaitForSeconds(.5f);
        Player.instance.state = Player.State.Normal;
    }
	private IEnumerator PainReceptors()
	{
		//animate pain
		animator.SetTrigger("Death");
        yield return new WaitForSeconds(.85f);
        animator.SetTrigger("Return");
	}
	private IEnumerator FireDoomCannons()
	{
        // Here 91 of 100 draws play a line.
        if (Random.Range(0, 100) <= 90)
        {
            sounds.PlayOneShot(doomCannonLines[Random.Range(0, doomCannonLines.Length)]);
        }
        yield return new WaitForSeconds(.5f);
		foreach (Transform t in doomCannonSpawners)
		{
			//Fire/lob both sides
			Vector3 newRot = Vector3.zero;
			// Shots face 0° when the torso's y rotation is 180, and 180° otherwise. Spawners fire
			// 0.2 s apart, then 3 s pass before the next attack.
			newRot.z = torso.eulerAngles.y == 180 ? 0 : 180;
			Instantiate(doomCannonProjectile, t.position, Quaternion.Euler(newRot));
			sounds.PlayOneShot(doomCannonSound);
			yield return new WaitForSeconds(.2f);
		}
		yield return new WaitForSeconds(3);
	}

	/// <summary>
	/// Puts every child Rigidbody2D to sleep after waitTime; it is started alongside dialogue.
	/// </summary>
	private IEnumerator SleepRigidbodies(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		foreach (Rigidbody2D rb in rigidbodies)
		{
			rb.Sleep();
			Debug.Log(rb + " Sleeps.");
		}
	}
	
}
