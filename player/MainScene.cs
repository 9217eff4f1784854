// The main scene, built in code as the engine's scene file would hold it: every object the scripts
// look up, with its components and the inspector values the game needs. Objects are created in the
// order their Awake calls need (MenuManager before GameManager before SelfAdsManager).
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// A static class holding no state beyond the ThemeCount constant: RegisterResources, BuildExit and
/// Build make new objects on every call, and the private helpers at the bottom do all the creating,
/// so each object's name, parent and starting active state come from one of them.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Sizes both WeaveManager.themes and the row of Theme_N buttons in the themes list, so button
    /// Theme_5 and weave.themes[5] belong to the same theme; the list gets one more entry, Random,
    /// with themeNum -1.
    /// </summary>
    const int ThemeCount = 28;

    /// <summary>Blank prefabs and silent music clips for Resources.Load.</summary>
    public static void RegisterResources()
    {
        // Each prefab is a root object of that name with a SpriteRenderer and a child named Shadow
        // that has its own SpriteRenderer, registered under the Resources path Prefabs/Sphere or
        // Prefabs/Segment.
        foreach (string prefab in new[] { "Sphere", "Segment" })
        {
            GameObject g = new GameObject(prefab);
            g.AddComponent<SpriteRenderer>();
            Add<SpriteRenderer>("Shadow", g.transform);
            Engine.RegisterResource("Prefabs/" + prefab, g);
        }
        // The music clips carry only a name and a length in seconds (8, 60, 2 and 30), and
        // Program.Launch registers them before the scene is built, so a Resources.Load made while
        // the scene starts finds them.
        Engine.RegisterResource("Sounds/Theme_Main", new AudioClip { name = "Theme_Main", length = 8 });
        Engine.RegisterResource("Sounds/Theme_Level", new AudioClip { name = "Theme_Level", length = 60 });
        Engine.RegisterResource("Sounds/Theme_StartLevel", new AudioClip { name = "Theme_StartLevel", length = 2 });
        Engine.RegisterResource("Sounds/Theme_Score", new AudioClip { name = "Theme_Score", length = 30 });
    }

    /// <summary>
    /// Builds the whole Exit scene: one root named Exit holding the Exit component; Program.Launch
    /// registers this method under the scene name Exit.
    /// </summary>
    public static void BuildExit()
    {
        Add<Exit>("Exit");
    }

    /// <summary>
    /// The PlayEffect sounds are made first because later objects store references to them: swap is
    /// shared by the four switch buttons and the tutorial, and click, denied and unlock by every
    /// theme button.
    /// </summary>
    public static void Build()
    {
        // A root named Sounds collects every sound effect as a child, each with its own
        // AudioSource and PlayEffect.
        Transform sounds = Obj("Sounds").transform;
        PlayEffect swap = Sound("Swap", sounds), click = Sound("Click", sounds);
        PlayEffect denied = Sound("Denied", sounds), unlock = Sound("Unlock", sounds);

        // The four snapshots carry nothing but their names, which is all
        // AudioMixerSnapshot.TransitionTo prints here.
        AudioManager audio = Add<AudioManager>("AudioManager");
        audio.normal = new AudioMixerSnapshot { name = "Normal" };
        audio.soundEffectsMuted = new AudioMixerSnapshot { name = "SoundEffectsMuted" };
        audio.musicMute = new AudioMixerSnapshot { name = "MusicMute" };
        audio.allMute = new AudioMixerSnapshot { name = "AllMute" };
        // The AudioSource goes on before MusicManager, so the source already exists on the object
        // by the time MusicManager is added.
        GameObject music = Obj("MusicManager");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicManager>();
        Add<CashManager>("CashManager").tick = Sound("Tick", sounds);
        Add<AdvertisingManager>("AdvertisingManager").ding = Sound("Ding", sounds);
        Add<UnityAnalyticsIntegration>("Analytics");
        Add<ProfileManager>("ProfileManager");
        Add<GameServiceManager>("GameServiceManager");
        CheckVersion version = Add<CheckVersion>("CheckVersion");
        version.bundleID = "com.PrileTix.VALRETIX";
        version.tier = 1;
        version.actualVersion = 1;
        DifficultManager difficulty = Add<DifficultManager>("DifficultManager");
        difficulty.minVelocity = 1.5f;
        difficulty.maxVelocity = 4;
        difficulty.difficult = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        Add<SmoothTime>("SmoothTime");
        Add<TouchMouse>("TouchMouse");
        GameObject share = Obj("ShareScreenshot");
        share.AddComponent<ShareScreenshot>();
        share.AddComponent<GUITexture>();
        share.AddComponent<ScreenShoter>();
        // Its Start sets the static LoadMainScene.loaded to true, which marks that this scene has
        // started.
        Add<LoadMainScene>("LoadMainScene");

        // The camera climbs through the weave; the four switch buttons ride at its bottom.
        GameObject camera = Obj("Main Camera");
        // With orthographicSize 8 the view is 16 units tall centred on y 8, so at the start it
        // runs from y 0 to y 16, and Camera.ScreenToWorldPoint maps the bottom screen row to y 0.
        camera.transform.position = new Vector3(0, 8, -10);
        camera.AddComponent<Camera>().orthographicSize = 8;
        camera.AddComponent<Mover>();
        camera.AddComponent<CameraManager>();
        camera.AddComponent<ReplaceShader>();
        camera.AddComponent<ChangeResolution>();
        // ShadowCamera and the switch buttons are children of the camera, so they keep their place
        // on screen as the camera's transform moves.
        Add<ShadowCamera>("ShadowCamera", camera.transform);
        for (int i = 0; i < 4; i++)
        {
            GameObject button = Obj("Switch_" + i, camera.transform);
            // x is i * 2 - 3, giving -3, -1, 1 and 3; with the camera at y 8 and z -10 the world
            // centre is y 2, z 0, so each 2 by 4 collider spans y 0 to 4 and x -4 to -2 for button
            // 0 up to 2 to 4 for button 3, the four touching edge to edge along the bottom of the
            // view.
            button.transform.localPosition = new Vector3(i * 2 - 3, -6, 10);
            button.AddComponent<SpriteRenderer>();
            button.AddComponent<BoxCollider2D>().size = new Vector2(2, 4);
            ButtonSwitch buttonSwitch = button.AddComponent<ButtonSwitch>();
            buttonSwitch.numButton = i;
            // KeyCode.Alpha1 + i gives Alpha1 to Alpha4, so keys 1 to 4 belong to buttons 0 to 3;
            // the input command key Alpha3 sets the key that button 2 listens for.
            buttonSwitch.keyActivator = KeyCode.Alpha1 + i;
            buttonSwitch.playEffect = swap;
        }

        WeaveManager weave = Add<WeaveManager>("Weave");
        weave.themes = new WeaveManager.Theme[ThemeCount];
        for (int i = 0; i < ThemeCount; i++)
        {
            weave.themes[i] = new WeaveManager.Theme { name = i == 0 ? "BASIC" : "THEME " + i };
            // Theme 0 is named BASIC and the rest THEME 1 to THEME 27. Each of the five colours
            // takes red, green and blue from a whole number 0 to 255 built from the theme and
            // colour index modulo 256, divided by 255: theme 0 colour 0 is black, theme 1 colour 0
            // is red 37, green 91, blue 17 over 255. The formula has no randomness, so every run
            // gives the same palettes.
            for (int c = 0; c < 5; c++)
                weave.themes[i].colors[c] = new Color((i * 37 + c * 71) % 256 / 255f, (i * 91 + c * 53) % 256 / 255f, (i * 17 + c * 131) % 256 / 255f);
        }
        EndAnimation end = Add<EndAnimation>("EndAnimation");
        end.weave = weave.transform;
        end.anim = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        // Pin_1 to Pin_4 sit under EndAnimation at x -3, -1, 1 and 3, the same x offsets as the
        // four switch buttons.
        for (int i = 0; i < 4; i++)
            Obj("Pin_" + (i + 1), end.transform).transform.localPosition = new Vector3(i * 2 - 3, 0, 0);
        GameObject segment = Obj("Segment");
        segment.AddComponent<SpriteRenderer>();
        segment.AddComponent<ChangeSegment>();

        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<CanvasScaler>();
        canvas.AddComponent<ScreenResizer>();
        CanvasAdapter adapter = canvas.AddComponent<CanvasAdapter>();
        // baseRect and overRect both point at the canvas's own RectTransform, and the two covers
        // are empty children of the canvas.
        adapter.baseRect = adapter.overRect = canvas.GetComponent<RectTransform>();
        adapter.covers = new[] { Obj("CoverTop", canvas.transform), Obj("CoverBottom", canvas.transform) };

        // The HUD labels start with empty text; only BestLabel_Panel has text set here.
        Transform hud = Obj("HUD", canvas.transform).transform;
        Transform timePanel = Obj("Time_Panel", hud).transform;
        timePanel.gameObject.AddComponent<CanvasGroup>();
        Label("ActualTime_Sec", timePanel);
        Label("ActualTime_Mil", timePanel);
        Label("BestLabel_Panel", hud, "BEST!");
        Add<BestLine>("LastLine", hud);
        // LastLine keeps whatever BestLine's last field starts as, and only BestLine sets it to
        // false, which is the one thing telling the two apart.
        Add<BestLine>("BestLine", hud).last = false;
        // CashVisualizer and CashAdder each sit on the same object as a Text label, Cash and
        // CashAdder.
        Label("Cash", hud).gameObject.AddComponent<CashVisualizer>();
        Label("CashAdder", hud).gameObject.AddComponent<CashAdder>();

        // MenuManager is created before GameManager and SelfAdsManager, and every menu panel below
        // hangs under its child BasePanel.
        MenuManager menus = Add<MenuManager>("MenuManager", canvas.transform);
        menus.metalMenu_Score = Sound("MenuScore", sounds);
        menus.metalMenu_Pause = Sound("MenuPause", sounds);
        Transform basePanel = Obj("BasePanel", menus.transform).transform;

        Transform main = Panel("MainMenu", basePanel);
        Label("Title", main, "Untie the knots");
        // The badge is a grandchild, MainMenu then ThemesButton then Badge, and its CanvasGroup
        // and Count label are in place before NewThemeCounter is added.
        GameObject badge = Obj("Badge", Obj("ThemesButton", main).transform);
        badge.AddComponent<CanvasGroup>();
        Label("Count", badge.transform);
        badge.AddComponent<NewThemeCounter>();
        GameObject rewardButton = Obj("RewardButton", main);
        Label("Reward", rewardButton.transform, "Watch a video: +500");
        // RewardManager controls the CanvasGroup and Button of its own object, RewardButton, which
        // also holds the Reward label as a child.
        RewardManager reward = rewardButton.AddComponent<RewardManager>();
        reward.controlledGroup = rewardButton.AddComponent<CanvasGroup>();
        reward.controlledButton = rewardButton.AddComponent<Button>();

        Transform settings = Panel("Settings", basePanel);
        // For each setting the names come from the enum value, so Music gives MusicOption holding
        // MusicButton and a Shadow image, with sprites MusicOn and MusicOff; Program.Show prints
        // an Image's sprite name in brackets.
        foreach (ChangeSprite.Type type in new[] { ChangeSprite.Type.Music, ChangeSprite.Type.Sound, ChangeSprite.Type.Vibration, ChangeSprite.Type.Quality })
        {
            Transform option = Obj(type + "Option", settings).transform;
            GameObject button = Obj(type + "Button", option);
            button.AddComponent<Image>();
            ChangeSprite sprite = button.AddComponent<ChangeSprite>();
            sprite.type = type;
            sprite.on = new Sprite { name = type + "On" };
            sprite.off = new Sprite { name = type + "Off" };
            Add<Image>("Shadow", option);
        }

        Transform score = Panel("Score", basePanel);
        Label("ScoreTime_Sec", score);
        Label("ScoreTime_Mil", score);
        Label("NewBest", score, "NEW BEST!");
        // Label returns the Text, so RecordPanel is itself a label reading BEST and also the
        // parent of the two record time labels.
        Transform record = Label("RecordPanel", score, "BEST").transform;
        Label("RecordTime_Sec", record);
        Label("RecordTime_Mil", record);
        AltOptionManager options = Add<AltOptionManager>("AltOptions", score);
        // All three alternative panels are labels directly under AltOptions with probability 0.5;
        // SharePanel's control type is none.
        options.panels = new[]
        {
            AltPanel("RatePanel", "Enjoying it? Rate the game", AltOptionManager.ControlType.rate, options.transform),
            AltPanel("AdsPanel", "Watch a video: +500", AltOptionManager.ControlType.ads, options.transform),
            AltPanel("SharePanel", "Share your time", AltOptionManager.ControlType.none, options.transform)
        };

        Label("CreditsText", Panel("Credits", basePanel), "Made with Unity");
        Label("PauseText", Panel("Pause", basePanel), "PAUSED");
        Label("RateText", Panel("Rate", basePanel), "Enjoying it? Rate the game");

        // ThemesManager and Scroll share the List object inside the Themes panel; the scroll's
        // getInCurve falls from 1 at time 0 to 0 at time 1.
        Transform list = Obj("List", Panel("Themes", basePanel)).transform;
        ThemesManager themes = list.gameObject.AddComponent<ThemesManager>();
        Scroll scroll = list.gameObject.AddComponent<Scroll>();
        scroll.maxSlide = 2000;
        scroll.getInCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
        // i starts at -1, so the list holds 29 buttons: Random with themeNum -1 first, then
        // Theme_0 to Theme_27. Every button gets the three sounds and an Unlocked image in
        // transparent white; only the numbered ones get the Locked group with its Price, the
        // ThemeName label and five swatches c_0 to c_4, one per colour of a weave theme.
        for (int i = -1; i < ThemeCount; i++)
        {
            Theme theme = Add<Theme>(i < 0 ? "Random" : "Theme_" + i, list);
            theme.themeNum = i;
            theme.denied = denied;
            theme.unlockedEffect = unlock;
            theme.buttonClick = click;
            Add<Image>("Unlocked", theme.transform).color = Utility.whiteTransp;
            if (i < 0)
                continue;
            GameObject locked = Obj("Locked", theme.transform);
            locked.AddComponent<CanvasGroup>();
            Label("Price", locked.transform);
            Label("ThemeName", theme.transform);
            for (int c = 0; c < 5; c++)
                Add<Image>("c_" + c, theme.transform);
        }

        Transform adHelp = Panel("AdHelp", basePanel);
        // ContinueManager sits on the AdHelp panel itself and holds the objects of the two labels,
        // Ads and Coins; Life is a plain image beside them.
        ContinueManager continueManager = adHelp.gameObject.AddComponent<ContinueManager>();
        continueManager.adsUI = Label("Ads", adHelp, "Watch a video to go on").gameObject;
        continueManager.coinsUI = Label("Coins", adHelp, "Go on for 1500 coins").gameObject;
        Add<Image>("Life", adHelp);
        Label("ConnectText", Panel("ConnectGameServices", basePanel), "Sign in to save your progress");
        // Created inactive, so Program.Show leaves it and its subtree out until something
        // activates it; its colour is black at 0.8 alpha.
        Obj("DarkBackground", basePanel, false).AddComponent<Image>().color = new Color(0, 0, 0, 0.8f);
        // The Tutorial object carries no Menu, unlike the panels; TutorialPanel under it has an
        // Animator, the TutorialManager with the shared swap sound, and the text label.
        GameObject tutorial = Obj("TutorialPanel", Obj("Tutorial", basePanel).transform);
        tutorial.AddComponent<Animator>();
        tutorial.AddComponent<TutorialManager>().swapEffect = swap;
        Label("TutorialText", tutorial.transform, "Swap neighbouring strands to untie the crossings");

        // GameManager comes after MenuManager and gets two sound effects of its own, Record and
        // Stop.
        GameManager game = Add<GameManager>("GameManager");
        game.record = Sound("Record", sounds);
        game.stop = Sound("Stop", sounds);

        // SelfAdsManager comes after GameManager; its AdsPanel and the UpdatePanel under
        // UpdateManager start inactive, so Show leaves them out until they are turned on.
        Transform selfAds = Add<SelfAdsManager>("SelfAds", canvas.transform).transform;
        Add<Image>("ImagePanel", Obj("AdsPanel", selfAds, false).transform);
        Transform update = Add<UpdateManager>("Update", canvas.transform).transform;
        Label("UpdateText", Obj("UpdatePanel", update, false).transform, "A new version is out");
        GameObject framerate = Obj("Framerate", canvas.transform);
        framerate.AddComponent<Image>();
        Label("Fps", framerate.transform);
        framerate.AddComponent<ShowFramerate>();
        Label("DebugText", Add<DebugManager>("Debug", canvas.transform).transform);
        // The label's text and the Version component's field are set separately, both to 1.0.
        Label("Version", canvas.transform, "1.0").gameObject.AddComponent<Version>().version = "1.0";
    }

    /// <summary>
    /// Every scene object is made here: a null parent leaves it at the root, and active false is
    /// passed only for objects that start hidden (DarkBackground, the self ads panel and the update
    /// panel).
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Makes a new object per call, so Add never puts two components on one object; where several
    /// components must share an object, Build uses Obj and AddComponent instead.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// The text defaults to empty, which Program.Show prints as a pair of quotes.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Each panel gets Animator, CanvasGroup and Menu; Program.Show reads Menu.IsOpen to list the
    /// open menus and to leave closed ones out.
    /// </summary>
    static Transform Panel(string name, Transform parent)
    {
        GameObject g = Obj(name, parent);
        g.AddComponent<Animator>();
        g.AddComponent<CanvasGroup>();
        g.AddComponent<Menu>();
        return g.transform;
    }

    /// <summary>
    /// Each effect gets its own object under Sounds with an AudioSource holding a 0.3-second clip
    /// named after the effect; the PlayEffect returned is the one reference every user of that
    /// sound shares.
    /// </summary>
    static PlayEffect Sound(string name, Transform sounds)
    {
        GameObject g = Obj(name, sounds);
        g.AddComponent<AudioSource>().clip = new AudioClip { name = name, length = 0.3f };
        return g.AddComponent<PlayEffect>();
    }

    /// <summary>
    /// Every alternative panel gets probability 0.5; the panel object is the label itself, named
    /// name and showing text.
    /// </summary>
    static AltOptionManager.Panels AltPanel(string name, string text, AltOptionManager.ControlType type, Transform parent)
    {
        return new AltOptionManager.Panels { panel = Label(name, parent, text).gameObject, probability = 0.5f, controlType = type };
    }
}
