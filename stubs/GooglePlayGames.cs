// Stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi). Sign-in is not
// rebuilt: after Activate, the local player signs in when the start names a device account, and fails
// when none is named. Reported scores and unlocked achievements are kept for the run; the Show calls
// print them where the player would see the Play Games pages.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    /// <summary>Success codes are above zero.</summary>
    public enum ResponseStatus
    {
        Success = 1,
        SuccessWithStale = 2,
        LicenseCheckFailed = -1,
        InternalError = -2,
        NotAuthorized = -3,
        Timeout = -5,
    }

    public class PlayGamesUserProfile
    {
        public string userName { get; }
        public string id { get; }
        public string AvatarURL { get; }

        public PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
        {
            userName = displayName;
            id = playerId;
            AvatarURL = avatarUrl;
        }
    }

    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        /// <summary>The account signed in on the device, set by the start; null means none.</summary>
        public static string DeviceAccountName;
        public static bool DebugLogEnabled;
        static PlayGamesPlatform instance;
        PlayGamesUserProfile player;
        readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();
        readonly List<string> achievements = new List<string>();
        readonly Dictionary<string, int> steps = new Dictionary<string, int>();

        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
        /// <summary>
        /// The configuration argument is ignored in this stub, while the plugin sets up its client
        /// with it.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance ??= new PlayGamesPlatform(); }
        public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }

        /// <summary>Forgets the run's player, scores and achievements, as a fresh launch would.</summary>
        public static void ResetForNewLaunch() { instance = null; Social.Active = null; }

        public ILocalUser localUser => this;
        public bool authenticated => player != null;
        public string userName => player?.userName ?? "";

        public void Authenticate(Action<bool> callback)
        {
            if (!string.IsNullOrEmpty(DeviceAccountName)) player = new PlayGamesUserProfile(DeviceAccountName, "local-" + DeviceAccountName, "");
            callback?.Invoke(authenticated);
        }

        public string GetUserDisplayName() => userName;
        /// <summary>
        /// A signed-in player's avatar URL is always empty here, since Authenticate stores an empty
        /// one, while the plugin gives the player's image address.
        /// </summary>
        public string GetUserImageUrl() => player?.AvatarURL;
        public void SignOut() { player = null; }

        void Answer(Action<bool> callback, bool success) => callback?.Invoke(success);

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated)
            {
                if (!scores.TryGetValue(board, out var list)) scores[board] = list = new List<long>();
                list.Add(score);
            }
            Answer(callback, authenticated);
        }

        public void UnlockAchievement(string achievementID, Action<bool> callback)
        {
            if (authenticated && !achievements.Contains(achievementID)) achievements.Add(achievementID);
            Answer(callback, authenticated);
        }

        public void IncrementAchievement(string achievementID, int stepsToIncrement, Action<bool> callback)
        {
            // Steps only add up in this stub and never unlock the achievement, while the service
            // unlocks an incremental achievement once its steps reach the total.
            if (authenticated) steps[achievementID] = (steps.TryGetValue(achievementID, out var s) ? s : 0) + stepsToIncrement;
            Answer(callback, authenticated);
        }

        public void ShowLeaderboardUI() { foreach (var board in scores.Keys.ToList()) ShowLeaderboardUI(board); }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            if (!authenticated) return;
            var best = scores.TryGetValue(leaderboardId, out var list) ? list.Max().ToString() : "no score yet";
            EngineLoop.Screen.WriteLine("[Play Games] leaderboard " + leaderboardId + ": " + userName + " " + best);
        }

        public void ShowAchievementsUI()
        {
            if (!authenticated) return;
            EngineLoop.Screen.WriteLine("[Play Games] achievements of " + userName + ": " +
                (achievements.Count == 0 ? "none unlocked" : string.Join(", ", achievements)) +
                string.Concat(steps.Select(s => ", " + s.Key + " " + s.Value + " steps")));
        }
    }
}
