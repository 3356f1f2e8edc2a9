using UnityEngine;

/// <summary>
/// Blinks the sprites under this object while flickering, unless Options.noFlicker is set, and
/// tints them flashColor for the seconds that Flash is given. Blinking works on the colours' alpha,
/// so sprites that other scripts hide stay hidden.
/// </summary>
public class FlickerSprite : MonoBehaviour
{
	public Color flashColor = Color.yellow;
	[HideInInspector]
	public bool flickering;

	private SpriteRenderer[] sprites;
	private Color[] colors;
	private bool hidden;
	private bool flashing;
	private float flashEnd;

	void Awake()
	{
		sprites = GetComponentsInChildren<SpriteRenderer>();
		colors = new Color[sprites.Length];
		for (int i = 0; i < sprites.Length; i++)
			colors[i] = sprites[i].color;
	}

	public void SetFlicker(bool flicker)
	{
		flickering = flicker;
	}

	/// <summary>
	/// Sent by PickupWeapon and PowerUp when the player picks one up.
	/// </summary>
	public void Flash(float seconds)
	{
		flashEnd = Time.time + seconds;
	}

	void Update()
	{
		// Hidden for the second half of every tenth of a second; time stands still while paused.
		bool hide = flickering && !Options.noFlicker && Time.time % 0.1f >= 0.05f;
		bool flash = Time.time < flashEnd;
		if (hide == hidden && flash == flashing)
			return;
		hidden = hide;
		flashing = flash;
		for (int i = 0; i < sprites.Length; i++)
		{
			Color c = flashing ? flashColor : colors[i];
			c.a = hidden ? 0 : colors[i].a;
			sprites[i].color = c;
		}
	}
}
