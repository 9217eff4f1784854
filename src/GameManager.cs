/*
 * Runs each round and the saved profile. Its static flags and globalTime are shared with other
 * scripts. In a non-demo, unpaused round, Update advances the clock, saves a snapshot of
 * Mover.offset and time every 0.2 s into a ring buffer, shows a record banner once, and checks
 * achievements. EndGame stops the mover and either closes the round at once through ContinueEnd or
 * leaves it open so Continue can rewind to an older snapshot. Awake loads counters from
 * PlayerPrefs before Start calls Reset(true), which starts a demo round; SaveProfile and
 * SaveSettings write them back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using VALRETIX;

public class GameManager : MonoBehaviour {
    public static GameManager instance;

    /// <summary>
    /// inGame gates the clock in Update, and demoMode marks a round that runs without clock,
    /// snapshots or achievements.
    /// </summary>
    public static bool allowInteraction = true;
    public static bool inGame;
    public static bool inTutorial;
    public static bool demoMode;

    public static float globalTime = 0;                                         // Current playing time
    public static float lastTime = 10;                                          // Last playing time
    public static float lastOffset = -10f;                                      // Last offset of the last playing
    public static float bestOffsetUsed = lastOffset;                            // Offset to punish or reward the player knowing him old playing position
    public static float lastOffsetUsed = lastOffset;                            // Offset to continue the game from the same place of the last playing
    public static bool started;                                                 // The first player's movement

    public static float bestTime;
    public static float bestOffset;

    Text actualTime_Sec_Text;                       // Ingame actual time value
    Text actualTime_Mil_Text;                       // Ingame actual time value
    Text scoreTime_Sec_Text;                        // Score panel actual time value
    Text scoreTime_Mil_Text;                        // Score panel actual time value
    Text recordTime_Sec_Text;                       // Score panel record value
    Text recordTime_Mil_Text;                       // Score panel record value
    GameObject bestLabel_Panel;
    GameObject record_Panel;
    GameObject newBest_Panel;
    GameObject time_Panel;
    public PlayEffect record;
    public PlayEffect stop;

    public bool resetPlayerPrefs;
    public bool userTest;

    int numStartGames;

    public int numPlayedGames;
    public float numUntiedKnots;
    public float totalPlayTime;

    public static bool showTutorial;

    bool newRecord;
    float preGameTimer;
    bool autoShowedTutorial;

    [HideInInspector]
    public bool enableRewardedVideo;                   // Flag to Enable the Ads if you lose the game
    public bool continued;

    Coroutine showBestTime;

    /// <summary>
    /// Counts down game ends between cloud saves; its starting value of 0 makes the first
    /// ContinueEnd save.
    /// </summary>
    int saveStatusOnCloud;

    #region Past Status --> Continue from last state

    [System.Serializable]
    public class PastState {
        public float offset;
        public float time;
        public PastState(float offset, float time) {
            this.offset = offset;
            this.time = time;
        }
    }

    /// <summary>
    /// A ring of ten snapshots: pastStatesIndex is the next slot to write, and useOld turns true
    /// once writing has wrapped.
    /// </summary>
    PastState[] pastStates = new PastState[10];
    int pastStatesIndex;
    bool useOld;
    float saveStateStep;

    public void AddState() {
        pastStates[pastStatesIndex] = new PastState(Mover.offset, globalTime);
        pastStatesIndex++;
        if (pastStatesIndex >= pastStates.Length) {
            pastStatesIndex = 0;
            useOld = true;
        }
    }

    /// <summary>
    /// Only the write position and wrap flag are reset; stored snapshots stay until they are
    /// overwritten.
    /// </summary>
    public void ResetStates() {
        pastStatesIndex = 0;
        useOld = false;
    }

    /// <summary>
    /// After a wrap this returns the slot eight writes behind the newest, about 1.6 s at 0.2 s
    /// steps: with the newest at slot 3 the index is 4 and slot 5 is returned, and with the newest
    /// at 8 the index is 9 and slot 0 is returned. Before any wrap slot 0 is returned.
    /// </summary>
    public PastState GetOldState() {
        if (useOld && pastStatesIndex + 1 < pastStates.Length) {
            return pastStates[pastStatesIndex + 1];
        } else {
            return pastStates[0];
        }
    }

    #endregion

    #region AchievementManaging

    /// <summary>
    /// Unlock flags match the value and code arrays by index; Awake reads back only the score
    /// flags, keyed by achievement code.
    /// </summary>
    bool[] scoreAchievement = new bool[8];
    float[] scoreAchievementValue = new float[] { 25f, 50f, 75f, 100f, 200f, 300f, 500f, 1000f };
    string[] scoreAchievementCode = new string[] {
        GPGSIDs.achievement_25_seconds,
        GPGSIDs.achievement_50_seconds,
        GPGSIDs.achievement_75_seconds,
        GPGSIDs.achievement_100_seconds,
        GPGSIDs.achievement_200_seconds,
        GPGSIDs.achievement_300_seconds,
        GPGSIDs.achievement_500_seconds,
        GPGSIDs.achievement_1000_seconds };

    bool[] knotsAchievement = new bool[5];
    float[] knotsAchievementValue = new float[] { 500, 1000, 10000, 50000, 100000 };
    string[] knotsAchievementCode = new string[] {
        GPGSIDs.achievement_500_knots,
        GPGSIDs.achievement_1000_knots,
        GPGSIDs.achievement_10000_knots,
        GPGSIDs.achievement_50000_knots,
        GPGSIDs.achievement_100000_knots };

    bool[] gamesAchievement = new bool[4];
    float[] gamesAchievementValue = new float[] { 50, 100, 500, 1000 };
    string[] gamesAchievementCode = new string[] {
        GPGSIDs.achievement_50_games,
        GPGSIDs.achievement_100_games,
        GPGSIDs.achievement_500_games,
        GPGSIDs.achievement_1000_games };

    #endregion

    /// <summary>
    /// UI objects are cached by scene name, and GameObject.Find returns only active objects, so
    /// these must be active at load.
    /// </summary>
    private void Awake() {
        Application.targetFrameRate = 60;
        for (int i = 0; i < scoreAchievement.Length; i++) {
            scoreAchievement[i] = PlayerPrefs.GetInt(scoreAchievementCode[i], 0) == 1;
        }
        instance = this;

        actualTime_Sec_Text = GameObject.Find("ActualTime_Sec").GetComponent<Text>();
        actualTime_Mil_Text = GameObject.Find("ActualTime_Mil").GetComponent<Text>();
        scoreTime_Sec_Text = GameObject.Find("ScoreTime_Sec").GetComponent<Text>();
        scoreTime_Mil_Text = GameObject.Find("ScoreTime_Mil").GetComponent<Text>();
        recordTime_Sec_Text = GameObject.Find("RecordTime_Sec").GetComponent<Text>();
        recordTime_Mil_Text = GameObject.Find("RecordTime_Mil").GetComponent<Text>();
        bestLabel_Panel = GameObject.Find("BestLabel_Panel");
        time_Panel = GameObject.Find("Time_Panel");
        record_Panel = GameObject.Find("RecordPanel");
        newBest_Panel = GameObject.Find("NewBest");
        numStartGames = PlayerPrefs.GetInt("NumStartGames", 0);
        bestTime = PlayerPrefs.GetFloat("BestTime", 0);
        bestOffset = bestOffsetUsed = PlayerPrefs.GetFloat("BestOffset", -10);


        // The count is raised before the check, so the rating prompt can be flagged from the
        // fourth launch on, once best time is at least 25 s. Setting RateRequested_0 keeps it from
        // being flagged again.
        numStartGames++;
        if(numStartGames >= 4 && bestTime >= 25f && PlayerPrefs.GetInt("RateRequested_0",0) == 0) {
            MenuManager.instance.showRate = true;
            PlayerPrefs.SetInt("RateRequested_0", 1);
        }

        PlayerPrefs.SetInt("NumStartGames", numStartGames);
        numPlayedGames = PlayerPrefs.GetInt("NumPlayedGames", 0);
        numUntiedKnots = PlayerPrefs.GetFloat("NumUntiedNodes", 0);
        totalPlayTime = PlayerPrefs.GetFloat("TotalPlayTime", 0);
        // The stored flag defaults to on and is written as 0 at once, so a later launch reads
        // false unless something sets it again.
        showTutorial = PlayerPrefs.GetInt("ShowTutorial", 1) == 1;
        PlayerPrefs.SetInt("ShowTutorial", 0);
        PlayerPrefs.Save();
    }

    public void AddPlayedGames(float totalTime) {
        numPlayedGames++;
        totalPlayTime += totalTime;
        SaveProfile();
        CheckGamesAchievements(numPlayedGames);
    }

    public void AddUntiedNodes(float num) {
        numUntiedKnots += num;
    }

    /// <summary>
    /// Reset(true) starts a demo round before settings load. The forced checks then resend every
    /// unlock the saved totals reach.
    /// </summary>
    private void Start() {
        Reset(true);
        LoadProfile();
        CheckAllAchievements();
    }

    public void Reset(bool startDemo = false) {
        StartCoroutine(HideAltOptions());
        demoMode = startDemo;
        allowInteraction = true;
        inGame = false;
        // lastTime has to be read before globalTime is zeroed.
        lastTime = GameManager.globalTime;
        GameManager.globalTime = 0;
        GameManager.started = false;
        enableRewardedVideo = false;
        continued = false;
        newRecord = false;

        SetText(0, actualTime_Sec_Text, actualTime_Mil_Text, 1f, 0.7f, 0.55f);
        bestLabel_Panel.SetActive(false);

        if (WeaveManager.instance) {
            WeaveManager.instance.Reset();
            Mover.Reset();
        }
        ResetPreGameTimer();
        autoShowedTutorial = false;

        lastOffsetUsed = lastOffset;
        bestOffsetUsed = bestOffset;

        // A demo round starts at once, and Update then neither runs the clock nor saves snapshots.
        if (startDemo) {
            StartGame(true);
        }
        // A pending best-time coroutine is stopped so it cannot toggle panels during the next
        // round, and the clock it hid is shown again.
        if (showBestTime != null) {
            StopCoroutine(showBestTime);
            showBestTime = null;
            time_Panel.GetComponent<CanvasGroup>().alpha = 1;
        }
    }

    public void ResetPreGameTimer() {
        preGameTimer = 0;
    }

    void Update() {
        // The clock, snapshots, record banner and achievement checks run only in a non-demo round
        // that is not paused.
        if (GameManager.inGame && !MenuManager.InPause && !demoMode) {
            // Time left over from an earlier countdown runs out first. The default 0 makes the
            // first frame of play take a snapshot.
            saveStateStep -= Time.deltaTime;
            if (saveStateStep <= 0) {
                AddState();
                saveStateStep = 0.2f;
            }

            globalTime += Time.deltaTime;
            SetText(globalTime, actualTime_Sec_Text, actualTime_Mil_Text, 1f, 0.7f, 0.55f);

            // This fires once per round, when the clock passes a positive best time. newRecord
            // blocks repeats until Reset, and with no best yet (0) there is no banner.
            if (globalTime > bestTime && bestTime > 0 && !newRecord) {
                newRecord = true;
                time_Panel.GetComponent<CanvasGroup>().alpha = 0;
                bestLabel_Panel.SetActive(true);
                showBestTime = StartCoroutine(ShowBestTimeAnim());
                record.Play();
            }

            CheckScoreAchievements(globalTime);
            CheckKnotsAchievements(numUntiedKnots);
        }

        // Idle time before the first move is counted. After 10 s, or 5 s when best time is under
        // 30, the tutorial opens, and it does not open again until Reset clears
        // autoShowedTutorial.
        if (MenuManager.InGame && !GameManager.started && !autoShowedTutorial && !MenuManager.InPause) {
            preGameTimer += Time.deltaTime;
            if (preGameTimer > (bestTime >= 30 ? 10 : 5)) {
                autoShowedTutorial = true;
                MenuManager.instance.ShowTutorial();
            }
        }
    }

    #region Profile and Achievements

    public void OpenLeaderboard() {
        GameServiceManager.ShowLoaderboard();
    }

    public void OpenAchiements() {
        GameServiceManager.ShowAchievement();
    }

    public void Authenticate() {
        GameServiceManager.SignIn();
    }

    /// <summary>
    /// With force, every threshold already reached calls UnlockAchievement again, even if it is
    /// already flagged.
    /// </summary>
    public void CheckAllAchievements() {
        CheckScoreAchievements(bestTime, true);
        CheckKnotsAchievements(numUntiedKnots, true);
        CheckGamesAchievements(numPlayedGames, true);
    }

    /// <summary>
    /// Each threshold the score reaches is unlocked and flagged, and flagged ones are skipped
    /// unless forced. A score of 80 unlocks the 25, 50 and 75 entries.
    /// </summary>
    void CheckScoreAchievements(float score, bool force = false) {
        for (int i = 0; i < scoreAchievement.Length; i++) {
            if (force || !scoreAchievement[i]) {
                if (score >= scoreAchievementValue[i]) {
                    GameServiceManager.UnlockAchievement(scoreAchievementCode[i]);
                    scoreAchievement[i] = true;
                }
            }
        }
    }

    void CheckKnotsAchievements(float knots, bool force = false) {
        for (int i = 0; i < knotsAchievement.Length; i++) {
            if (force || !knotsAchievement[i]) {
                if (knots >= knotsAchievementValue[i]) {
                    GameServiceManager.UnlockAchievement(knotsAchievementCode[i]);
                    knotsAchievement[i] = true;
                }
            }
        }
    }

    void CheckGamesAchievements(float games, bool force = false) {
        for (int i = 0; i < gamesAchievement.Length; i++) {
            if (force || !gamesAchievement[i]) {
                if (games >= gamesAchievementValue[i]) {
                    GameServiceManager.UnlockAchievement(gamesAchievementCode[i]);
                    gamesAchievement[i] = true;
                }
            }
        }
    }
    #endregion

    IEnumerator ShowBestTimeAnim() {
        yield return new WaitForSeconds(2f);
        time_Panel.GetComponent<CanvasGroup>().alpha = 1;
        bestLabel_Panel.SetActive(false);
    }

    /// <summary>
    /// Truncates value to whole seconds and two digits of hundredths, so 7.25 shows 7 and 25. The
    /// seconds text is scaled by dim2 below 100, dim3 below 1000 and dim4 above that; a dim2 of 0
    /// leaves the scale as it is.
    /// </summary>
    void SetText(float value, Text targetSec, Text targetMil, float dim2 = 1f, float dim3 = 1f, float dim4 = 1f) {
        string sec, mil;
        sec = ((int)value).ToString();
        mil = ((int)((value - (int)value) * 100)).ToString().PadLeft(2, '0');

        targetSec.text = sec;
        targetMil.text = mil;

        if (dim2 != 0) {
            if (value < 100) {
                targetSec.rectTransform.localScale = Vector3.one * dim2;
            } else if (value < 1000) {
                targetSec.rectTransform.localScale = Vector3.one * dim3;
            } else {
                targetSec.rectTransform.localScale = Vector3.one * dim4;
            }
        }
    }

    /// <summary>
    /// Runs once per round, because started stays true until Reset. bestOffsetUsed is refreshed
    /// here as in Reset.
    /// </summary>
    public void StartGame(bool demo = false) {
        if (!started) {
            if (!demo) {
                AdvertisingManager.allowSessionTimer = true;
            }
            demoMode = demo;
            started = true;
            inGame = true;
            Mover.Play();
            bestOffsetUsed = bestOffset;
        }
    }

    /// <summary>
    /// The Ads mode only sets enableRewardedVideo, which ShowAltOptions reads; the Coins mode takes
    /// 1500 through CashManager.Sub.
    /// </summary>
    public void Continue(ContinueManager.Mod mod) {
        switch (mod) {
            case ContinueManager.Mod.Ads:
                enableRewardedVideo = true;
                break;
            case ContinueManager.Mod.Coins:
                CashManager.Sub(1500);
                break;
        }
        continued = true;
        StartCoroutine(ContinueAnimation());
    }

    /// <summary>
    /// The mover is sent back to the snapshot offset, and the clock rolls toward the snapshot time
    /// as the lerp fraction rises by 0.1 every 0.1 s. Then the exact time is set and play resumes.
    /// inGame stays false until the end, so Update doesn't advance the clock during the roll.
    /// </summary>
    IEnumerator ContinueAnimation() {
        PastState state = GetOldState();
        Mover.instance.Continue(state.offset);
        float t = globalTime;
        WeaveManager.instance.Enlongate(true);

        for (float i = 0; i < 1f; i += 0.1f) {
            globalTime = Mathf.Lerp(t, state.time, i);
            SetText(globalTime, actualTime_Sec_Text, actualTime_Mil_Text, 1f, 0.7f, 0.55f);
            yield return new WaitForSeconds(0.1f);
        }
        globalTime = state.time;
        SetText(globalTime, actualTime_Sec_Text, actualTime_Mil_Text, 1f, 0.7f, 0.55f);

        inGame = true;
        WeaveManager.instance.Continue();
    }

    /// <summary>
    /// The pin shake goes to the weave's lowest bent column. When enableContinue is true, the round
    /// stays open for Continue or a later ContinueEnd call.
    /// </summary>
    public void EndGame(bool enableContinue) {
        if (AudioManager.VibrationEnabled)
            Handheld.Vibrate();
        Mover.Stop();
        EndAnimation.instance.StartShake(WeaveManager.instance.lowerBendedNodeColumn);
        inGame = false;
        stop.Play();
        if (!enableContinue) {
            ContinueEnd();
        }
    }

    /// <summary>
    /// After 0.5 s a rewarded ad is shown if Continue chose ads; otherwise AltOptionManager decides
    /// which panels appear.
    /// </summary>
    public IEnumerator ShowAltOptions() {
        yield return new WaitForSeconds(0.5f);

        if (enableRewardedVideo) {
            AdvertisingManager.instance.ShowRewardedAd();
            AltOptionManager.instance.HideAllPanels();
        } else
            AltOptionManager.instance.CheckPanels();
    }

    public IEnumerator HideAltOptions() {
        yield return new WaitForSeconds(0.15f);
        AltOptionManager.instance.HideAllPanels();
    }

    /// <summary>
    /// Counts the game and its time and blocks input. It keeps the final offset in lastOffset,
    /// which Reset later copies into lastOffsetUsed.
    /// </summary>
    public void ContinueEnd() {
        MusicManager.instance.StopMusic();
        inGame = false;
        AddPlayedGames(globalTime);
        allowInteraction = false;
        lastOffset = Mover.offset;
        // The test is strictly greater, so tying the record keeps the old best offset and shows
        // the record panel.
        if (globalTime > bestTime) {
            bestTime = globalTime;
            bestOffset = Mover.offset;
            SaveProfile();
            SaveSettings();
            newBest_Panel.SetActive(true);
            record_Panel.SetActive(false);
        } else {
            newBest_Panel.SetActive(false);
            record_Panel.SetActive(true);
        }

        SetText(globalTime, scoreTime_Sec_Text, scoreTime_Mil_Text, 1f, 0.7f, 0.55f);
        SetText(bestTime, recordTime_Sec_Text, recordTime_Mil_Text, 1, 1, 1);
        // Coins are untiedNodePerGame rounded by Mathf.RoundToInt, which sends halves to the even
        // number, so 12.5 gives 12.
        CashManager.Add(Mathf.RoundToInt(WeaveManager.instance.untiedNodePerGame));
        
        if(UnityAnalyticsIntegration.instance)
            UnityAnalyticsIntegration.instance.EndGame(globalTime, (int)WeaveManager.instance.untiedNodePerGame);

        // After a save the counter is 10, so the next ten ends only decrement it and the eleventh
        // saves again. Ends without a GameServiceManager also decrement it.
        if (GameServiceManager.instance && saveStatusOnCloud <= 0) {
            GameServiceManager.instance.SaveStatus();
            saveStatusOnCloud = 10;
            Debug.Log("SAVE STATUS");
        } else {
            saveStatusOnCloud--;
        }

        // The score is posted in hundredths of a second, so 42.5 s posts 4250.
        GameServiceManager.PostScore(globalTime * 100);
    }
   
    /// <summary>
    /// Writes profile and settings when this object is destroyed, so the values reach PlayerPrefs
    /// on the way out.
    /// </summary>
    void OnDestroy() {
        SaveProfile();
        SaveSettings();
    }

    /// <summary>
    /// BestOffset is written only when it is above 16; otherwise the stored value stays, which
    /// Awake reads with a default of -10.
    /// </summary>
    public void SaveProfile() {
        PlayerPrefs.SetFloat("BestTime", bestTime);
        if (bestOffset > 16)
            PlayerPrefs.SetFloat("BestOffset", bestOffset);
        PlayerPrefs.SetInt("NumPlayedGames", numPlayedGames);
        PlayerPrefs.SetFloat("NumUntiedNodes", numUntiedKnots);
        PlayerPrefs.SetFloat("TotalPlayTime", totalPlayTime);
        PlayerPrefs.Save();
    }

    void LoadProfile() {
        AudioManager.SoundEnabled = PlayerPrefs.GetInt("SoundEnabled", 1) == 1;
        AudioManager.MusicEnabled = PlayerPrefs.GetInt("MusicEnabled", 1) == 1;
        AudioManager.VibrationEnabled = PlayerPrefs.GetInt("VibrationEnabled", 1) == 1;
        AudioManager.HighQuality = PlayerPrefs.GetInt("HighQuality", 1) == 1;
    }

    public void SaveSettings() {
        PlayerPrefs.SetInt("MusicEnabled", AudioManager.MusicEnabled ? 1 : 0);
        PlayerPrefs.SetInt("SoundEnabled", AudioManager.SoundEnabled ? 1 : 0);
        PlayerPrefs.SetInt("VibrationEnabled", AudioManager.VibrationEnabled ? 1 : 0);
        PlayerPrefs.SetInt("HighQuality", AudioManager.HighQuality ? 1 : 0);
        PlayerPrefs.Save();
    }
}
