/*
 * Drives an enemy's Rigidbody2D toward the player. It picks a facing from the player's x with a
 * dead zone, eases horizontal velocity toward a jittered top speed, and randomly applies vertical
 * bounces. Short raycasts below the collider decide grounding, which drives the landing sound,
 * screen shake and animator flags. With dontFall, a probe ahead stops the body at ledges.
 */
using UnityEngine;

public class ChasePlayer : MonoBehaviour {

		public float topSpeed;
		public float acceleration;
		public float turnDistance;

		private Rigidbody2D body;
		private Transform player;
		/// <summary>
		/// dir is -1 or 1 and starts facing left.
		/// </summary>
		private int dir = -1;

		private float currentSpeed;



		public bool flipObject = true;



		public bool startAtMaxSpeed;
		private bool started = false;


		public float randomizeAmount = 0;


		public float bounceHeightMax;
		public float bounceHeightMin;
		public float maxBounceTime = 0.1f;
		[Range(0,1)]
		public float bounceLikelihood;
		public bool bounceInAir = false;

		public AudioClip bounceSound;
		public AudioClip landSound;
		public bool landScreenShake = false;
		public float soundRandomizer = 0;
		
		public Animator anim;
		public string animGroundedBool;
		public string airBounceTrigger;
		
		private Collider2D hitbox;
		private AudioSource sounds;
		private float lastBounce;
		private bool jumping;


		public bool dontFall = false;
		public float rayOriginX;
		public float raycastLength;
		public LayerMask groundLayer;


		/// <summary>
		/// These are x limits recorded when dontFall finds no ground ahead; null means no limit.
		/// </summary>
		private float? leftMin = null;
		private float? rightMax = null;

		public bool spawnedFromHighUp;
		//doesn't start bouncing until it reaches the ground the first time

		private bool hasTouchedTheGround = false;

		//Bombpugs
		public bool useGroundLayerForJumping;

		private bool landedSound;

		void Start () {
			body = GetComponent<Rigidbody2D>();
			hitbox = GetComponent<Collider2D>();
			sounds = GetComponent<AudioSource>();
			player = Player.instance.transform;
			
			if ( !spawnedFromHighUp ) {
				hasTouchedTheGround = true;
			}
		}

