/*
 * Reacts to collisions and moves the bomb along with the camera's autoscroll.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {

		public bool followAutoScroll = true;

		public bool immuneToBullets = false;
		
		void OnCollisionEnter2D (Collision2D collision) {
			if ( collision.gameObject.tag != "Player" ) {
				// Any collision with an object not tagged Player sends HitPlayer to this object's
				// components. A Bullet is ignored only when immuneToBullets is set.
				if ( !immuneToBullets || collision.gameObject.tag != "Bullet" ) {
					SendMessage ("HitPlayer");
				}
			}
			
		}

		void FixedUpdate () {
			if ( transform.parent == null && followAutoScroll ) {
				if ( Time.timeSinceLevelLoad > 1.5f ) {
					if ( CameraController.state == CameraController.CameraState.autoScroll ) {
						if (Scrolling.playerFollowsAutoscroll) {
							// Only unparented bombs drift, at three quarters of the autoscroll
							// step per physics tick.
							transform.position += Vector3.right*Scrolling.autoscrollSpeed*0.75f;
						}
					}

				}

			}
		}


}
