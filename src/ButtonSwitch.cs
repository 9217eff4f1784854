/*
 * Turns a click, tap or key press on a sprite into a node switch in WeaveManager, with a short
 * flash and a sound. Input is read only while interaction is allowed and a game screen is active
 * and not paused. The first press also starts a game if none is running.
 */
using UnityEngine;

public class ButtonSwitch : MonoBehaviour
{
    /// <summary>
    /// Вешается на эту кнопку. Работает исключительно с камерой, поэтому на сцену должна быть добавлена камера
    /// </summary>

    #region Vars
    private Camera mainCamera;
    public int numButton;

    /// <summary>
    /// These are static, so every button shares them; each Awake reassigns the same values.
    /// </summary>
    private static Color off;
    private static Color on;

    private BoxCollider2D box;
    private SpriteRenderer render;

    private float visibility;

    public PlayEffect playEffect;
    #endregion

    #region Activator
    public KeyCode keyActivator;
    #endregion

    #region Engine
    private void Awake()
    {
        box = GetComponent<BoxCollider2D>();
        render = GetComponent<SpriteRenderer>();

        mainCamera = Camera.main;

        off = new Color(1, 1, 1, 0);
        on = new Color(1, 1, 1, 0.3f);
    }

    private void Update()
    {
        if (GameManager.allowInteraction && MenuManager.InGame && !MenuManager.InPause)
            if (!Application.isMobilePlatform)
            {
                // && binds before ||, so the key works on its own, while the mouse has to land
                // inside the collider.
                if (Input.GetMouseButtonDown(0) && box.OverlapPoint(mainCamera.ScreenToWorldPoint(Input.mousePosition)) || Input.GetKeyDown(keyActivator))
                {
                    Swap();
                }
            }
            else
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    // Only touches that began this frame count, and the break limits it to one
                    // swap per frame.
                    if (Input.touches[i].phase == TouchPhase.Began && box.OverlapPoint(mainCamera.ScreenToWorldPoint(Input.touches[i].position)))
                    {
                        Swap();
                        break;
                    }
                }
            }
        // The flash decays toward 0 every frame, paused or not; right after a swap visibility is 1
        // and the sprite shows at alpha 0.3.
        visibility = Mathf.Lerp(visibility, 0, Time.deltaTime * 8f);
        render.color = Color.Lerp(off, on, visibility);
    }
    #endregion

    private void Swap()
    {
        WeaveManager.instance.SwitchNode(numButton);
        visibility = 1;
        playEffect.Play();
        // A press made outside a game and outside the tutorial starts a new game.
        if(!GameManager.inGame && !GameManager.inTutorial)
            GameManager.instance.StartGame(false);
    }
}
