// Stand-in for Unity Analytics (UnityEngine.Analytics): each event prints its name and values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AcquisitionType { Soft, Premium }

    public static class AnalyticsEvent
    {
        static void Send(string name, params object[] values) =>
            Console.Error.WriteLine("[analytics] " + name + " " + string.Join(", ", values.Select(v =>
                v is IDictionary<string, object> d ? string.Join(", ", d.Select(kv => kv.Key + "=" + kv.Value)) : Convert.ToString(v))));

        public static void ScreenVisit(string screenName) => Send("screen_visit", screenName);
        public static void GameStart() => Send("game_start");
        public static void LevelStart(int levelIndex) => Send("level_start", levelIndex);
        public static void LevelComplete(int levelIndex, IDictionary<string, object> eventData = null) => Send("level_complete", levelIndex, eventData);
        public static void ItemSpent(AcquisitionType currencyType, string transactionContext, float amount, string itemId, string itemType) =>
            Send("item_spent", currencyType, transactionContext, amount, itemId, itemType);
        /// <summary>
        /// network and eventData are taken but never printed; Unity's AdComplete sends them with
        /// the event. AdOffer and AdSkip below drop them the same way.
        /// </summary>
        public static void AdComplete(bool rewarded, string network = null, string placementId = null, IDictionary<string, object> eventData = null) => Send("ad_complete", rewarded, placementId);
        public static void AdOffer(bool rewarded, string network = null, string placementId = null, IDictionary<string, object> eventData = null) => Send("ad_offer", rewarded, placementId);
        public static void AdSkip(bool rewarded, string network = null, string placementId = null, IDictionary<string, object> eventData = null) => Send("ad_skip", rewarded, placementId);
        public static void AchievementUnlocked(string achievementId) => Send("achievement_unlocked", achievementId);
        public static void Custom(string customEventName) => Send(customEventName);
    }
}
