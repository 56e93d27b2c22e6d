/*
 * Shows the mission in progress with its name, icon, reward previews and a countdown, and lets the
 * player collect once it ends or watch a rewarded ad to cut its time. Show calls updateUI and then
 * updateTimer. Update redraws the timer about once a second through lastTimerUpdate and, once
 * player data exists, sets the ad button's visibility each frame. When the timer reaches zero,
 * updateTimer calls updateUI instead, which swaps the countdown for the complete state. Every
 * method reads the same Core.Player.Missions.missionInProgress save and looks up its MissionData
 * by id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UIMissionActive : UIBase
    {
        [SerializeField] private Button collectBtn;
        [SerializeField] private Button adsBtn;
        [SerializeField] private Text timeField;
        [SerializeField] private GameObject timeObject;
        [SerializeField] private GameObject completeObject;
        [SerializeField] private GameObject[] rewardObjects;
        [SerializeField] private Text softRewardField;
        [SerializeField] private Text hardRewardField;
        [SerializeField] private Text nameField;
        [SerializeField] private Image iconImage;
        [SerializeField] private CanvasGroup collectBtnCnv;
        [SerializeField] private Button closeBtn;

        /// <summary>
        /// Seconds built up since the last countdown redraw; updateTimer resets it to zero.
        /// </summary>
        private float lastTimerUpdate = 0;

        public override void Init()
        {
            base.Init();
            closeBtn.onClick.AddListener(Hide);
            collectBtn.onClick.AddListener(() =>
            {
                MissionSave missionSave = Core.Player.Missions.missionInProgress;
                MissionData missionData = Core.GameData.Missions.GetMission(missionSave.missionId);
                bool inProgress = Core.Player.Missions.IsInProgress();
                // Collect only acts once the mission is no longer in progress, which matches
                // updateUI making the button non-interactable while it runs. This panel hides
                // before the rewards panel opens with the mission's id and rewards.
                if (!inProgress)
                {
                    Hide();
                    Core.UI.missionRewards.Show(Core.Player.Missions.missionInProgress.missionId, missionData.rewards);
                }
            });
            adsBtn.onClick.AddListener(() =>
            {
                if (Core.Ads.IsVideoReady(AdsPlacement.mission))
                {
                    // Disabled before the ad starts so repeated taps cannot request a second one;
                    // updateUI turns it back on from the reward callback.
                    adsBtn.interactable = false;
                    Core.Ads.ShowRewarded(() =>
                    {
                        // The reward takes 1800 seconds off the mission, then both the layout and
                        // the countdown are refreshed, so a mission that is now done shows its
                        // complete state at once.
                        Core.Player.Missions.MinusTime(1800);
                        updateUI();
                        updateTimer();
                    }, AdsPlacement.mission, Core.Player.Missions.missionInProgress.missionId.ToString());
                }
            });
        }

        public override void Show()
        {
            base.Show();
            updateUI();
            updateTimer();
        }

        void Update()
        {
            lastTimerUpdate += Time.deltaTime;
            // The check is strictly greater than one second, so frames of 0.4 s trigger a redraw
            // on the third frame, at 1.2 s.
            if (lastTimerUpdate > 1)
            {
                updateTimer();
            }

            // Update can run before player data loads, so the ad button is only touched once the
            // player is initialized and missions exist.
            if (Core.Player.Initialized && Core.Player.Missions != null)
            {
                bool inProgress = Core.Player.Missions.IsInProgress();
                adsBtn.gameObject.SetActive(Core.Ads.IsVideoReady(AdsPlacement.mission) && inProgress);
            }
        }

        private void updateTimer()
        {
            lastTimerUpdate = 0;
            MissionSave missionSave = Core.Player.Missions.missionInProgress;
            PlayerTimer playerTimer = Core.Player.Timers.GetTimerById(missionSave.timerId);
            // A missing timer counts as zero seconds, the same as a finished one.
            int seconds = playerTimer == null ? 0 : playerTimer.SecondsLeft;
            if (seconds <= 0)
            {
                // Calling updateUI here, rather than writing text, hides the time object and shows
                // the complete object.
                updateUI();
                return;
            }
            // Example: 3725 seconds gives TotalHours 1.03 -> 1, TotalMinutes 62.08 % 60 -> 2 and
            // TotalSeconds 3725 % 60 -> 5. Hours are not wrapped, so 26 hours shows as 26.
            TimeSpan t = new TimeSpan(0, 0, seconds);
            int hours = (int) t.TotalHours;
            int minutes = (int) (t.TotalMinutes % 60);
            int secs = (int) (t.TotalSeconds % 60);
            timeField.text = string.Format("{0}h {1}m {2}s",
                StringsCache.GetNumberWithZero(hours),
                StringsCache.GetNumberWithZero(minutes),
                StringsCache.GetNumberWithZero(secs));
        }

        private void updateUI()
        {
            MissionSave missionSave = Core.Player.Missions.missionInProgress;
            MissionData missionData = Core.GameData.Missions.GetMission(missionSave.missionId);
            bool inProgress = Core.Player.Missions.IsInProgress();
            collectBtn.interactable = !inProgress;
            collectBtnCnv.alpha = inProgress ? 0.4f : 1;
            // Re-enables the ad button that a click disabled.
            adsBtn.interactable = true;
            adsBtn.gameObject.SetActive(Core.Ads.IsVideoReady(AdsPlacement.mission) && inProgress);
            nameField.text = Core.Localizator.Get(missionData.missionName);
            iconImage.sprite = missionData.MissionSprite;
            timeObject.SetActive(inProgress);
            completeObject.SetActive(!inProgress);
            // All reward slots are hidden first, so only the types in this mission's rewards stay
            // visible.
            foreach (GameObject o in rewardObjects)
            {
                o.SetActive(false);
            }

            // Slot indices are fixed by type: 0 is soft money, 1 is hard money, 2 is max creature,
            // and other types show nothing. The soft amount is multiplied by the current
            // MoneySoftSpeed, so it follows income speed at the moment of display.
            foreach (Reward reward in missionData.rewards)
            {
                if (reward.type == RewardType.MaxCreature)
                {
                    rewardObjects[2].SetActive(true);
                    continue;
                }
                if (reward.type == RewardType.MoneySoftBySoftSpeed)
                {
                    rewardObjects[0].SetActive(true);
                    softRewardField.text = NUtils.FormatMoney(reward.value * GameManager.gameController.MoneySoftSpeed);
                    continue;
                }
                if (reward.type == RewardType.MoneyHard)
                {
                    rewardObjects[1].SetActive(true);
                    hardRewardField.text = NUtils.FormatMoney(reward.value);
                }
            }
        }
    }
}
