/*
 * Drives the menus through Session.Do commands: AddMenu toggles a menu, Escape closes the top menu
 * or toggles Pause during play, going to the background pauses, and Escape on the main menu leads
 * to quitting. The settings toggles swap sprites, set audio snapshots and quality, and persist
 * over a relaunch. The music fades in, moves from its intro to looping themes and stops when a
 * round ends.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests
{
    [Fact]
    public void J4_MenusOpenAndCloseAndPauseEscapeAndExitWork()
    {
        using Session s = Session.Returning(before: () => Advertisement.unready.Add("rewardedVideo"));
        foreach (string menu in new[] { "Settings", "Credits", "Themes" })
        {
            // The first AddMenu opens the menu over MainMenu, and the same call again closes it.
            Assert.Contains("Open menus: MainMenu, " + menu + "\n", s.Do("click MenuManager AddMenu " + menu, "show"));
            Assert.Contains("Open menus: MainMenu\n", s.Do("click MenuManager AddMenu " + menu, "show"));
            s.Do("click MenuManager AddMenu " + menu);
            // Escape closes only the menu on top and leaves MainMenu open.
            Assert.Contains("Open menus: MainMenu\n", s.Do("key Escape", "show"));
        }
        s.Do("click MenuManager Reset 0.2", "wait 1", "key Alpha1");
        Assert.True(GameManager.started && !MenuManager.InPause);
        Assert.Contains("Open menus: Pause\n", s.Do("click MenuManager AddMenu Pause", "show"));
        // During play, Escape toggles Pause: it closes the open Pause and then opens it again.
        Assert.Contains("Open menus: \n", s.Do("key Escape", "show"));
        Assert.Contains("Open menus: Pause\n", s.Do("key Escape", "show"));
        float time = GameManager.globalTime;
        s.Do("wait 1");
        // GameManager.globalTime stands still while Pause is open.
        Assert.Equal(time, GameManager.globalTime);
        // AddMenu Settings replaces Pause instead of stacking on it, and a second call leaves no
        // menu open.
        Assert.Contains("Open menus: Settings\n", s.Do("click MenuManager AddMenu Settings", "show"));
        Assert.Contains("Open menus: \n", s.Do("click MenuManager AddMenu Settings", "show"));
        s.Do("click MenuManager RemoveMenu Pause", "wait 0.1", "background", "foreground");
        // Going to the background during play opens Pause again after it was removed.
        Assert.Contains("Open menus: Pause\n", s.Do("show"));
        s.Do("click MenuManager RemoveMenu Pause");
        s.WaitFor(() => MenuManager.instance.currentMenu);
        s.Do("wait 1", "key Escape", "wait 0.3");
        Assert.Contains("Open menus: MainMenu\n", s.Do("show"));
        // After the round's end menu, Escape brings back MainMenu with the demo moving behind it.
        Assert.True(GameManager.demoMode && Mover.IsMoving());
        Assert.Contains("DarkBackground", s.Do("key Escape", "show"));
        // Escape on MainMenu darkens the screen, exits the scene within 0.6 s and destroys
        // GameManager; Application.Quit follows 0.5 s later.
        Assert.Contains("Scene Exit", s.Do("wait 0.6", "show"));
        Assert.False(GameManager.instance);
        Assert.Contains("Application.Quit", s.Do("wait 0.5"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void J5_SettingsToggleFollowSpritesSnapshotsAndReturnAtNextLaunch()
    {
        using Session s = new Session().Launch();
        string shown = s.Do("click MusicButton ChangeStatus", "click SoundButton ChangeStatus", "click VibrationButton ChangeStatus",
            "click QualityButton ChangeStatus", "click ShadowCamera SwapState", "click MenuManager AddMenu Settings", "wait 0.1", "show");
        // Muting the music gives the MusicMute snapshot, and muting the sound then gives AllMute,
        // in that order.
        Assert.Contains("Audio snapshot MusicMute\nAudio snapshot AllMute\n", shown);
        Assert.Contains("Quality level 0", shown);
        foreach (string setting in new[] { "Music", "Sound", "Vibration", "Quality" })
        {
            Assert.Contains(setting + "Button [" + setting + "Off]", shown);
            Assert.Contains("Shadow [" + setting + "Off]", shown);
        }
        Assert.False(Program.Find("ShadowCamera").activeSelf);
        Assert.Contains("Vibrate", s.Do("click VibrationButton ChangeStatus"));
        // Vibrate fires only when vibration is turned back on, not when it is turned off.
        Assert.DoesNotContain("Vibrate", s.Do("click VibrationButton ChangeStatus"));
        s.Do("quit");
        s.Launch();
        Assert.False(AudioManager.MusicEnabled || AudioManager.SoundEnabled || AudioManager.VibrationEnabled || AudioManager.HighQuality);
        Assert.False(Program.Find("ShadowCamera").activeSelf);
        Assert.Contains("Quality level 0", s.Output);
        Assert.Contains("MusicButton [MusicOff]", s.Do("click MenuManager AddMenu Settings", "wait 0.1", "show"));
    }

    [Fact]
    public void J15_MusicIntroLoopsAndFadesEffectsPlayAndMusicStopsAtGameEnd()
    {
        using Session s = Session.Returning();
        AudioSource music = Session.Get<AudioSource>("MusicManager");
        s.Do("wait 0.1");
        // The music fades in: at 0.1 s the volume is between its ends, and by 0.7 s it is full.
        Assert.InRange(music.volume, 0.01f, 0.99f);
        Assert.Contains("MusicManager plays Theme_Main\n", s.Do("wait 0.3"));
        s.Do("wait 0.3");
        Assert.Equal(1, music.volume);
        // Theme_Level starts looping within the following eight seconds.
        Assert.Contains("MusicManager plays Theme_Level (loop)", s.Do("wait 8"));
        string round = s.Do("click MenuManager Reset 0.2", "click MusicManager PlayLevelTheme", "wait 1", "key Alpha1", "wait 2.5");
        Assert.Contains("Sound MenuScore", round);
        Assert.Contains("Sound Swap", round);
        Assert.Contains("MusicManager plays Theme_StartLevel\n", round);
        Assert.Contains("MusicManager plays Theme_Level (loop)", round);
        s.WaitFor(() => MenuManager.instance.currentMenu);
        s.Do("click AdHelp RefuseHelp");
        round = s.Do("wait 1");
        // The stop is searched only after the last MenuScore sound, so it must come from the end
        // of this round.
        Assert.Contains("MusicManager stops", s.Output.Substring(s.Output.LastIndexOf("Sound MenuScore")));
        Assert.Contains("MusicManager plays Theme_Score (loop)", round);
        Assert.Contains("Sound Tick", s.Do("click AdvertisingManager ShowRewardedAd true", "wait 1"));
    }
}
