/*
 * Init signs the local user in and logs the result; ReportScore posts a score to the board whose
 * ID is in LEADERBOARDID, so that must be set first, and logs success; ShowLeaderboardUI opens the
 * platform's own board view. LEADERBOARDIDS is a serializable holder for one such ID.
 */
using UnityEngine;

namespace TalroDor.social
{
    /// <summary>
    /// The game's leaderboard, reached through the engine's Social API. LEADERBOARDID is set by
    /// LeaderboardInit.
    /// </summary>
    public static class LeaderboardManager
    {
        public static string LEADERBOARDID = string.Empty;
        public static bool LEADERBOARD_INIT_IS_INITIALIZED = false;

        public static void Init()
        {
            Social.localUser.Authenticate(success => Debug.Log("Leaderboard sign-in: " + success));
        }

        public static void ReportScore(int score)
        {
            Social.ReportScore(score, LEADERBOARDID, success => Debug.Log("Score posted: " + success));
        }

        public static void ShowLeaderboardUI()
        {
            Social.ShowLeaderboardUI();
        }
    }

    [System.Serializable]
    public class LEADERBOARDIDS
    {
        public string LEADERBOARDID;
    }
}
