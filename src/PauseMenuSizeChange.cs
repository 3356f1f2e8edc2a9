/*
 * Swaps in a wide panel sprite when the longest menu label exceeds 14 characters, moving the menu
 * left 0.125 per extra character, so a width of 18 moves it 0.5.
 */
using UnityEngine;

public class PauseMenuSizeChange : MonoBehaviour
{
	public TextMenu pauseMenu;
	public Sprite wideMenuSprite;
	public SpriteRenderer menuSpriteRenderer;

	private void Start()
	{
		if(pauseMenu.maxWidth > 14)
		{
			menuSpriteRenderer.sprite = wideMenuSprite;
			
			pauseMenu.transform.localPosition += Vector3.left * ((pauseMenu.maxWidth - 14) * 0.125f);
		}
	}
}
