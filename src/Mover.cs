/*
 * Scrolls this object upward by a shared offset that grows with the game's velocity while play
 * runs. The state is static, so other code can call Reset, Stop, Play and IsMoving without the
 * instance, but Reset needs Awake to have stored the transform and start position. Continue first
 * fades the offset to a given value over one second and only then resumes movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mover : MonoBehaviour
{

    public static Mover instance = null;

    static public Transform transform = null;
    static private bool activated = false;

    static private Vector3 startPosition;

    /// <summary>
    /// startSlower falls from 1 to 0 at slowerSpeed per second and scales the velocity by 1 -
    /// startSlower. At 1.5 per second, full speed comes after about 0.67 s.
    /// </summary>
    static private float startSlower = 1;
    static private float slowerSpeed = 1.5f;

    static public float offset = 0;
    private float startOffset;
    private float endOffset;
    private Utility.Fader setOffset = new Utility.Fader(1);

    // Awake is called before the first frame update
    void Awake()
    {
        instance = this;
        transform = GetComponent<Transform>();
        startPosition = transform.position;
        Reset();
    }

    #region begin

    public void Continue(float offsetValue)
    {
        StartCoroutine(ContinueAnimation(offsetValue));
    }

    IEnumerator ContinueAnimation(float offsetValue)
    {
        startOffset = offset;
        endOffset = offsetValue;

        startSlower = 1;
        // Gives a gentler ramp after continuing: 0.75 per second reaches full speed after about
        // 1.33 s.
        slowerSpeed = 0.75f;
        setOffset.Reset();
        setOffset.StartFadeUp(1);
        yield return new WaitForSeconds(1);
        activated = true;
    }

    #endregion

    static public void Reset()
    {
        transform.position = startPosition;
        activated = false;
        offset = 0;

        startSlower = 1;
        slowerSpeed = 1.5f;
    }
    void Update()
    {
        float dTime = SmoothTime.deltaTime;

        if (activated)
        {
            //calc offset
            if (!MenuManager.InPause && MenuManager.InGame)
            {
                if (startSlower > 0)
                    startSlower = Mathf.Clamp01(startSlower - dTime * slowerSpeed);

                offset += dTime * DifficultManager.instance.GetVelocity() * (1 - startSlower);
            }
            else if (GameManager.demoMode)
                offset += dTime * 4;
        }
        else if (setOffset.IsFading)
            offset = Mathf.Lerp(startOffset, endOffset, setOffset.GetFastSlowValue());

        //set platform in offset
        transform.position = startPosition + Vector3.up * offset;
    }

    static public bool IsMoving()
    {
        return activated;
    }
    static public void Stop()
    {
        activated = false;
    }
    static public void Play()
    {
        activated = true;
    }
}
