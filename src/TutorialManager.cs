/*
 * Steps a tutorial animation forward on request. On the second step it marks the tutorial done and
 * starts the game.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {

    Animator animator;
    int state;
    public PlayEffect swapEffect;

    void Awake()
    {
        animator = GetComponent<Animator>();
        state = 0;
        swapEffect.Play();
    }

    public void ContinueTutorial()
    {
		if (MenuManager.InPause)
			return;
        if (state < 2)
        {
            // The tutorial only steps once the current state on layer 0 has played through to
            // normalized time 1, and never while the game is paused.
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                animator.SetTrigger("Next");
                state++;
                if (state == 2)
                {
                    Debug.Log("Start Game");
                    GameManager.inTutorial = false;
                    GameManager.instance.StartGame(false);
                }
            }
        }
    }

    public void Disable()
    {
        gameObject.transform.parent.gameObject.SetActive(false);
        // Resetting the state lets the tutorial start again from its first step.
        state = 0;
        GameManager.inTutorial = false;
    }
}
