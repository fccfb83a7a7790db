// Stand-in for the Google Play Games plug-in: one local player; scores and achievements kept in memory; answers on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public const string PlayerId = "local-player";

        // The "server": best score per player on each leaderboard, progress of each achievement.
        public static readonly Dictionary<string, Dictionary<string, long>> Leaderboards = new Dictionary<string, Dictionary<string, long>>();
        public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();

        /// <summary>
        /// Sign-in succeeds unless a test's own call sets this.
        /// </summary>
        public static bool SignInFails;

        public static PlayGamesPlatform Instance { get; private set; }

        readonly LocalUser user = new LocalUser();

        public ILocalUser localUser { get { return user; } }

        /// <summary>
        /// The configuration is ignored here, whereas the plug-in uses it to set up the client it
        /// creates.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Instance = new PlayGamesPlatform(); }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>
        /// The best score of each player on the leaderboard.
        /// </summary>
        public static Dictionary<string, long> Board(string id)
        {
            if (!Leaderboards.ContainsKey(id))
                Leaderboards[id] = new Dictionary<string, long>();
            return Leaderboards[id];
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            IScore[] scores = Board(leaderboardID).Select(p => (IScore)new Score { userID = p.Key, value = p.Value }).ToArray();
            Engine.Later(() => callback(scores));
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            IAchievement[] achievements = Achievements.Select(p => (IAchievement)new Achievement { id = p.Key, percentCompleted = p.Value }).ToArray();
            Engine.Later(() => callback(achievements));
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool signedIn = user.authenticated;
            if (signedIn)
                Achievements[achievementID] = Math.Max(progress, Achievements.ContainsKey(achievementID) ? Achievements[achievementID] : 0);
            Engine.Later(() => callback(signedIn));
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool signedIn = user.authenticated;
            Dictionary<string, long> scores = Board(board);
            long best;
            if (signedIn && (!scores.TryGetValue(PlayerId, out best) || best < score))
                scores[PlayerId] = score;
            Engine.Later(() => callback(signedIn));
        }

        /// <summary>
        /// Prints the board ranked by score to the console rather than opening the plug-in's
        /// leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI(string leaderboardId)
        {
            Console.WriteLine("[Play Games] leaderboard " + leaderboardId);
            int rank = 1;
            foreach (KeyValuePair<string, long> entry in Board(leaderboardId).OrderByDescending(p => p.Value))
                Console.WriteLine("  " + rank++ + ". " + entry.Key + " " + entry.Value);
        }

        class LocalUser : ILocalUser
        {
            public string id { get { return PlayerId; } }
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                Engine.Later(() =>
                {
                    authenticated = !SignInFails;
                    callback(authenticated);
                });
            }
        }

        class Score : IScore
        {
            public string userID { get; set; }
            public long value { get; set; }
            public string formattedValue { get { return value.ToString(); } }
        }

        class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed { get { return percentCompleted >= 100; } }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            /// <summary>
            /// Both options are dropped here; the plug-in's builder records each one in the
            /// configuration it builds.
            /// </summary>
            public Builder EnableSavedGames() { return this; }
            public Builder RequireGooglePlus() { return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }

    // Named only by the plug-in's interfaces in src/.
    public enum CommonStatusCodes { }
    public enum ResponseStatus { }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
}

namespace GooglePlayGames.Native.Cwrapper
{
    public class Types { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
}
