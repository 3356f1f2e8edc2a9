using UnityEngine;

public class CopyRotation : MonoBehaviour {
	public Transform referenceObject;
	
	// Update is called once per frame
	void Update () {
		// It copies local rotation, so the parents' rotations still apply on top.
		transform.localRotation = referenceObject.localRotation;
	}
}
