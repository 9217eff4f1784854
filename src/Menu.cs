using UnityEngine;

/// <summary>
/// Stretches to fill its parent through the edge offsets, and takes input only while opened is set.
/// </summary>
public class Menu : MonoBehaviour
{
    private Animator animator;
    private CanvasGroup canvasGroup;

    public bool opened = false; //set true when user open it (even in animation time)

    public bool IsOpen
    {
        get { return animator.GetBool("IsOpen"); }
        set { animator.SetBool("IsOpen", value); opened = value; }
    }

    void Awake()
    {
        animator = GetComponent<Animator>();
        canvasGroup = GetComponent<CanvasGroup>();

        // Zeroes the edge offsets so the panel sits flush with its anchors.
        var rectTransform = GetComponent<RectTransform>();
        rectTransform.offsetMin = new Vector2(0, 0);
        rectTransform.offsetMax = new Vector2(0, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // Follows the last IsOpen assignment, so a closing menu stops taking clicks at once while
        // its close animation still plays.
        bool interactable = opened;

        canvasGroup.interactable = interactable;
        canvasGroup.blocksRaycasts = interactable;
    }
}
