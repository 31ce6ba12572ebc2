// Stand-in for the engine's Social API (Game Center on iOS): only the members the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>Whether the player accepts the next sign-in.</summary>
        public static bool SignInSucceeds = true;

        /// <summary>The scores reported per leaderboard id while signed in.</summary>
        public static Dictionary<string, List<long>> ReportedScores = new Dictionary<string, List<long>>();

        /// <summary>How many times the leaderboard UI was shown.</summary>
        public static int LeaderboardUIShown;

        public static LocalUser localUser = new LocalUser();

        public static void ShowLeaderboardUI()
        {
            LeaderboardUIShown++;
        }

        /// <summary>Keeps the score and answers true while signed in; answers false otherwise.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (localUser.authenticated)
            {
                if (!ReportedScores.ContainsKey(board))
                {
                    ReportedScores[board] = new List<long>();
                }
                ReportedScores[board].Add(score);
            }
            callback(localUser.authenticated);
        }

        public class LocalUser
        {
            /// <summary>Signed in; settable so a test can start signed in or out.</summary>
            public bool authenticated;

            public void Authenticate(Action<bool> callback)
            {
                authenticated = SignInSucceeds;
                callback(authenticated);
            }
        }
    }
}
