// Stand-ins for the services the game reaches through Core, which are not rebuilt: analytics and
// AppsFlyer tracking write each event and its values to the log; the store (billing) answers
// unpaid, and only a test's own call sets VipActive.
using System.Collections.Generic;
using Swensen;
using UnityEngine;

namespace Clicker
{
    public class AnalyticsManager
    {
        public void SendHardEvent(GameCategory category, GameScreen screen, string itemId, int amount) { log("hard", category, screen, itemId, amount); }
        public void SendSoftEvent(GameCategory category, GameScreen screen, string itemId, BigInt amount) { log("soft", category, screen, itemId, amount); }
        public void SendPlanetUnlockEvent(int planetId) { log("planet_unlock", planetId); }
        public void SendEpochUnlockEvent(int epochId, int planetId) { log("epoch_unlock", epochId, planetId); }
        public void SendMonsterUnlockEvent(int creatureId, int planetId, int rank) { log("monster_unlock", creatureId, planetId, rank); }
        public void SendUpgradeEvent(UpgradeType upgradeType, int index, int planetId) { log("upgrade", upgradeType, index, planetId); }
        public void SendTutorialEvent(int step) { log("tutorial", step); }
        public void SendMissionEvent(string missionId, int duration, string rewards) { log("mission", missionId, duration, rewards); }
        public void SendVideoAdsEvent(AdsPlacement placement, AdsResult result, string objectId) { log("video_ads", placement, result, objectId); }

        private void log(string eventName, params object[] values)
        {
            Debug.Log("analytics " + eventName + ": " + string.Join(", ", values));
        }
    }

    public class AppsFlyerManager
    {
        public void TrackEvent(Dictionary<string, object> values, string eventName)
        {
            Debug.Log("appsflyer " + eventName + ": " + values.Count + " values");
        }
    }

    public class StoreManager
    {
        public bool VipActive { get; set; }
    }
}
