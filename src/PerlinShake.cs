using UnityEngine;

/// <summary>
/// Shakes the object around its rest local position by Perlin noise scaled by intensity. decay
/// pulls intensity back to 0 at that many units per second; 0 keeps the value.
/// </summary>
public class PerlinShake : MonoBehaviour
{
	public float intensity;
	public float decay;
	public float speed = 20;

	private Vector3 restPosition;
	private float seed;
	private bool shaking;

	void Awake()
	{
		restPosition = transform.localPosition;
		// A random row of the noise keeps shakers that start together out of step.
		seed = Random.Range(0f, 100f);
	}

	void Update()
	{
		intensity = Mathf.MoveTowards(intensity, 0, decay * Time.deltaTime);
		if (intensity == 0)
		{
			// The rest position is written once, so the object is free to be moved while still.
			if (shaking)
				transform.localPosition = restPosition;
			shaking = false;
			return;
		}
		shaking = true;
		float t = Time.time * speed;
		// PerlinNoise gives 0 to 1, so 0.5 is taken off to centre the shake on the rest position.
		Vector3 offset = new Vector3(Mathf.PerlinNoise(t, seed) - 0.5f, Mathf.PerlinNoise(seed, t) - 0.5f, 0);
		transform.localPosition = restPosition + offset * intensity;
	}

	void OnDisable()
	{
		transform.localPosition = restPosition;
		shaking = false;
	}
}
