/*
 * Drives a walking, spinning, flying boss by integrating its own velocity in Update and clamping
 * the position to groundHeight..20 and xMin..xMax. FourArmsSequence waits for the opening landing,
 * plays a scissors attack and the intro dialogue, then picks random attacks while the player is
 * within 8 units and walks toward the player otherwise. Once health falls to spinAtHealth, it adds
 * spin and helicopter moves. Attack coroutines raise movingOverride to halt walking, while the
 * public methods toggle walking, flight and sounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


	public class FourArms : MonoBehaviour
	{
		public float xSpeed;
		public float xAccel;
		private bool moving;
		private bool movingOverride;
		public int dir = -1;
		public float ySpeed;
		public float yAccel;
		public float gravity;
		public float maxGravity;
		public float flyHeight;
		public float groundHeight;
		
		private Vector3 velocity;
		private Animator animator;
		private bool flying;
		private bool falling;
		private bool flyMoving;
		
		public AudioClip swordSound;
		public AudioClip swordSound2;
		public AudioClip landSound;
		public AudioClip helicopterSound;
		public AudioClip spinSound;
		
		public Enemy enemyScript;
		public AudioSource sounds;
		
		public int spinAtHealth;
		private bool isActive;
		
		public int xMin;
		public int xMax;
		
		public DialogueController.Dialogue[] openingScene;
		
		
		private void Awake ()
		{
			animator = GetComponent<Animator>();
		}
		
		
		private void Start ()
		{
			StartCoroutine(FourArmsSequence());
		}
		
		
		private void Update ()
		{
			// Walking speed ramps toward xSpeed in dir at xAccel per second. With walking off or
			// overridden, it decays toward zero at half that rate.
			if (moving && !movingOverride)
			{
				velocity.x = Mathf.MoveTowards(velocity.x, xSpeed * dir, xAccel * Time.deltaTime);
			}
			else
			{
				velocity.x = Mathf.MoveTowards(velocity.x, 0, (xAccel / 2) * Time.deltaTime);
			}
			
			// While flying, the walking result is replaced: the boss chases the player at three
			// times xSpeed, or holds still when flyMoving is off.
			if (flying)
			{
				if (flyMoving)
				{
					// This local dir shadows the field and only steers flight.
					int dir = Player.instance.transform.position.x > transform.position.x ? 1 : -1;
					velocity.x = Mathf.MoveTowards(velocity.x, xSpeed * dir * 3, xAccel * Time.deltaTime);
				}
				
				if (!flyMoving)
				{
					velocity.x = 0;
				}
			}
			
			// Rise toward ySpeed when flying below flyHeight; otherwise fall toward -maxGravity
			// while above the ground; otherwise stop vertically.
			if (flying && transform.position.y < flyHeight)
			{
				velocity.y = Mathf.MoveTowards(velocity.y, ySpeed, yAccel * Time.deltaTime);
			}
			else if (transform.position.y > groundHeight)
			{
				velocity.y = Mathf.MoveTowards(velocity.y, -maxGravity, gravity * Time.deltaTime);
			}
			else
			{
				velocity.y = 0;
			}
			
			Vector3 pos = transform.position;
			pos += velocity * Time.deltaTime;
			pos.y = Mathf.Clamp(pos.y, groundHeight, 20);
			pos.x = Mathf.Clamp(pos.x, xMin, xMax);
			transform.position = pos;
			
			animator.SetBool("Flying", transform.position.y > groundHeight && isActive);
			
			// falling is set at the start of the sequence and by HelicopterOff, so the landing
			// trigger, shake and sound fire once per descent.
			if (falling && transform.position.y <= groundHeight)
			{
				animator.SetTrigger("Land");
				falling = false;
				ScreenShake.preset = ScreenShake.Presets.Stomp;
				sounds.pitch = 1f;
				sounds.PlayOneShot(landSound);
			}
			
			// Facing only changes while the boss is not walking, and only when the player is more
			// than 5 units to one side, which stops it flipping when the player is close.
			if (!moving)
			{
				if (Player.instance.transform.position.x > transform.position.x + 5)
				{
					dir = 1;
					animator.SetInteger("Dir", dir);
				}
				else if (Player.instance.transform.position.x < transform.position.x - 5)
				{
					dir = -1;
					animator.SetInteger("Dir", dir);
				}
			}
		}
		
		
		private IEnumerator FourArmsSequence ()
		{
			Player.instance.state = Player.State.Cutscene;
			falling = true;
			// Waits for Update to detect the first landing, which clears falling.
			while (falling)
			{
				yield return null;
			}
			yield return new WaitForSeconds(1);
			yield return StartCoroutine(Scissors());
			yield return new WaitForSeconds(1);
			yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(openingScene));
			Player.instance.state = Player.State.Normal;
			isActive = true;
			animator.SetBool("Moving", true);
			yield return new WaitForSeconds(1);
			
			while (enemyScript.health > spinAtHealth)
			{
				if (Mathf.Abs(Player.instance.transform.position.x - transform.position.x) > 8)
				{
					movingOverride = false;
					animator.SetBool("Moving", true);
				}
				else
				{
					// Random.Range with ints excludes 3, so Scissors is picked two times in three
					// and Chop one time in three.
					switch (Random.Range(0, 3))
					{
						case 0:
							yield return StartCoroutine(Scissors());
							break;
						case 1:
							yield return StartCoroutine(Scissors());
							break;
						case 2:
							yield return StartCoroutine(Chop());
							break;
					}
					movingOverride = false;
				}
				yield return null;
			}
			
			animator.SetBool("Moving", true);
			yield return StartCoroutine(Spin());
			yield return StartCoroutine(Scissors());
			animator.SetBool("Moving", false);
			velocity.x = 0;
			yield return StartCoroutine(Helicopter());
			
			while (enemyScript.health > 0)
			{
				// Beyond 20 units the boss flies, between 8 and 20 it walks, and within 8 it draws
				// one of five equally likely moves.
				if (Mathf.Abs(Player.instance.transform.position.x - transform.position.x) > 20)
				{
					yield return StartCoroutine(StopLegs());
					velocity.x = 0;
					yield return StartCoroutine(Helicopter());
				}
				else if (Mathf.Abs(Player.instance.transform.position.x - transform.position.x) > 8)
				{
					movingOverride = false;
					animator.SetBool("Moving", true);
				}
				else
				{
					int rand = Random.Range(0, 5);
					switch (rand)
					{
						case 0:
							yield return StartCoroutine(Scissors());
							break;
						case 1:
							yield return StartCoroutine(Scissors());
							break;
						case 2:
							yield return StartCoroutine(Chop());
							break;
						case 3:
							animator.SetBool("Moving", true);
							yield return StartCoroutine(Spin());
							break;
						case 4:
							animator.SetBool("Moving", false);
							velocity.x = 0;
							yield return StartCoroutine(Helicopter());
							break;
					}
					movingOverride = false;
				}
				
				yield return null;
			}
		}
		
		
		private IEnumerator Chop (bool bothSides = false)
		{
			// Attacks set movingOverride so the walking branch in Update decays instead of
			// accelerating, and clear it when their wait ends.
			movingOverride = true;
			yield return StartCoroutine(StopLegs());
			animator.SetTrigger(bothSides ? "Chop Both Sides" : "Chop");
			yield return new WaitForSeconds(1.6f);
			movingOverride = false;
		}
		
		
		private IEnumerator Scissors ()
		{
			movingOverride = true;
			animator.SetBool("Moving", false);
			yield return null;
			animator.SetTrigger("Scissors");
			yield return new WaitForSeconds(1.8f);
			movingOverride = false;
		}
		
		
		private IEnumerator Spin ()
		{
			// Spin holds still for 3 seconds, lets the boss walk for 4.5 seconds, then halts it
			// again for 3; about 10.6 seconds counting StopLegs.
			movingOverride = true;
			yield return StartCoroutine(StopLegs());
			animator.SetTrigger("Spin");
			yield return new WaitForSeconds(3);
			movingOverride = false;
			animator.SetBool("Moving", true);
			yield return new WaitForSeconds(4.5f);
			movingOverride = true;
			animator.SetBool("Moving", false);
			yield return new WaitForSeconds(3);
		}
		
		
		private IEnumerator Helicopter ()
		{
			movingOverride = true;
			yield return StartCoroutine(StopLegs());
			animator.SetTrigger("Helicopter");
			yield return new WaitForSeconds(12f);
			movingOverride = false;
		}
		
		
		private IEnumerator StopLegs ()
		{
			// moving clears at once, but the animator flag and movingOverride change only after
			// 0.125 seconds.
			moving = false;
			yield return new WaitForSeconds(0.125f);
			animator.SetBool("Moving", false);
			movingOverride = true;
		}
		
		
		public void HelicopterOn ()
		{
			flying = true;
			falling = false;
		}
		
		
		/// <summary>
		/// Marking the boss as falling lets Update play the landing once it reaches groundHeight.
		/// </summary>
		public void HelicopterOff ()
		{
			flying = false;
			falling = true;
		}
		
		
		public void Walk ()
		{
			moving = true;
		}
		
		
		public void StopWalking ()
		{
			moving = false;
		}
		
		
		public void FlyMoving ()
		{
			flyMoving = true;
		}
		
		
		public void FlyStill ()
		{
			flyMoving = false;
		}
		
		
		public void SwordSound ()
		{
			sounds.pitch = Random.Range(0.9f, 1.1f);
			sounds.clip = swordSound;
			sounds.Play();
		}
		
		
		public void SwordSound2 ()
		{
			sounds.pitch = Random.Range(1.1f, 1.3f);
			sounds.clip = swordSound2;
			sounds.Play();
		}
		
		
		public void SpinSound ()
		{
			StartCoroutine(SpinSoundCo());
		}
		
		
		private IEnumerator SpinSoundCo ()
		{
			// Plays 18 sounds with the gap shrinking by 6.6% each time, floored at 0.2 seconds
			// (0.3 reaches the floor after 6 steps), then 7 sounds with the gap growing by 6.6%.
			// Pitch returns to 1 at the end.
			float secondsWait = 0.3f;
			for (int i = 0; i < 18; i++)
			{
				sounds.pitch = Random.Range(0.9f, 1.4f);
				sounds.PlayOneShot(spinSound);
				yield return new WaitForSeconds(secondsWait);
				secondsWait = Mathf.Max(secondsWait * 0.934f, 0.2f);
			}
			
			for (int i = 0; i < 7; i++)
			{
				sounds.pitch = Random.Range(0.9f, 1.4f);
				sounds.PlayOneShot(spinSound);
				yield return new WaitForSeconds(secondsWait);
				secondsWait *= 1.066f;
			}
			
			sounds.pitch = 1f;
		}
		
		
		public void HelicopterSound ()
		{
			StartCoroutine(HelicopterSoundCo());
		}
		
		
		private IEnumerator HelicopterSoundCo ()
		{
			// Uses the same ramp as the spin sound, with 14 speeding and 6 slowing plays and a
			// higher pitch range during the speeding part.
			float secondsWait = 0.3f;
			for (int i = 0; i < 14; i++)
			{
				sounds.pitch = Random.Range(1.1f, 1.6f);
				sounds.PlayOneShot(helicopterSound);
				yield return new WaitForSeconds(secondsWait);
				secondsWait = Mathf.Max(secondsWait * 0.934f, 0.2f);
			}
			
			for (int i = 0; i < 6; i++)
			{
				sounds.pitch = Random.Range(0.9f, 1.4f);
				sounds.PlayOneShot(helicopterSound);
				yield return new WaitForSeconds(secondsWait);
				secondsWait *= 1.066f;
			}
			
			sounds.pitch = 1f;
		}
	}
