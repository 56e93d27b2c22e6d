/*
 * Top money bar showing soft and hard balances, soft income speed and an income-booster countdown,
 * with buttons into the two banks and the collection. Init subscribes to player changes, merge
 * bonuses and soft-speed updates, and Show redraws all of them once. onPlayerDataChanged caches
 * the booster timer, which Update reads each frame to draw minutes and seconds, or to hide the
 * indicator once the timer is gone or finished. A merge bonus plays a flying hard-money effect and
 * credits one hard coin a second later.
 */
using Swensen;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UIMoneyButtons : UIBase
    {
        [SerializeField] private Button softBtn;
        [SerializeField] private Button hardBtn;
        [SerializeField] private Button collectionBtn;
        [SerializeField] private Text softBalanceField;
        [SerializeField] private Text hardBalanceField;
        [SerializeField] private Text softSpeedField;
        [SerializeField] private GameObject incomeBonusObject;
        [SerializeField] private Text incomeBonusTimerField;
        [SerializeField] private MergeBonusChest mergeBonusChest;
        [SerializeField] private GameObject progressContainer;
        [SerializeField] private Transform hardMoneyFromBonus;
        /// <summary>
        /// Public because other panels use its position as the target for the flying hard-money
        /// effect.
        /// </summary>
        [SerializeField] public Transform hardMoneyObject;
        
        /// <summary>
        /// Cached by onPlayerDataChanged and null until player data is initialized; Update relies
        /// on it each frame.
        /// </summary>
        private PlayerTimer incomeBonusTimer;

        public override void Init()
        {
            base.Init();
            softBtn.onClick.AddListener(onClickSoft);
            hardBtn.onClick.AddListener(onClickHard);
            collectionBtn.onClick.AddListener(onClickCollection);
            // Handlers are registered once here; Show also calls two of them directly, so the bar
            // is current even if no event fired while it was hidden.
            Core.Player.OnMergeBonus += onMergeBonus;
            Core.Player.OnChanged += onPlayerDataChanged;
            GameManager.gameController.onMoneySoftSpeedUpdated += onMoneySoftSpeedUpdated;
            mergeBonusChest.Init();
        }

        private void onMergeBonus()
        {
            Core.UI.hardMoneyBonus.Show(hardMoneyFromBonus.position, hardMoneyObject.position);
            // The coin is credited one second after the effect starts, not at once.
            Core.WaitBefore(1f, () =>
            {
                Core.Player.AddMoney(MoneyType.Hard,1, GameCategory.empty, GameScreen.game, "merge_booster_reward");
            });
        }

        public override void Show()
        {
            base.Show();
            onPlayerDataChanged();
            onMoneySoftSpeedUpdated();
            
            mergeBonusChest.updateUI();
        }

        private void onMoneySoftSpeedUpdated()
        {
            BigInt moneySoftSpeed = GameManager.gameController.MoneySoftSpeed;
            softSpeedField.text = NUtils.FormatMoney(moneySoftSpeed);
        }

        private void onPlayerDataChanged()
        {
            // Player-change events can fire before player data loads.
            if (!Core.Player.Initialized)
            {
                return;
            }

            softBalanceField.text = NUtils.FormatMoney(Core.Player.MoneySoft);
            hardBalanceField.text = NUtils.FormatMoney(Core.Player.MoneyHard);
            incomeBonusTimer = Core.Player.Timers.GetTimerById(Core.Player.Timers.incomeBoosterTimerId);
            // The indicator is visible only while a booster timer exists and has not finished.
            incomeBonusObject.SetActive(incomeBonusTimer != null && !incomeBonusTimer.IsFinished);
        }

        private void Update()
        {
            if (incomeBonusTimer != null && !incomeBonusTimer.IsFinished)
            {
                // Example: 125 seconds left gives 125 / 60 = 2 minutes and 125 % 60 = 5 seconds.
                int seconds = incomeBonusTimer.SecondsLeft;
                incomeBonusTimerField.text = string.Format("{0:00}m {1:00}s", StringsCache.GetNumberWithZero(seconds / 60),
                    StringsCache.GetNumberWithZero(seconds % 60));
            }
            else
            {
                // Hides the indicator when the timer finishes between player-change events.
                incomeBonusObject.SetActive(false);
            }
        }

        private void onClickCollection()
        {
            Core.UI.collection.Show();
        }

        private void onClickHard()
        {
            Core.UI.SetState(UIState.BankHard);
        }

        private void onClickSoft()
        {
            Core.UI.SetState(UIState.BankSoft);
        }
    }
}
