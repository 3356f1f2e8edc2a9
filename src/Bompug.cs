/*
 * Moves sideways toward the player while carrying a kinematic bomb child. Within 0.75 units of the
 * player's x it releases the bomb as a dynamic body on the Enemies layer, then flies off at twice
 * its speed.
 */
using UnityEngine;

public class Bompug : MonoBehaviour {

		public float movementSpeed;
		
		private bool droppedBomb = false;
		public Rigidbody2D bomb;
		
		void Start () {
			bomb.isKinematic = true;
		}
		
		void Update () {
			// A bomb that was destroyed or reparented elsewhere also counts as dropped, so the
			// carrier retreats.
			if ( bomb == null || bomb.transform.parent != transform ) {
				droppedBomb = true;
			}
			
			
			if ( !droppedBomb ) {
				Vector3 pos = transform.position;
				pos.x = Mathf.MoveTowards ( pos.x, Player.instance.transform.position.x, movementSpeed*Time.deltaTime );
				transform.position = pos;
				
				
				if ( Mathf.Abs(transform.position.x - Player.instance.transform.position.x) < 0.75f ) {
					if ( bomb.transform.parent == transform ) {
						bomb.isKinematic = false;
						bomb.transform.parent = null;
						bomb.gameObject.layer = LayerMask.NameToLayer("Enemies");
						
						droppedBomb = true;
					}
					
				} 
			} else {
				Vector3 pos = transform.position;
				// The target is the camera position shifted 20 left and 20 up.
				pos = Vector3.MoveTowards ( pos, Camera.main.transform.position - new Vector3(20,-20,0), movementSpeed*2*Time.deltaTime );
				transform.position = pos;
			}
	
		}
}
