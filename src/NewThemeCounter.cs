/*
 * Shows a badge with the number of themes that can be unlocked, and hides it through the canvas
 * group alpha when that number is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewThemeCounter : MonoBehaviour
{
    Text countText = null;
    RectTransform rectTransform;
    CanvasGroup group;

    /// <summary>
    /// Starts at -1 so the first positive count is always written; after that, the text is set only
    /// when the count changes.
    /// </summary>
    int oldUnlockableThemes = -1;

    void Awake()
    {
        countText = transform.GetChild(0).GetComponent<Text>();
        group = GetComponent<CanvasGroup>();
    }

    // Update is called once per frame
    void Update()
    {
        int unlockThemes = ThemesManager.UnlockableThemesNum();

        if(unlockThemes > 0)
        {
            group.alpha = 1;
            if (oldUnlockableThemes != unlockThemes)
            {
                oldUnlockableThemes = unlockThemes;
                countText.text = unlockThemes.ToString();
            }
        }
        else
        {
            group.alpha = 0;
        }
    }
}