		void Update () {

			// Within turnDistance on either side of the enemy, dir keeps its last value, so it
			// does not toggle while the player stays there.
			if ( player.position.x > transform.position.x + turnDistance ) {
				dir = 1;	
			} else if ( player.position.x < transform.position.x - turnDistance ) {
				dir = -1;

			}
			
			if ( dir == 0 ) {
				dir = -1;
			}

			if ( flipObject ) {
				if ( dir == 1 ) {
					// Rotating 180 degrees about y mirrors the object to face right.
					transform.eulerAngles = new Vector3(0,180,0);
				} else {
					transform.eulerAngles = new Vector3(0,0,0);
				}
			}
			
			if ( hasTouchedTheGround ) {
				if ( startAtMaxSpeed && !started ) {
					// Applied once, on the first frame after ground contact, so the enemy starts
					// at full speed instead of from rest.
					body.velocity = new Vector2(( topSpeed + Random.Range(-randomizeAmount, randomizeAmount) )*dir, body.velocity.y );
					started = true;
				}
			}
			
			if ( hasTouchedTheGround ) {
				currentSpeed = body.velocity.x;
				// Velocity moves toward topSpeed*dir by at most acceleration*deltaTime, both
				// jittered by ±randomizeAmount each frame. For example, topSpeed 4 and
				// acceleration 8 with no jitter at 60 fps goes from 0 to 4 in about 0.5 s.
				currentSpeed = Mathf.MoveTowards ( currentSpeed, (topSpeed + Random.Range(-randomizeAmount, randomizeAmount) )* dir, (acceleration + Random.Range(-randomizeAmount, randomizeAmount)) * Time.deltaTime );
				body.velocity = new Vector2( currentSpeed, body.velocity.y );
			}
		
			bool grounded = IsGrounded();
			if ( grounded ) {
				hasTouchedTheGround = true;
			}
			
			
			//Landing sound/anim
			if ( grounded && !landedSound ) {
				// landedSound latches, so the sound and shake fire once per landing; each bounce
				// roll resets it.
				if ( landSound != null ) {
					sounds.PlayOneShot(landSound);
				}
				if ( landScreenShake ) {
					ScreenShake.preset = ScreenShake.Presets.Stomp;
				}
				landedSound = true;
			}
			
			
			if ( bounceInAir | grounded ) {
				// The roll happens every frame, so bounceLikelihood is a per-frame chance. Because
				// the roll starts at 0.01, a likelihood of 0 never bounces and 1 always does.
				if ( Random.Range(0.01f,1f) <= bounceLikelihood ) {
					// Within maxBounceTime of the last bounce, no impulse is applied, but sound and
					// animation still play; only an impulse restarts that wait.
					if ( Time.time - lastBounce > maxBounceTime ) {
						body.velocity = new Vector2(body.velocity.x, Random.Range(bounceHeightMin,bounceHeightMax));
						lastBounce = Time.time;
					}
					
					if ( bounceSound != null ) {
						sounds.Stop();
						sounds.clip = bounceSound;
						sounds.pitch = Random.Range(1-soundRandomizer, 1+soundRandomizer);
						sounds.Play ();
					}
					
					landedSound = false;
					
					if ( anim != null && !GameControl.paused ) {
						anim.SetBool(animGroundedBool, false);
						anim.SetTrigger(airBounceTrigger);
					}
					
					jumping = true;
				}
			}


			//Grounded anim after bouncing
			if ( jumping && grounded ) {
				// Waiting 0.1 s after the last impulse keeps the grounded flag from being set on
				// the frame a bounce starts, while the body is still on the floor.
				if ( Time.time - lastBounce > 0.1f && !GameControl.paused ) {
					if ( anim != null ) {
						anim.SetBool(animGroundedBool, true);
					}
					
					jumping = false;
				}
			}


			if ( dontFall ) {
				Vector2 rayOrigin = transform.position;
				rayOrigin.x += rayOriginX*dir;

				RaycastHit2D hit = Physics2D.Raycast(rayOrigin, -Vector2.up, raycastLength, groundLayer);

				// With no ground ahead, the current x becomes the limit and velocity toward the
				// edge is dropped. For example, facing left, -3 becomes 0 while +2 is kept.
				if ( hit.collider == null ) {
					if ( dir == -1 ) {
						leftMin = transform.position.x;
						body.velocity = new Vector2(Mathf.Max(0,body.velocity.x), body.velocity.y);
					} else if ( dir == 1 ) {
						rightMax = transform.position.x;
						body.velocity = new Vector2(Mathf.Min(0,body.velocity.x), body.velocity.y);
					}
				} else {
					leftMin = null;
					rightMax = null;
				}


				// Clamping the position too stops the body passing the recorded edge.
				Vector3 pos = transform.position;
				if ( leftMin != null ) {
					pos.x = Mathf.Max((float)leftMin,pos.x);
				}
				if ( rightMax != null ) {
					pos.x = Mathf.Min((float)rightMax,pos.x);
				}
				transform.position = pos;
			}


		}

		/// <summary>
		/// Casts 0.2 units down from the collider's bottom edge, first at the trailing side
		/// (opposite dir), then at the centre; either hit counts as grounded. The mask is
		/// groundLayer or every layer except Enemies.
		/// </summary>
		bool IsGrounded() {
			Vector2 boxCenter = hitbox.bounds.center;
			boxCenter.y = hitbox.bounds.min.y;
			boxCenter.x -= hitbox.bounds.size.x/2f*dir;

			RaycastHit2D hit;
			if ( useGroundLayerForJumping ) {
				hit = Physics2D.Raycast(boxCenter, -transform.up, 0.2f, groundLayer);
			} else {

				hit = Physics2D.Raycast(boxCenter, -transform.up, 0.2f, ~(1 << LayerMask.NameToLayer("Enemies")));
			}
			if ( hit.collider != null ) {
				return true;
			}

			boxCenter.x = hitbox.bounds.center.x;
			if ( useGroundLayerForJumping ) {
				hit = Physics2D.Raycast(boxCenter, -transform.up, 0.2f, groundLayer);
			} else {
				hit = Physics2D.Raycast(boxCenter, -transform.up, 0.2f, ~(1 << LayerMask.NameToLayer("Enemies")));
			}
			if ( hit.collider != null ) {
				return true;
			}

			return false;
		}



}
