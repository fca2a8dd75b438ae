// Stand-in for the sign-in and leaderboard service (UnityEngine.Social): it signs everyone in, keeps the scores it is given per leaderboard id, and prints them when the board is shown.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback) { callback(true); }
        }

        /// <summary>Stand-in only: the scores posted, per leaderboard id.</summary>
        public static readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.ContainsKey(board)) scores[board] = new List<long>();
            scores[board].Add(score);
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            foreach (KeyValuePair<string, List<long>> board in scores)
                Console.Out.WriteLine("Leaderboard " + board.Key + ": " + string.Join(", ", board.Value));
        }
    }
}
