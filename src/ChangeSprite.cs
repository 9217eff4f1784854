/*
 * Toggle button for one of four AudioManager flags, chosen by type. Update redraws this Image and
 * its sibling Shadow image every frame from the current flag value, so the icon tracks the flag
 * however it changes. ChangeStatus flips the selected flag, and the next Update shows the matching
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeSprite : MonoBehaviour
{
    public Sprite on, off;
    Image spriteRenderer, shadowSpriteRenderer;

    public Type type;
    public enum Type { Music, Sound, Vibration, Quality }

    void Awake()
    {
        spriteRenderer = GetComponent<Image>();
        // The parent must have a child named Shadow with an Image; otherwise Find returns null and
        // the GetComponent call throws.
        shadowSpriteRenderer = transform.parent.Find("Shadow").GetComponent<Image>();
    }

    void Update()
    {
        // Both images always receive the same sprite: on when the flag is true, off when false.
        switch (type)
        {
            case Type.Music:
                spriteRenderer.sprite = AudioManager.MusicEnabled ? on : off;
                shadowSpriteRenderer.sprite = AudioManager.MusicEnabled ? on : off;
                break;
            case Type.Sound:
                spriteRenderer.sprite = AudioManager.SoundEnabled ? on : off;
                shadowSpriteRenderer.sprite = AudioManager.SoundEnabled ? on : off;
                break;
            case Type.Vibration:
                spriteRenderer.sprite = AudioManager.VibrationEnabled ? on : off;
                shadowSpriteRenderer.sprite = AudioManager.VibrationEnabled ? on : off;
                break;
            case Type.Quality:
                spriteRenderer.sprite = AudioManager.HighQuality ? on : off;
                shadowSpriteRenderer.sprite = AudioManager.HighQuality ? on : off;
                break;
        }
    }

    public void ChangeStatus()
    {
        switch (type)
        {
            case Type.Music:
                AudioManager.MusicEnabled = !AudioManager.MusicEnabled;
                break;
            case Type.Sound:
                AudioManager.SoundEnabled = !AudioManager.SoundEnabled;
                break;
            case Type.Vibration:
                AudioManager.VibrationEnabled = !AudioManager.VibrationEnabled;
                // Vibrates once only when the flag has just become true; turning vibration off
                // produces no buzz.
                if (AudioManager.VibrationEnabled)
                    Handheld.Vibrate();
                break;
            case Type.Quality:
                AudioManager.HighQuality = !AudioManager.HighQuality;
                break;
        }
    }
}
