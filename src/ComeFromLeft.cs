/*
 * Keeps an enemy hidden, non-colliding and kinematic until it lies at least xDistance left of the
 * camera bounds' left edge for a total of wait seconds, then enables it. Once active, it can be
 * destroyed or hidden on leaving the camera bounds widened by boundsSize on each side.
 */
using UnityEngine;

public class ComeFromLeft : MonoBehaviour {

			public MonoBehaviour[] scriptsToActivate;
			public float xDistance;
			private CameraController camController;
			private Renderer[] renderers;

			private Collider2D[] colliders;
			private Rigidbody2D[] rigidbodies;

			public bool active = false;
			public float wait;
			private float waiting;

			public bool destroyOutOfBounds;
			public bool deactivateOutOfBounds;
			public Vector2 boundsSize;

		
			void Awake () {
				camController = Camera.main.GetComponent<CameraController>();
				renderers = GetComponentsInChildren<Renderer>();
				colliders = GetComponentsInChildren<Collider2D>();
				rigidbodies = GetComponentsInChildren<Rigidbody2D>();

				EnableEnemy(false);
			}

			void Update () {
				if ( !active ) {
					if ( transform.position.x <= camController.cameraBounds.xMin-xDistance ) {

								// waiting only accumulates on frames that pass the test and is
								// never reset, so the wait need not be continuous.
								waiting += Time.deltaTime;
								if ( waiting >= wait ) {
									EnableEnemy(true);
									// EnableEnemy clears active through Deactivate, so active must
									// be set after it.
									active = true;
								}
						}
				}
				
				if ( active ) {
					if ( destroyOutOfBounds || deactivateOutOfBounds ) {
									Rect newRect = camController.cameraBounds;
									// Setting size keeps the minimum corner fixed, so the rect is
									// re-centred. For example, a 20x10 view with boundsSize (2,1)
									// becomes 24x12 around the same centre.
									newRect.size += boundsSize*2;
									newRect.center = camController.cameraBounds.center;

									if ( !newRect.Contains(transform.position) ) {
										if ( destroyOutOfBounds ) {
											Destroy (gameObject);
										}

										if ( deactivateOutOfBounds ) {
											Deactivate();
										}
									}
							}
				}
			}

			void EnableEnemy ( bool enabled ) {
				Deactivate(!enabled);

				foreach ( var i in colliders ) {
					i.enabled = enabled;
				}

				foreach ( var i in rigidbodies ) {
					i.isKinematic = !enabled;
				}
			}

			/// <summary>
			/// Toggles only the listed scripts and the renderers, and always clears active;
			/// colliders and bodies are handled by EnableEnemy.
			/// </summary>
			void Deactivate ( bool deactivated = true) {
				foreach ( var i in scriptsToActivate ) {
					i.enabled = !deactivated;
				}

				foreach ( var i in renderers ) {
					i.enabled = !deactivated;
				}

				active = false;
			}

}
