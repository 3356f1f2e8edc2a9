/*
 * Runs a three-phase boss fight started by ActivateBoss. Health comes from the attached Enemy
 * component, and player control is suspended around each dialogue. In the first phase,
 * DaveSequence repeatedly rises to screenTopYPos, waits until the player is within smashDeadZone
 * horizontally, then drops under gravity, while Update steers the body toward the player whenever
 * isMoving is set. At helmetBreakHP the helmet shatters and slams speed up threefold. At
 * jawBreakHP the final form takes over and hovers near finalFormHeight above the player.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


	public class Dave : MonoBehaviour
	{
		public SpriteRenderer helmet;
		public SpriteRenderer brain;
		public SpriteRenderer jaw;
		public GameObject finalForm;
		
		public DialogueController.Dialogue[] openingScene;
		
		public float screenTopYPos;
		public float upSpeed;
		public float gravityScale;
		private float normalYPos;
		public AudioClip thudSound;
		
		public float xSpeed;
		public float xAccel;
		public bool isMoving;
		private float currentXSpeed;
		public float smashDeadZone;
		
		public DialogueController.Dialogue[] helmetBreakScene;
		public int lasersHP;
		public GameObject eyeSpawners;
		public int helmetBreakHP;
		public Rigidbody2D helmetChunk1;
		public Rigidbody2D helmetChunk2;
		public Vector2 chunk1Velocity;
		public Vector2 chunk2Velocity;
		public AudioClip helmetBreakScream;
		public AudioClip helmetBreakSound;
		
		public DialogueController.Dialogue[] jawBreakScene;
		public int jawBreakHP;
		public Collider2D normalCollider;
		public Collider2D finalCollider;
		public float finalFormHeight;
		
		private Enemy enemyScript;
		private PerlinShake shake;
		private AudioSource sounds;
		private Rigidbody2D body;
		public AudioClip bossMusic;
		
		public bool isFighting;

		private void Awake ()
		{
			enemyScript = GetComponent<Enemy>();
			shake = GetComponentInChildren<PerlinShake>();
			sounds = GetComponent<AudioSource>();
			body = GetComponent<Rigidbody2D>();
			
			// Resting height that MoveUp returns to after each slam and before the helmet break.
			normalYPos = transform.position.y;
			
			enemyScript.enabled = false;
		}
		
		
		private void Start ()
		{
			finalForm.SetActive(false);
		}
		
		
		private void Update ()
		{
			if (isFighting)
			{
				if (isMoving)
				{
					// Sign gives +1 or -1 toward the player, and MoveTowards changes the speed by
					// at most xAccel per second.
					int dir = (int) Mathf.Sign(Player.instance.transform.position.x - transform.position.x);
					currentXSpeed = Mathf.MoveTowards(currentXSpeed, xSpeed * dir, xAccel * Time.deltaTime);
				}
				else
				{
					currentXSpeed = 0;
				}
				
				body.velocity = new Vector2 (currentXSpeed, body.velocity.y);
				
				if (enemyScript.health <= 0)
				{
					isMoving = false;
					// This field is the scale Slam later applies to the body, not the body's
					// current setting.
					gravityScale = 0f;
				}
			}
		}
		
		
		public void ActivateBoss ()
		{
			isFighting = true;
			StartCoroutine(DaveSequence());
			enemyScript.enabled = true;
		}
		

		private IEnumerator DaveSequence ()
		{
			GetComponent<BossHealthBar>().enabled = true;
			Player.instance.state = Player.State.Cutscene;
			yield return new WaitForSeconds(2);
			yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(openingScene));
			Player.instance.state = Player.State.Normal;
			
			MusicPlayer.instance.Play(bossMusic, true);
			
			// Each loop is one full slam. The eye spawners are switched on once, after the first
			// slam that ends with health at or below lasersHP.
			while (enemyScript.health > helmetBreakHP)
			{
				yield return StartCoroutine(Slam());
				if (enemyScript.health <= lasersHP && !eyeSpawners.activeSelf)
				{
					eyeSpawners.SetActive(true);
				}
			}
			
			Player.instance.state = Player.State.Cutscene;
			eyeSpawners.SetActive(false);
			body.velocity = Vector2.zero;
			body.gravityScale = 0;
			isMoving = false;
			yield return StartCoroutine(MoveUp(normalYPos, true));
			shake.intensity = 0.5f;
			yield return new WaitForSeconds(0.5f);
			sounds.PlayOneShot(helmetBreakScream);
			shake.intensity = 1f;
			yield return new WaitForSeconds(1f);
			shake.intensity = 0f;
			sounds.PlayOneShot(helmetBreakSound);
			helmetChunk1.gameObject.SetActive(true);
			helmetChunk2.gameObject.SetActive(true);
			helmetChunk1.transform.parent = null;
			helmetChunk2.transform.parent = null;
			helmetChunk1.velocity = transform.InverseTransformDirection(chunk1Velocity);
			helmetChunk2.velocity = transform.InverseTransformDirection(chunk2Velocity);
			helmet.enabled = false;
			brain.enabled = true;
			
			yield return new WaitForSeconds(0.5f);
			
			yield return StartCoroutine(DialogueController.instance.PlayDialogue(helmetBreakScene[0]));
			// DaveMad shakes the boss during the second helmet line and is stopped when that line
			// ends, even if its own timings have not run out.
			Coroutine DaveMadCo = StartCoroutine(DaveMad());
			yield return StartCoroutine(DialogueController.instance.PlayDialogue(helmetBreakScene[1]));
			StopCoroutine(DaveMadCo);
			
			yield return new WaitForSeconds(0.5f);
			Player.instance.state = Player.State.Normal;
			
			// Chasing and slams are three times faster in the brain phase; both values are divided
			// back by 3 once the final form begins.
			xSpeed *= 3;
			xAccel *= 3;
			while (enemyScript.health > jawBreakHP)
			{
				yield return StartCoroutine(Slam(fast: true));
			}
			
			brain.enabled = false;
			jaw.enabled = false;
			finalForm.SetActive(true);
			normalCollider.enabled = false;
			finalCollider.enabled = true;
			
			body.velocity = Vector2.zero;
			isMoving = false;
			
			Player.instance.state = Player.State.Cutscene;
			yield return new WaitForSeconds(1);
			yield return StartCoroutine(DialogueController.instance.PlayDialogueScene(jawBreakScene));
			Player.instance.state = Player.State.Normal;
			isMoving = true;
			body.gravityScale = 0;
			xSpeed /= 3;
			xAccel /= 3;
			finalForm.GetComponentInChildren<Spawner>().active = true;
			
			// Vertical speed eases toward -upSpeed while the boss is above the player plus
			// finalFormHeight, and toward +upSpeed otherwise, changing by at most 5 per second, so
			// the boss bobs around that height.
			float ySpeed = 0;
			float yAccel = 5;
			while (enemyScript.health > 0)
			{
				if (transform.position.y > Player.instance.transform.position.y + finalFormHeight)
				{
					ySpeed = Mathf.MoveTowards(ySpeed, -upSpeed, yAccel * Time.deltaTime);
				}
				else
				{
					ySpeed = Mathf.MoveTowards(ySpeed, upSpeed, yAccel * Time.deltaTime);
				}
				
				body.velocity = new Vector2(body.velocity.x, ySpeed);
				
				yield return null;
			}
			
			isMoving = false;
			
		}
		
		private IEnumerator Slam (bool fast = false)
		{
			isMoving = true;
			yield return StartCoroutine(MoveUp(screenTopYPos, fast));
			while (Mathf.Abs(Player.instance.transform.position.x - transform.position.x) > smashDeadZone)
			{
				yield return null;
			}
			
			isMoving = false;
			shake.intensity = 0.5f;
			yield return new WaitForSeconds(fast ? 0.1f : 0.5f);
			shake.intensity = 0f;
			
			// Applying gravityScale starts the drop. The 0.05 second wait lets downward velocity
			// build before the loop below watches for it to stop.
			body.gravityScale = gravityScale;
			yield return new WaitForSeconds(0.05f);
			
			while (body.velocity.y < 0)
			{
				yield return null;
			}
			
			// The landing shake, the thud and the return to normalYPos happen only while the boss
			// still has health.
			if (enemyScript.health > 0)
			{
				ScreenShake.preset = ScreenShake.Presets.BigLanding;
				sounds.PlayOneShot(thudSound);
				yield return new WaitForSeconds(fast ? 0.4f : 1);
				body.gravityScale = 0;
				isMoving = true;
				yield return StartCoroutine(MoveUp(normalYPos, fast));
			}
		}
		
		
		private IEnumerator MoveUp (float yPos, bool fast = false)
		{
			// Upward speed doubles when fast. The loop ends on the first frame the boss is found
			// at or above yPos, and vertical velocity is then zeroed.
			while (transform.position.y < yPos)
			{
				body.velocity = new Vector2(body.velocity.x, fast ? (upSpeed * 2) : upSpeed);
				transform.position = new Vector3(transform.position.x, Mathf.Min(transform.position.y, yPos), 0);
				yield return null;
			}
			
			body.velocity = new Vector2 (body.velocity.x, 0);
		}
		
		
		private IEnumerator DaveMad ()
		{
			// Intensity changes span 7.25 seconds: 3.75 s still, then 0.25, then 1.5 together with
			// a screen shake, then 0.4, then off.
			yield return new WaitForSeconds(3.75f);
			shake.intensity = 0.25f;
			yield return new WaitForSeconds(1.5f);
			ScreenShake.shake = new Vector3(0.3f, 50, 1.25f);
			shake.intensity = 1.5f;
			yield return new WaitForSeconds(1.5f);
			shake.intensity = 0.4f;
			yield return new WaitForSeconds(0.5f);
			shake.intensity = 0f;
		}
	}
