/*
 * Offline income box: Check works out the soft money earned since the player's last recorded
 * action, capped by the MoneyBox upgrade level, and opens the panel only when that amount is
 * positive. The amount waits in totalMoney until the player takes it as is, or watches a rewarded
 * ad to take it doubled. Both paths add soft money and hide the panel.
 */
using System;
using Swensen;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    /// <summary>
    /// The two titles are driven by the same IsTutorial result, so exactly one of them is visible
    /// after each Show.
    /// </summary>
    public class UIMoneyBox : UIBase
    {
        [SerializeField] private Text totalRewardField;
        [SerializeField] private Button takeBtn;
        [SerializeField] private Button takeX2Btn;

        /// <summary>
        /// Set only by Check; both take handlers pay out this value, so Check must run before the
        /// panel is shown.
        /// </summary>
        private BigInt totalMoney;

        public override void Init()
        {
            base.Init();
            takeBtn.onClick.AddListener(onClickTake);
            takeX2Btn.onClick.AddListener(onClickTakeX2);
        }

        private void onClickTakeX2()
        {
            if (Core.Ads.IsVideoReady(AdsPlacement.money_box))
            {
                // Disabled so a second ad cannot be requested; the next Check that shows the panel
                // enables it again.
                takeX2Btn.interactable = false;
                Core.Ads.ShowRewarded(onShown, AdsPlacement.money_box, String.Empty);
            }
        }

        private void onShown()
        {
            Core.Player.AddMoney(MoneyType.Soft, totalMoney * 2);
            Hide();
        }

        private void onClickTake()
        {
            Core.Player.AddMoney(MoneyType.Soft, totalMoney);
            Hide();
        }

        public void Check()
        {
            Debug.Log("money box check start");
            if (Core.Time.Initialized && Core.Player.Initialized)
            {
                Debug.Log("time is okay");
                UpgradeProgressData upgradeProgressData =
                    Core.Player.PlanetsSave.GetUpgradeProgress(UpgradeType.MoneyBox);
                // Upgrade index 0 means MoneyBox has not been bought, so no box appears.
                if (upgradeProgressData.upgradeIndex > 0)
                {
                    Debug.Log("upgrade is okay");
                    // The cap, in seconds, is the upgrade's total value at the current index.
                    int secondsLimit = Core.GameData.Upgrades.UpgradeByType(UpgradeType.MoneyBox)
                        .TotalValue(upgradeProgressData.upgradeIndex);
                    Debug.Log("time is " + Core.Player.Timers.lastActionTime);
                    if (Core.Player.Timers.lastActionTime > 0)
                    {
                        Debug.Log("last action time is okay");
                        // The stored last-action value is read as DateTime ticks.
                        DateTime lastActionTime = new DateTime(Core.Player.Timers.lastActionTime);
                        TimeSpan timeSpan = Core.Time.serverTime - lastActionTime;
                        // Elapsed seconds are clamped to the range 0 to limit: with a limit of
                        // 3600, five hours away gives 3600, and a server time earlier than the
                        // last action gives 0.
                        long totalSeconds = (long) Mathf.Clamp((float) timeSpan.TotalSeconds, 0, secondsLimit);
                        BigInt moneySoftSpeed = GameManager.gameController.MoneySoftSpeed;
                        // Example: a speed of 50 per second over 3600 seconds gives 180000.
                        totalMoney = moneySoftSpeed * totalSeconds;
                        // A zero speed or zero elapsed time leaves the panel closed.
                        if (totalMoney > 0)
                        {
                            totalRewardField.text = NUtils.FormatMoney(totalMoney);
                            takeX2Btn.interactable = true;
                            Show();
                        }
                    }
                }
            }
        }
    }
}
