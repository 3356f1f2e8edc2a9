/*
 * Sets the renderer's sprite for the current language, using the renderer's existing sprite as the
 * English one when none is assigned.
 */
using UnityEngine;

public class LocalizeSprite : MonoBehaviour {
    public Sprite englishSprite;
    public Sprite japaneseSprite;
    public SpriteRenderer spriteRenderer;

    public void Start() {
        if(spriteRenderer == null)
            spriteRenderer = GetComponent<SpriteRenderer>();

        if(englishSprite == null) {
            englishSprite = spriteRenderer.sprite;
        }

        if(GetLocalizedSprite() != null)
            spriteRenderer.sprite = GetLocalizedSprite();
    }

    /// <summary>
    /// Any language other than Japanese, including null, returns the English sprite.
    /// </summary>
    Sprite GetLocalizedSprite() {
        switch(LocalizedText.currentLanguage) {
            case "english": return englishSprite;
            case "japanese": return japaneseSprite;
        }

        return englishSprite;
    }
}
