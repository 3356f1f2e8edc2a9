/*
 * Keeps the listed scripts disabled and the listed objects inactive until a sprite renderer
 * becomes visible to a camera, then switches them all on. With deactivateOnExit set, they are
 * switched off again when the renderer leaves view and back on when it returns.
 */
using UnityEngine;

public class ActivateonScreenEntry : MonoBehaviour {
	
			private Scrolling scrollScript;
		public bool active = false;
		public MonoBehaviour[] scriptsToActivate;
		public GameObject[] objectsToActivate;
		public bool deactivateOnExit = false;

		private SpriteRenderer render;
		public SpriteRenderer rendererOverride;
		
		void Awake () {
			scrollScript = Camera.main.GetComponent <Scrolling> ();
			if ( rendererOverride != null ) {
				render = rendererOverride;
			} else {
				// Without an override, the first SpriteRenderer found on this object or its
				// children decides visibility.
				render = GetComponentInChildren<SpriteRenderer> ();
			}
			
			foreach ( var i in scriptsToActivate ) {
				i.enabled = false;
			}
			
			foreach ( var i in objectsToActivate ) {
				i.SetActive(false);
			}

		}
		
		
		
		void Update () {
			// active holds the current state, so the loops run only when visibility changes, not
			// every frame.
			if ( !active ) {
				if ( render.isVisible ) {
					active = true;
					
					foreach ( var i in scriptsToActivate ) {
						i.enabled = true;
					}
					
					foreach ( var i in objectsToActivate ) {
						i.SetActive(true);
					}
					
					return;
				}
			} else if ( active && deactivateOnExit ) {
				if ( !render.isVisible ) {
					active = false;
					
					foreach ( var i in scriptsToActivate ) {
						i.enabled = false;
					}
					
					foreach ( var i in objectsToActivate ) {
						i.SetActive(false);
					}	
				}
			}

		}
		
		
}
