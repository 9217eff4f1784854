/*
 * Drives the menu screens and the switch between menus and gameplay. Awake finds each Menu under
 * BasePanel and Start opens the first layers. After that, buttons and other managers call
 * ShowMenu, AddMenu and RemoveMenu, which keep the two layer fields and each Menu's IsOpen in
 * step. Having no base menu is what InGame reads as playing, so ShowMenu(null) from Reset starts a
 * run and ShowScore ends it. Update turns the Escape key into the action that fits the open
 * screens, and Reset and ResetMainMenu hand the restart to GameManager after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Two menu layers: currentMenu as the base and currentAddedMenu on top. ShowMenu replaces both,
/// AddMenu toggles the top one or puts another in its place.
/// </summary>
public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the static properties below read it and return false while it is null.
    /// </summary>
    public static MenuManager instance = null;

    public Menu currentMenu; //by start is child of Panel
    public Menu currentAddedMenu; //to add to cerrent menu (like pause in score or options in pause)
    //Layer: Base(currentMenu) + Top(currentAddedMenu)

    private Menu mainMenu;
    private Menu settings;
    private Menu score;
    private Menu credits;
    private Menu pause;
    private Menu rate;
    private Menu themes;
    private Menu adHelp;
    private Menu connectGS;

    private GameObject tutorial;
    private GameObject darkBackground;

    public PlayEffect metalMenu_Score;
    public PlayEffect metalMenu_Pause;

    public bool inPause = false;
    public bool inGame = false;

    public bool showRate;
    private bool exitStarted;

    public static bool InPause
    {
        get
        {
            if (!instance)
                return false;

            // True only while the pause menu is the top layer; pause opened as a base menu does
            // not count.
            return instance.currentAddedMenu == instance.pause;
        }
    }

    public static bool InGame
    {
        get
        {
            if (!instance)
                return false;

            // No base menu means gameplay is on screen, even with a top menu such as pause over
            // it.
            return !instance.currentMenu;
        }
    }

    private void Awake()
    {
        instance = this;

        // Each path must exist under this object, or Find returns null and the GetComponent call
        // throws.
        mainMenu = transform.Find("BasePanel/MainMenu").GetComponent<Menu>();
        settings = transform.Find("BasePanel/Settings").GetComponent<Menu>();
        score = transform.Find("BasePanel/Score").GetComponent<Menu>();
        credits = transform.Find("BasePanel/Credits").GetComponent<Menu>();
        pause = transform.Find("BasePanel/Pause").GetComponent<Menu>();
        rate = transform.Find("BasePanel/Rate").GetComponent<Menu>();
        themes = transform.Find("BasePanel/Themes").GetComponent<Menu>();
        adHelp = transform.Find("BasePanel/AdHelp").GetComponent<Menu>();
        connectGS = transform.Find("BasePanel/ConnectGameServices").GetComponent<Menu>();

        darkBackground = transform.Find("BasePanel/DarkBackground").gameObject;

        tutorial = transform.Find("BasePanel/Tutorial").gameObject;
        tutorial.SetActive(false);
    }

    void Start()
    {
        // A base menu assigned in the inspector is kept; otherwise the main menu is the start
        // screen.
        if (!currentMenu) currentMenu = mainMenu;

        //to show rate screen
        if (showRate) 
            currentAddedMenu = rate;
        else
            rate.gameObject.SetActive(false);

        // Menus are opened only after both layers are chosen, so with showRate the rate menu opens
        // over the base menu.
        if (currentMenu) currentMenu.IsOpen = true;
        if (currentAddedMenu) currentAddedMenu.IsOpen = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Kept in step with the static properties each frame; OnApplicationPause reads inGame from
        // here.
        inPause = InPause;
        inGame = InGame;

        // Once the exit animation starts, Escape is ignored. Overlays outside these menus are
        // closed first, and that ends the frame's handling without the sound.
        if (!exitStarted && Input.GetKeyDown(KeyCode.Escape))
        {
            if (SelfAdsManager.selfAdsShowing)
            {
                SelfAdsManager.instance.Close();
                return;
            }

            if (UpdateManager.isShowing)
            {
                UpdateManager.instance.Close();
                return;
            }

            // The first open menu in this order is handled, so a menu layered over another closes
            // before the one beneath it. With no base menu, the pause menu is added instead.
            if (credits.IsOpen)
                RemoveMenu(credits);
            else if (settings.IsOpen)
                RemoveMenu(settings);
            else if (themes.IsOpen)
                RemoveMenu(themes);
            else if (pause.IsOpen)
                RemoveMenu(pause);
            else if (adHelp.IsOpen)
                ContinueManager.instance.RefuseHelp();
            else if (currentMenu == mainMenu)
                StartCoroutine(ExitGameAnim());
            else if (currentMenu == score)
            {
                // Leaving the score screen goes back to the main menu and restarts the game in
                // demo mode 0.2 seconds later.
                ShowMenu(mainMenu);
                ResetMainMenu(0.2f);
            }
            else if (currentMenu == null)
                AddMenu(pause);

            // Plays for any Escape that reaches this chain, even when no branch matched.
            metalMenu_Pause.Play();
        }
    }

    IEnumerator ExitGameAnim()
    {
        // Set first so further Escape presses cannot start a second exit.
        exitStarted = true;
        darkBackground.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        // After half a second with the dark background shown, the game services object is
        // destroyed and the Exit scene loads.
        Destroy(GameServiceManager.instance);
        SceneManager.LoadSceneAsync("Exit");
    }

    private void OnApplicationPause(bool pause)
    {
        // The check on the top layer matters: AddMenu with the menu already on top would close it,
        // so a second app pause would unpause the game.
        if (pause && inGame && currentAddedMenu != this.pause) AddMenu(this.pause);
    }

    public void ShowMenu(Menu menu)
    {
        // Closing the top layer first means a new base menu never appears under an overlay left
        // from the old screen.
        if (currentAddedMenu != null)
        {
            currentAddedMenu.IsOpen = false;
            currentAddedMenu = null;
        }

        if (currentMenu != null)
            currentMenu.IsOpen = false;
            
        // Passing null leaves no base menu, which InGame reads as playing.
        currentMenu = menu;
        
        if (menu != null)
            currentMenu.IsOpen = true;
    }

    public void AddMenu(Menu menu)
    {
        // Passing the current top menu closes it, so one button can open and close it. Another
        // menu closes it and takes its place, as the top layer holds one menu.
        if (menu != currentAddedMenu)
        {
            if (currentAddedMenu != null)
                currentAddedMenu.IsOpen = false;
            menu.IsOpen = true;
            currentAddedMenu = menu;

            if (menu == pause) GameManager.instance.ResetPreGameTimer();
        }
        else
            RemoveMenu(menu);
    }

    public void RemoveMenu(Menu menu)
    {
        // The menu's animator is closed even when the menu sits in neither layer. Each layer field
        // is cleared only if it holds this menu, and removing the base menu this way makes InGame
        // true.
        menu.IsOpen = false;

        if (currentAddedMenu == menu)
            currentAddedMenu = null;

        if (currentMenu == menu)
            currentMenu = null;
    }

    public void Reset(float delay)
    {
        // Shown at most once: after a best time above 10 with game services signed out, the
        // connect prompt is added and PreAuthenticated is set. In that case this call does not
        // restart the game.
        if (GameManager.bestTime > 10f && (GameServiceManager.IsAuthenticated() == false) && (PlayerPrefs.GetInt("PreAuthenticated", 0) == 0))
        {
            ShowConnectGS();

            PlayerPrefs.SetInt("PreAuthenticated", 1);
        }
        else
        {
            // Otherwise both layers close, which starts play, and the restart follows after delay
            // seconds.
            ShowMenu(null);
            metalMenu_Score.Play();
            StartCoroutine(ResetAnim(delay));
        }
    }

    public void ResetMainMenu(float delay)
    {
        // The same restart as Reset, but in demo mode, with no sound and no connect prompt.
        StartCoroutine(ResetAnim(delay, true));
    }

    IEnumerator ResetAnim(float delay, bool demo = false)
    {
        yield return new WaitForSeconds(delay);

        // The tutorial shows only if it is still pending and the player has not paused during the
        // delay.
        if (GameManager.showTutorial && !InPause)
            ShowTutorial();

        GameManager.instance.Reset(demo);
    }

    public void ShowTutorial()
    {
        // Clearing showTutorial makes the tutorial one-time until something sets it again.
        tutorial.SetActive(true);

        GameManager.inTutorial = true;
        GameManager.showTutorial = false;
    }

    public void OpenSite(string url)
    {
        Application.OpenURL(url);
    }

    public void OpenStore()
    {
        //use ratestore in every os
        Application.OpenURL(CheckVersion.GetStoreUrl(CheckVersion.StoreType.app));
    }
    public void RateStore()
    {
        //use ratestore in every os
        Application.OpenURL(CheckVersion.GetStoreUrl(CheckVersion.StoreType.app));

        // Unlike OpenStore, this also records in PlayerPrefs that the store page was opened for
        // rating.
        PlayerPrefs.SetInt("Rated", 1);        
    }

    public void Share()
    {
        ShareScreenshot.instance.ShareText();
    }

    public void ShowScore()
    {
        // Score becomes the base menu, so InGame turns false and Mover stops advancing its offset.
        ShowMenu(score);
        metalMenu_Score.Play();

        MusicManager.instance.PlayScoreTheme();
        // The GameManager coroutine runs on this component, so it stops if this object is disabled
        // or destroyed.
        StartCoroutine(GameManager.instance.ShowAltOptions());
    }

    public void ShowAdHelp(ContinueManager.Mod mod)
    {
        // The countdown runs in the ContinueManager on the help menu itself, while Escape on this
        // screen calls RefuseHelp on ContinueManager.instance.
        ShowMenu(adHelp);
        adHelp.GetComponent<ContinueManager>().StartCountdown(mod);
    }

    public void ShowConnectGS()
    {
        // Because it is a top-layer menu, a second call while it is open closes it.
        AddMenu(connectGS);
    }

    public void SendEmail()
    {
        // Subject holds the version and the store as a number. Version 1.2 on store 1 gives "VALRETIX
        // 1.2v1".
        Application.OpenURL("mailto:support@studio.example?subject=VALRETIX " + CheckVersion.instance.actualVersion + "v" + (int)CheckVersion.instance.store + "&body=");
    }

    public void OpenTwitter()
    {
        // Uses the app's URL scheme when the app is installed, otherwise the web page.
        if (MobileUtility.TwitterInstalled())
            Application.OpenURL("twitter://user?screen_name=ExampleStudio");
        else
            Application.OpenURL("https://twitter.com/ExampleStudio");
    }

    public void OpenFacebook()
    {
        if(MobileUtility.FacebookInstalled())
            Application.OpenURL("fb://page/000000000000000");
        else
            Application.OpenURL("https://www.facebook.com/000000000000000");
    }

    /// <summary>
    /// Opens the same pages as OpenTwitter.
    /// </summary>
    public void OpenTwitterPrileTix()
    {
        if (MobileUtility.TwitterInstalled())
            Application.OpenURL("twitter://user?screen_name=ExampleStudio");
        else
            Application.OpenURL("https://twitter.com/ExampleStudio");
    }

    public void OpenItunes()
    {
        Application.OpenURL(CheckVersion.iTunesStore_web);
    }

    public void OpenPlayStore()
    {
        Application.OpenURL(CheckVersion.googlePlayStore_web);
    }

}
