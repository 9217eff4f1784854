/*
 * Keeps this object's active state and the quality level in step, so active means level 1 and
 * inactive means level 0.
 */
using UnityEngine;

public class ShadowCamera : MonoBehaviour {

    void Awake()
    {
        // A missing preference reads as 1, so high quality is the starting state.
        if (PlayerPrefs.GetInt("HighQuality", 1) == 0)
        {
            gameObject.SetActive(false);
            QualitySettings.SetQualityLevel(0);
        }
        else
        {
            QualitySettings.SetQualityLevel(1);
        }
    }

    public void SwapState()
    {
        gameObject.SetActive(!gameObject.activeSelf);
        // activeSelf is read after the toggle, so the quality level follows the new state.
        QualitySettings.SetQualityLevel(gameObject.activeSelf ? 1 : 0);
    }

}
