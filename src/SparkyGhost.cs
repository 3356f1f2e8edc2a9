/*
 * Each frame it moves the object up and raises the sprite's alpha until the sprite is fully
 * opaque.
 */
using UnityEngine;

public class SparkyGhost : MonoBehaviour {
	public float floatUpSpeed, fadeSpeed;
	public SpriteRenderer sprite;

	void Update() {
		transform.position += Vector3.up * floatUpSpeed * Time.deltaTime;
		if (sprite.color.a < 1) {
			Color col = sprite.color;
			col.a += fadeSpeed * Time.deltaTime;
			sprite.color = col;
		}
	}
}
