using UnityEngine;
using VALRETIX;

/// <summary>
/// Game services through Unity's Social API: sign-in, achievements and the leaderboard, and the
/// profile kept as a saved game. Reports need a signed-in player; signing in loads the saved profile
/// and resends the achievements already met.
/// </summary>
public class GameServiceManager : MonoBehaviour
{
    public static GameServiceManager instance;
    private const string saveName = "profile";

    void Awake()
    {
        instance = this;
    }

    public static void SignIn()
    {
        Social.localUser.Authenticate(success =>
        {
            if (!success)
                return;
            ProfileManager.SetProfileString(CloudSave.Read(saveName));
            GameManager.instance.CheckAllAchievements();
        });
    }

    public static bool IsAuthenticated()
    {
        return Social.localUser.authenticated;
    }

    public static void UnlockAchievement(string id)
    {
        if (IsAuthenticated())
            Social.ReportProgress(id, 100.0, success => { });
    }

    public static void PostScore(float score)
    {
        if (IsAuthenticated())
            Social.ReportScore((long)score, GPGSIDs.leaderboard_best_score, success => { });
    }

    public static void ShowAchievement()
    {
        Social.ShowAchievementsUI();
    }

    public static void ShowLoaderboard()
    {
        Social.ShowLeaderboardUI();
    }

    public void SaveStatus()
    {
        if (IsAuthenticated())
            CloudSave.Write(saveName, ProfileManager.GetProfileString());
    }
}
