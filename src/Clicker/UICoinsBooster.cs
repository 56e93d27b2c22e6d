using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    /// <summary>
    /// A rewarded ad starts the income booster, or lengthens the one that runs.
    /// </summary>
    public class UICoinsBooster : UIBase
    {
        [SerializeField] private Button watchBtn;
        [SerializeField] private Button closeBtn;

        public override void Init()
        {
            base.Init();
            watchBtn.onClick.AddListener(() =>
            {
                if (Core.Ads.IsVideoReady(AdsPlacement.gold_booster))
                {
                    Core.Ads.ShowRewarded(onWatched, AdsPlacement.gold_booster, string.Empty);
                }
            });
            closeBtn.onClick.AddListener(Hide);
        }

        private void onWatched()
        {
            PlayerTimers timers = Core.Player.Timers;
            int seconds = Core.GameData.Gameplay.incomeBoosterSeconds;
            PlayerTimer timer = timers.GetTimerById(timers.incomeBoosterTimerId);
            if (timer != null && !timer.IsFinished)
            {
                timer.AddSeconds(seconds);
            }
            else
            {
                timers.incomeBoosterTimerId = timers.AddTimer(seconds).tId;
                // AddTimer announced the change before the id was set, so it is announced again.
                Core.Player.CallOnChanged();
            }
            Hide();
        }
    }
}
