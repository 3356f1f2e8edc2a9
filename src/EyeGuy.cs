/*
 * Ties horizontal speed to a pulsing scale and flickers blink sprites. While the x scale is
 * shrinking from one frame to the next, the mover's speed eases toward topSpeed; otherwise it
 * eases toward minSpeed.
 */
using UnityEngine;

public class EyeGuy : MonoBehaviour {
	public SineScaler scaler;
	public LeftRightOffScreen movement;
	public float topSpeed, minSpeed;
	float currentWidth, previousWidth;
	public float acceleration;
	public SpriteRenderer render;
	public Sprite[] blinkSprites;
	Sprite defaultSprite;
	float lastBlink;
	void Awake () {
		currentWidth = transform.localScale.x;
		previousWidth = currentWidth;
		defaultSprite = render.sprite;
	}
	void Update () {
		currentWidth  = transform.localScale.x;
		movement.speed = Mathf.MoveTowards(movement.speed,currentWidth < previousWidth ? topSpeed : minSpeed,acceleration*Time.deltaTime);
		previousWidth = currentWidth;

		// Each frame has a 20% chance to blink, but blinks start at least 0.33 s apart and last
		// about 0.075 s before the default sprite returns.
		if (Random.Range(0f,1f) <= 0.2f && Time.time - lastBlink > 0.33f) {
			render.sprite = blinkSprites[Random.Range(0,blinkSprites.Length)];
			lastBlink = Time.time;
		}
		if (render.sprite != defaultSprite && Time.time - lastBlink > 0.075f) {
			render.sprite = defaultSprite;
		}
	}
}
