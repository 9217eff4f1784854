/*
 * Deactivates each object in the covers array once, during Awake, so every cover starts the scene
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasAdapter : MonoBehaviour
{
    public RectTransform baseRect, overRect;
    public GameObject[] covers;
    public float fixedDimension = 100f;

    void Awake()
    {
        for (int i = 0; i < covers.Length; i++)
            covers[i].SetActive(false);
    }
}
