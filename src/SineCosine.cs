/*
 * Oscillates local position around where it was on enable: y by sine, and x by cosine or, with
 * bothUseSine, also sine. Time is shifted by origin x and/or y divided by 50, so an origin x of 25
 * adds 0.5 s and copies at different spots move out of phase; z is forced to 0.
 */
using UnityEngine;

public class SineCosine : MonoBehaviour {

	public Vector2 distance, speed;
	private Vector3 origin;
	public bool bothUseSine;
	public bool useXPos = true;
	public bool useYPos = true;
	float startTime;

	void OnEnable () {
		origin = transform.localPosition;
		startTime = Time.time;
	}
	void FixedUpdate () {
		
		float time = Time.time - startTime;
		if (useXPos) {
			time += origin.x/50;
		}
		if (useYPos) {
			time += origin.y/50;
		}

		transform.localPosition = new Vector3(transform.localPosition.x,origin.y + Mathf.Sin(time*speed.y) * distance.y,0);
		transform.localPosition = new Vector3(origin.x + (bothUseSine ? Mathf.Sin(time*speed.x)*distance.x : Mathf.Cos(time*speed.x) * distance.x),transform.localPosition.y,0);
	}

}
