/*
 * Plays the end-of-round effect on four terminal pins found by name under this object. StartShake
 * moves every child of the weave under one pin and restarts a fader. Each frame, Update scales all
 * four pins from a curve read at the fader's value. After the fade plus 0.1 s, the chosen pin's
 * scale is set back to 1 and its children return to the weave. GameManager.EndGame starts this
 * with a column index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndAnimation : MonoBehaviour {
    public static EndAnimation instance;
    public Transform[] pin;                                                     // 4 terminal pin
    public Transform weave;
    public AnimationCurve anim;

    Transform transform;
    Utility.Fader endAnimationFader = new Utility.Fader(0.4f);

    private void Awake() {
        instance = this;
        
        transform = GetComponent<Transform>();
        pin = new Transform[4];
        pin[0] = Utility.RecursiveSearch(transform, "Pin_1");
        pin[1] = Utility.RecursiveSearch(transform, "Pin_2");
        pin[2] = Utility.RecursiveSearch(transform, "Pin_3");
        pin[3] = Utility.RecursiveSearch(transform, "Pin_4");
    }

    void Start() {
        instance = this;

    }

    // Update is called once per frame
    void Update() {
        // Scale is 1 plus half the curve value, so a curve value of 1 gives 1.5 on each axis.
        Vector3 size = Vector3.one * anim.Evaluate(endAnimationFader.GetValue()) * 0.5f + Vector3.one;    //Scale pin when the terminal animation plays
        pin[3].localScale = pin[2].localScale = pin[1].localScale = pin[0].localScale = size;
    }

    public void StartShake(int pinNum) {
        StartCoroutine(ShakeAnimation(pinNum));
    }

    IEnumerator ShakeAnimation(int pinNum) {
        // An index out of range is clamped, so 5 becomes 3 and -1 becomes 0.
        pinNum = Mathf.Clamp(pinNum, 0, pin.Length - 1);
        int num = weave.childCount;
        for (int i = 0; i < num; i++) {
            // Child 0 is taken on every pass because reparenting removes it from the weave, so the
            // count read before the loop moves all of them.
            weave.GetChild(0).parent = pin[pinNum];
        }
        endAnimationFader = new Utility.Fader(endAnimationFader.Duration);
        endAnimationFader.StartFadeUp();
        yield return new WaitForSeconds(endAnimationFader.Duration + 0.1f);

        pin[pinNum].localScale = Vector3.one;
        num = pin[pinNum].childCount;
        for (int i = 0; i < num; i++) {
            pin[pinNum].GetChild(0).parent = weave;
        }
    }

}
