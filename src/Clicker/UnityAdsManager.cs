/*
 * Wraps Unity Ads behind IAdsManager. Awake initializes the SDK with a per-platform game ID, and
 * each AdsPlacement is translated to a placement ID string for readiness checks and display.
 * ShowRewarded stores the placement, object ID and success callback in fields so that
 * HandleShowResult can report analytics and run the callback when the ad ends. Only one ad's
 * context is held at a time. ShowsNumber counts the results received there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Clicker
{
    public class UnityAdsManager : MonoBehaviour, IAdsManager
    {
        public int ShowsNumber { get; set; }

        public event Action onShown;

        private const string AndroidGameID = "YOUR_ANDROID_GAME_ID";
        private const string IOSGameID = "YOUR_IOS_GAME_ID";
        private AdsPlacement placement;
        private string objectId;
        private Action callback;

        public bool IsRewardedReady
        {
            get
            {
                // Checks the generic "rewardedVideo" placement, not the per-placement IDs that
                // IsVideoReady uses.
                return Advertisement.IsReady("rewardedVideo");
            }
        }

        public bool IsSimpleReady
        {
            get
            {
                return Advertisement.IsReady("video");
            }
        }

        private void Awake()
        {
            // iPhone builds use the iOS ID; every other platform, the editor included, uses the
            // Android one.
            Advertisement.Initialize(Application.platform == RuntimePlatform.IPhonePlayer ? IOSGameID : AndroidGameID);
        }

        private string getPlacementId(AdsPlacement placement)
        {
            switch (placement)
            {
                case AdsPlacement.crystal_bank: return "crystals_bank";
                case AdsPlacement.crytstal_not_enough: return "crystals_nomoney";
                case AdsPlacement.mission: return "mission";
                case AdsPlacement.money_box: return "moneybox";
                case AdsPlacement.monster: return "getmonster";
                case AdsPlacement.periodic: return "video";
                case AdsPlacement.gold_booster: return "gold_booster";
                case AdsPlacement.monster_evolve: return "monster_evolve";
                // Placements without a case fall back to "rewardedVideo".
                default: return "rewardedVideo";
            }
        }

        public bool IsVideoReady(AdsPlacement placement)
        {
            return Advertisement.IsReady(getPlacementId(placement));
        }

        public void ShowRewarded(Action successCallback, AdsPlacement placement, string objectId)
        {
            if (IsVideoReady(placement))
            {
                callback = successCallback;
                this.placement = placement;
                this.objectId = objectId;
                ShowOptions option = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show(getPlacementId(placement), option);
                // The ad_watched event is tracked when showing starts, before the outcome is
                // known.
                Core.AppsFlyer.TrackEvent(new Dictionary<string, object>(), "ad_watched");
            }
            else
            {
                // When the ad is not ready, nothing is shown and successCallback is dropped
                // without being called.
                Debug.Log("revard don't ready");
            }
        }
        public void ShowSimpleAd(AdsPlacement placement, string objectId)
        {
            if (IsVideoReady(placement))
            {
                this.placement = placement;
                this.objectId = objectId;
                // No ShowOptions are passed, so HandleShowResult does not run for these ads: there
                // is no analytics result, no callback, and ShowsNumber is not increased.
                Advertisement.Show(getPlacementId(placement));
                Core.AppsFlyer.TrackEvent(new Dictionary<string, object>(), "ad_watched");
            }
            else
            {
                Debug.Log("ShowSimpleAd does not ready");
            }
        }

        private void HandleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    Debug.Log("The ad was successfully shown.");
                    // Only a finished view runs the stored callback and onShown. A skip sends
                    // canceled analytics, and a failure only logs.
                    Core.Analytics.SendVideoAdsEvent(placement, AdsResult.watched, objectId);
                    if (this.callback != null)
					{
						callback.Invoke();
					}
                    if(onShown != null)
                    {
                        onShown.Invoke();
                    }
                    break;
                case ShowResult.Skipped:
                    Debug.Log("The ad was skipped before reaching the end.");
                    Core.Analytics.SendVideoAdsEvent(placement, AdsResult.canceled, objectId);
                    break;
                case ShowResult.Failed:
                    Debug.LogError("The ad failed to be shown.");
                    break;
            }
            // Counted for every outcome, skipped and failed included.
            ShowsNumber++;
        }
    }
}
