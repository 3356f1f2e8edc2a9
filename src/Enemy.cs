/*
 * Tracks an enemy's health against bullet hits and runs its death. A hit, possibly credited to a
 * parent Enemy, is queued in hitByBullet and consumed in Update while the player is in its Normal
 * state; each one flashes the sprites and costs one health. On the last point the enemy either
 * explodes and drops stars, freezes for a cutscene defeat, or runs a timed boss death of random
 * explosions, dialogue and screen shake. Bullet-immune enemies deflect bullets instead. Static
 * events let one enemy quietly remove the other subscribers and report each destroyed enemy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Enemy : MonoBehaviour {

		public delegate void EnemyKilled(GameObject enemy);
		public delegate void KillAll ();

		/// <summary>
		/// Raised from OnDestroy, so it fires for kills, quiet kills and scene unloads alike.
		/// </summary>
		public static event EnemyKilled OnEnemyKilled;
		public static event KillAll KillAllEnemies; 
		
		public int health = 1;
		public bool destroyIfNearCheckpoint = true;

		private SpriteRenderer[] renderers;
		private Material normal;
		private Material invert;
		
		private AudioSource sounds;
		public AudioClip hitSound;
		public GameObject explosionPrefab;
		public Vector2 explosionOffset;
		
		public bool kamakaze;
		public bool immuneToBullets;
		public bool noHoming;
		
		public Transform parentObject;

		public bool limitExplosionsToColliders = true;

		public bool dramaticBossDeath = false;
		public bool defeatCutscene;
		public int intensity = 1;
		public UnityEngine.Events.UnityEvent defeatedEvent;

		[HideInInspector]
		public bool bossDying = false;

		public int maxDropStars = 2;

		public MonoBehaviour[] deactivateScripts;
		public GameObject[] alsoDestroy;
		public bool alsoDestroyImmediately;
		public bool disableAnimators;
		
		public AudioClip miniExplosionSound;
		public AudioClip bossImplosionSound;
		public bool stopMusic = false;

		public static bool aBossIsDying;
		
		public bool killAllEnemies;
		public bool destroyProjectiles;
		public bool dontTurnRed = false;

		[HideInInspector]
		public bool hitByBullet;

		public GameObject star;
		public int minDropStars;
		public Vector3 dropOffset;

		public bool noScreenShake;
			
		public Rigidbody2D bodyOverride;
		
		public DialogueController.Dialogue deathDialogue;
        public bool skippable;

		public string unlockAchievement;
		
		private PlayerDamage damageScript;
		
		void Awake () {
			if ( parentObject == null ) {
				parentObject = transform;
			}
			
			renderers = parentObject.GetComponentsInChildren <SpriteRenderer>();
			sounds = GetComponent<AudioSource>();
			
			if ( normal == null ) {
				// The inverted copy uses the threshold shader for the one-frame hit flash. This
				// step needs at least one SpriteRenderer under parentObject.
				normal = renderers[0].sharedMaterial;
				
				
				invert = Instantiate(normal);
				invert.shader = Shader.Find("Custom/SpriteThreshold");
			}

			// The static flag survives scene loads, so it is cleared by enemies waking in the
			// first quarter second of a level.
			if ( Time.timeSinceLevelLoad <= 0.25f ) {
				aBossIsDying = false;
			}
		}

		void Start () {
			damageScript = Player.instance.GetComponentInChildren<PlayerDamage>();
		}

		void OnCollisionEnter2D ( Collision2D coll ) {
			if ( coll.gameObject.tag == "Bullet" ) {
				HitByBullet(coll.collider);
			}
		}
		
		void Update () {
			// Several hits before Update still cost only one health. While the player is not in
			// the Normal state, the hit stays pending.
			if ( hitByBullet && Player.instance.state == Player.State.Normal ) {
				StartCoroutine(FlickerSprite());
				GeneralAudio.Play(hitSound);
				
				// For example, health 3 drops to 2, then 1, and the third hit ends the enemy.
				if ( health > 1 ) {
					health -= 1;
				} else {
					if ( defeatCutscene ) {
						if ( !bossDying ) {
							// A cutscene defeat freezes the boss and tints it near-white, but does
							// not destroy it.
							PrepBossDeath();
							defeatedEvent.Invoke ();

							foreach ( var i in renderers ) {
								if ( i != null ) {
                                    i.color = new Color(0.95f, 0.9f, 0.9f);
                                }
							}
						}
					} else if ( dramaticBossDeath ) {
						if ( !bossDying ) {
							// bossDying is set by PrepBossDeath at the start of the coroutine,
							// which keeps later hits from starting it again.
							health = 0;
							StartCoroutine(BossDeathSequence());
						}
					} else {
						KillEnemy();
					}
				}

				hitByBullet = false;
			}
		}

		public void KillEnemy(bool noSound = false) {
			GameObject boom = Instantiate (explosionPrefab, transform.position + (Vector3)explosionOffset, Quaternion.identity);

            if ( noSound ) {
                boom.GetComponent<AudioSource>().volume = 0;
            }
			
			DropItems();
			
			if ( defeatedEvent != null ) {
				defeatedEvent.Invoke ();
			}
			
			// Destroy takes effect at the end of the frame, so the lines below still run.
			Destroy (gameObject);
			
			if ( !noScreenShake ) {
				ScreenShake.preset = ScreenShake.Presets.EnemyKilled;
			}

			if ( unlockAchievement != "" ) {
				Achievements.UnlockAchievement(unlockAchievement);
			}
		}

		public void QuietKill () {
			Destroy(gameObject);
		}
		
		void DropItems () {
			// Two minus the health and armor fractions; for example, half health and 20 armor give
			// 2 - (0.5 + 0.2) = 1.3. Lower health means more stars.
			float lowHealthFactor = 2f - ( (UIBar.health.CurrentValue/UIBar.health.barSize) + damageScript.armor/100f );

			int lowHealthStars = 0;
			// Drop counts above 20 skip the low-health bonus.
			if ( maxDropStars <= 20 ) {
				// With maxDropStars 2 and a factor of 1.3, the range is 1 to 3 exclusive, giving 1
				// or 2; halving and rounding up gives 1, which is then scaled by difficulty and
				// truncated.
				lowHealthStars = Mathf.CeilToInt(Random.Range(Mathf.CeilToInt(maxDropStars*lowHealthFactor *0.25f), Mathf.CeilToInt(maxDropStars*lowHealthFactor))*0.5f);
				lowHealthStars = (int)(lowHealthStars*Difficulty.DifficultyScale);
			}

			
			// Integer Random.Range excludes its maximum, hence the +1 so that maxDropStars itself
			// can drop.
			int stars = Random.Range(minDropStars,maxDropStars+1)+lowHealthStars;
			
			if ( stars > 0 ) {
				for ( int i = 0; i < stars; i++ ) {
					Instantiate (star, transform.position + dropOffset, Quaternion.identity);
				}
			}
		}
		
		public void HitByBullet (Collider2D coll) {
			if (!immuneToBullets) {
				// Hits on a child whose parentObject has an Enemy are credited to that parent.
				coll.gameObject.SendMessage("DestroyBullet", true, SendMessageOptions.DontRequireReceiver);
				if ( parentObject != null ) {
					Enemy parentScript = parentObject.GetComponent<Enemy>();
					if ( parentScript != null ) {
						parentScript.hitByBullet = true;
                    } else {
					    hitByBullet = true;
                    }
				} else {

					hitByBullet = true;
				}

				if ( coll.isTrigger ) {
					var colliders = GetComponentsInChildren<Collider2D>();
					foreach ( var i in colliders ) {
						// A trigger bullet has its collisions with every collider of this enemy
						// ignored from now on.
						Physics2D.IgnoreCollision(i, coll, true);
					}
				}
				
			} else {
				float angle;

				float bulletAngle = Mathf.Repeat(coll.transform.eulerAngles.z, 360);

				// The bullet's z angle is folded into 0–360. Headings of 90–180 or 270–360 turn
				// -120 degrees and all others turn +120.
				if ( bulletAngle > 90 && bulletAngle <= 180 || bulletAngle >= 270 && bulletAngle < 360 ) {
					angle = -120;
				} else { 
					angle = 120;
				}

				// The bullet pivots about a point 1.25 units along its heading, then steps 1.25
				// units along the new heading; its speed is kept but redirected along its new
				// right vector.
				coll.transform.RotateAround (coll.transform.position + coll.transform.right*1.25f, Vector3.forward, angle );
				coll.transform.position += coll.transform.right*1.25f;

				Rigidbody2D body = coll.GetComponent<Rigidbody2D>();
				float speed = body.velocity.magnitude;
				body.velocity = coll.transform.right*speed;

				// With its collider off, the deflected bullet hits nothing further.
				coll.GetComponent<Collider2D>().enabled = false;
				
				coll.gameObject.SendMessage("DisableHoming", SendMessageOptions.DontRequireReceiver);
				GeneralAudio.Play( hitSound );
			}			
			
			
			
			// Sent whether the bullet did damage or was deflected.
			SendMessage("BulletHit", SendMessageOptions.DontRequireReceiver);
		}

		IEnumerator FlickerSprite () {
			if ( Options.noFlicker ) {
				yield break;
			}

			InvertSprites(true);
			yield return null;
			InvertSprites(false);
			yield return null;
		}

		void InvertSprites ( bool inverted ) {
			foreach ( var i in renderers ) {
				if ( i != null && i.transform != null ) {
					// A renderer on an unparented object other than this one, such as a root
					// parentObject, always keeps the normal material.
					var isParent = i.transform != transform && i.transform.parent == null;
					if ( isParent ) {
						i.material = normal;
					} else {
						i.material = inverted ? invert : normal;
					}
				}
			}
		}
		
		public void HitPlayer () {
			// Only kamakaze enemies are consumed on contact: they explode, destroy the whole
			// parentObject and drop stars.
			if (kamakaze) {
				Instantiate(explosionPrefab, transform.position + (Vector3)explosionOffset, Quaternion.identity);
				Destroy (parentObject.gameObject);

				if ( !noScreenShake ) {
					ScreenShake.preset = ScreenShake.Presets.EnemyKilled;
				}
				
				DropItems();
			}
		}

		void OnDestroy () {
			if ( OnEnemyKilled != null ) {
				OnEnemyKilled(gameObject);
			}
		}
		
		private void OnEnable () {
			// Enemies flagged killAllEnemies do not subscribe, so raising the event does not
			// remove the enemy that raised it.
			if ( !killAllEnemies ) {
				KillAllEnemies += QuietKill;
			}
		}

		private void OnDisable () {
			if ( !killAllEnemies ) {
				KillAllEnemies -= QuietKill;
			}
		}

		/// <summary>
		/// Sets the dying flags, optionally clears subscribed enemies and every object tagged
		/// Enemy, then makes the boss bullet-immune. It also moves its hierarchy to
		/// NoPlayerCollide, freezes its body and disables scripts or animators.
		/// </summary>
		void PrepBossDeath () {
			bossDying = true;
			aBossIsDying = true;
			
			if ( killAllEnemies ) {
				if ( KillAllEnemies != null ) {
					KillAllEnemies();
				}
			}
			
			if ( destroyProjectiles ) {
				GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
				foreach ( var i in enemies ) {
					Destroy (i);
				}
			}
			
			
			immuneToBullets = true;
			
			foreach ( var i in parentObject.GetComponentsInChildren<Transform>() ) {
				i.gameObject.layer = LayerMask.NameToLayer("NoPlayerCollide");
			}

			if ( alsoDestroyImmediately ) {
				foreach ( var i in alsoDestroy ) {
					if ( i != null ) {
						Destroy (i);
					}
				}
			}
			
			Rigidbody2D body = bodyOverride != null ? bodyOverride : GetComponent<Rigidbody2D>();
			if ( body != null) {
				body.isKinematic = true;
				body.velocity = Vector2.zero;
			}
			
			
			foreach ( var i in deactivateScripts ) {
				if ( i != null ) {
					i.enabled = false;
				}
			}
			
			if ( disableAnimators ) {
				foreach ( var i in GetComponentsInChildren<Animator>() ) {
					i.enabled = false;
				}
			} else {
				Animator anim = GetComponentInChildren<Animator>();
				if ( anim != null ) {
					anim.SetTrigger("Death");
				}
			}
		}
		
		/// <summary>
		/// Spawns rounds of pooled explosions for about 4.5 s, then destroys the boss and the
		/// alsoDestroy objects, triggers the whiteout, optionally stops the music and drops stars.
		/// </summary>
		IEnumerator BossDeathSequence () {	
			PrepBossDeath();
			
			parentObject.BroadcastMessage("BossKilled", SendMessageOptions.DontRequireReceiver);
			
			if ( !dontTurnRed ) {
				foreach ( var i in renderers ) {
					if ( i != null ) {
						i.color = Color.red;
					}
				}
			}
			
			if ( deathDialogue.text != "") {
				StartCoroutine(LastWords());
			}
			
			sounds.PlayOneShot(bossImplosionSound);
			
			float startTime = Time.time;
			float splosionTime = 0.1f;
			float screenShake = 0.1f;
			while ( Time.time < startTime + 4.5f ) {
				if ( deathDialogue.localizationKey != "" ) {
					if ( DialogueController.currentText != null && DialogueController.currentText != "" ) {
						// While dialogue text is showing, startTime stays pinned 3.75 s back,
						// leaving 0.75 s, so the explosions outlast the dialogue.
						startTime = Time.time - 3.75f;	
					}
				}

				int i = 0;
				int tries = 0;
				while ( i < intensity ) {
					Bounds bounds = GetBounds(parentObject.gameObject);
					Vector3 randomPoint = new Vector3(Random.Range(bounds.min.x, bounds.max.x), Random.Range(bounds.min.y,bounds.max.y),0);

					bool acceptable = true;
					// A point outside every collider on this object's layer is rejected, but the
					// third rejection is accepted anyway, so each explosion needs at most three
					// draws.
					if ( limitExplosionsToColliders && Physics2D.OverlapPoint(randomPoint, 1 << gameObject.layer) == null ) {
						tries += 1;
						acceptable = false;
					} 

					if ( tries >= 3 || acceptable ) {
						ObjectPool.instance.SpawnFromPool("Explosion", randomPoint, Quaternion.identity);
						tries = 0;
						i++;
					} 

				}

				ScreenShake.shake = new Vector3(screenShake, 50f, 0.4f);
				// Shake grows by 0.3 times the frame delta each round, while the delay shrinks by
				// 0.2 times it, from 0.1 down to 0.045.
				screenShake += 0.3f*Time.deltaTime;
				
				// The integer range gives 0–4, so the sound plays on four rounds out of five.
				if ( Random.Range(0,5) <= 3 ) {
					sounds.PlayOneShot(miniExplosionSound);
				}

				splosionTime = Mathf.Max(0.045f, splosionTime-0.2f*Time.deltaTime);
				yield return new WaitForSeconds(splosionTime);
			}
			
			foreach ( var i in alsoDestroy ) {
				if ( i != null ) {
					Destroy ( i );
				}
			}

			Destroy ( parentObject.gameObject );
			ScreenShake.preset = ScreenShake.Presets.BossKilled;
			
			Camera.main.GetComponentInChildren<Whiteout>().BossDeath();
			
			if ( stopMusic ) {
				if ( MusicPlayer.music != null ) {
					MusicPlayer.music.Stop();
				}
			}
			
			DropItems();

			if ( unlockAchievement != "" ) {
				Achievements.UnlockAchievement(unlockAchievement);
			}
		}
		
		IEnumerator LastWords () {
			yield return new WaitForSeconds(1.5f);
			StartCoroutine(DialogueController.instance.PlayDialogue(deathDialogue, skippable));
		}
		
		Bounds GetBounds(GameObject go)
		{
		
				Bounds bounds;
				bounds = new Bounds();
			     SpriteRenderer[] childrens = go.GetComponentsInChildren<SpriteRenderer>();
			     if(childrens.Length > 0)
				 {
			          // Seeding from the first renderer keeps the origin out of the union. With no
			          // sprites, a zero-size bounds at the origin is returned.
			          bounds = childrens[0].bounds;
			          for (int i = 1, ci = childrens.Length; i < ci; i++) {
			               bounds.Encapsulate(childrens[i].bounds);
			          }
			     }
		 
		     return bounds;
		}
		
		/// <summary>
		/// Quietly destroys every enabled enemy subscribed to KillAllEnemies.
		/// </summary>
		public static void KillEveryEnemy () {
			if ( KillAllEnemies != null ) {
				KillAllEnemies();
			}
		}


}
