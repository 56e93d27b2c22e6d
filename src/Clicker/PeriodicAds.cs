/*
 * Shows a periodic ad on every period-th Trigger call (5 by default) while Player.NoAds is 0, VIP
 * is inactive and a video is ready.
 */
using UnityEngine;

namespace Clicker
{
    public class PeriodicAds : MonoBehaviour
    {
        int triggerCounter;
        int period = 5;

        public void UpdatePeriod(int newPeriod)
        {
            period = newPeriod;
        }

        public void Trigger()
        {
            triggerCounter++;
            if (Core.Player.NoAds == 0 && !Core.Store.VipActive && triggerCounter >= period && Core.Ads.IsVideoReady (AdsPlacement.periodic))
            {
                Core.Ads.ShowSimpleAd (AdsPlacement.periodic, string.Empty);
                // Reset only when an ad is shown, so the count keeps climbing while none is ready.
                triggerCounter = 0;
            }
        }
    }
}
