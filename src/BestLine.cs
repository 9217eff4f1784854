/*
 * Keeps a UI marker lined up with a world height as the view scrolls by Mover.offset. The marker
 * tracks the last or best offset reached, or follows the scroll alone in demo mode.
 */
using UnityEngine;

public class BestLine : MonoBehaviour
{
    #region Vars
    private RectTransform rectTransform;
    private float startY;

    private float ratio = 1;

    public bool last = true;
    #endregion

    #region Engine
    private void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        startY = rectTransform.anchoredPosition.y;

        // Converts world units to UI units: with an orthographic size of 5, ratio is 405.1 / 5 *
        // 0.5 = 40.51.
        ratio = (405.1f / Camera.main.orthographicSize) * 0.5f;
    }

    private void Update()
    {
        if (!GameManager.demoMode)
        {
            // The marker sits at startY plus the gap between the stored offset and the current
            // scroll, scaled by ratio.
            if (last)
                rectTransform.anchoredPosition = new Vector2(0, (-Mover.offset + GameManager.lastOffsetUsed) * (ratio) + startY);
            else
                rectTransform.anchoredPosition = new Vector2(0,(-Mover.offset + GameManager.bestOffsetUsed)*(ratio) + startY);
        }
        else
            rectTransform.anchoredPosition = new Vector2(0, -Mover.offset * (ratio) + startY);
    }
    #endregion
}
