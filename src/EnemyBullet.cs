/*
 * Destroys an enemy bullet when it hits the player and moves it with the camera's autoscroll at
 * the full autoscroll step.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour {

			public bool destroyWhenHitPlayer = true; 
			public bool destroyWhenHitAnything;
			
			private ParticleSystem particles;
			public bool followAutoScroll = true;
			
			void Awake () {
				particles = GetComponentInChildren<ParticleSystem>();
			}
			
			public void HitPlayer () {
				if ( destroyWhenHitPlayer ) {
					if ( particles != null ) {
						var emission = particles.emission;
						emission.enabled = false;
						// The particle system is detached with emission off and left 1.5 s, so its
						// trail fades instead of vanishing with the bullet.
						particles.transform.parent = null;
						Destroy (particles.gameObject, 1.5f);
					}
				
					Destroy (gameObject);
				}

			}

		void FixedUpdate () {
				if ( followAutoScroll ) {					
					// Autoscroll drift waits until 1.5 s after the level loads.
					if ( Time.timeSinceLevelLoad > 1.5f ) {
						if ( CameraController.state == CameraController.CameraState.autoScroll ) {
							if ( Scrolling.playerFollowsAutoscroll ) {
								transform.position += Vector3.right*Scrolling.autoscrollSpeed;
							}
						}

					}
				}
			}
			
			
		}
