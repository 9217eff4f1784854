/*
 * Runs the timed offer to continue a lost game, paid for by an ad or by coins. StartCountdown
 * shows the matching panel and starts a timer that Update drains across the heart image. Accepting
 * calls GetHelp, which closes the menu and continues in the chosen mode. Running out calls
 * RefuseHelp, which shows the score and ends the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueManager : MonoBehaviour
{
	public enum Mod { Ads, Coins }

	public GameObject adsUI;
	public GameObject coinsUI;
    public static ContinueManager instance;

    private bool countdownEnabled = false;
    private float timer = 0;
    private float maxTimer = 3;
    private Image heartImage;
    private Mod usedMod;

	private void Awake()
	{
        instance = this;
        heartImage = Utility.RecursiveSearch(transform, "Life").GetComponent<Image>();
	}

    private void Update()
    {
        if (countdownEnabled)
        {
            // The timer is normalised to 0..1, so with maxTimer 3 a frame of 0.5 s adds about
            // 0.167 and the heart empties after 3 seconds.
            timer += Time.deltaTime / maxTimer;
            timer = Mathf.Clamp01(timer);

            heartImage.fillAmount = 1.0f - timer;
            
            if (timer >= 1)
            {
                // RefuseHelp clears countdownEnabled, so it runs only once per countdown.
                RefuseHelp();
            }
        }
    }

    public void StartCountdown(Mod mod)
    {
		switch (mod) 
		{
		case Mod.Ads:
			adsUI.SetActive (true);
			coinsUI.SetActive (false);
			break;
		case Mod.Coins:
			coinsUI.SetActive (true);
			adsUI.SetActive (false);
			break;
		}

        timer = 0;
        countdownEnabled = true;
        usedMod = mod;
    }

    public void GetHelp()
    {
        timer = 0;
        countdownEnabled = false;
        MenuManager.instance.ShowMenu(null);
		GameManager.instance.Continue(usedMod);
    }

    public void RefuseHelp()
    {
        timer = 0;
        countdownEnabled = false;
        MenuManager.instance.ShowScore();
        GameManager.instance.ContinueEnd();
    }
}
