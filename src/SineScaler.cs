using UnityEngine;

/// <summary>
/// Scales the object around its rest scale by a sine wave.
/// </summary>
public class SineScaler : MonoBehaviour
{
	public Vector2 amount;
	public float speed;

	private Vector3 normalScale;

	void Awake()
	{
		normalScale = transform.localScale;
	}

	void Update()
	{
		float wave = Mathf.Sin(Time.time * speed);
		transform.localScale = new Vector3(normalScale.x + wave * amount.x, normalScale.y + wave * amount.y, normalScale.z);
	}
}
