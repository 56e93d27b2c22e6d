/*
 * Grants a finished mission's rewards and then walks the player through them one collect press at
 * a time before returning to the empty-mission panel. Show(int, Reward[]) fills the amount texts,
 * stores the rewards and displays the first one. It then takes every reward, finishes the mission
 * and sends one analytics event listing the rewards. updateCurrentReward shows the reward at
 * currentRewardIndex and advances the index; once past the last reward, it shows a summary of them
 * all.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UIMissionRewards : UIBase
    {
        [SerializeField] private GameObject[] rewardObjects;
        [SerializeField] private Text softField;
        [SerializeField] private Text hardField;
        [SerializeField] private Button collectBtn;
        [SerializeField] private Text progressField;
        [SerializeField] private GameObject topLayout;

        /// <summary>
        /// Rewards kept from Show for stepping; currentRewardIndex is the next one to display.
        /// </summary>
        private Reward[] rewards;
        private int currentRewardIndex;

        public override void Init()
        {
            base.Init();
            collectBtn.onClick.AddListener(() =>
            {
                // Example with two rewards: Show displays the first (index becomes 1), the first
                // press shows the second (2), the second press shows the summary (3), and the
                // third press finds 3 > 2, so the panel closes and the empty-mission panel opens.
                if (currentRewardIndex > rewards.Length)
                {
                    Hide();
                    Core.UI.missionEmpty.Show();
                    return;
                }
                updateCurrentReward();
            });
        }

        public void Show(int missionId, Reward[] rewards)
        {
            Show();
            foreach (GameObject rewardObject in rewardObjects)
            {
                rewardObject.SetActive(false);
            }

            // Only the amount texts are set here; which slots are visible is left to
            // updateCurrentReward.
            foreach (Reward reward in rewards)
            {
                if (reward.type == RewardType.MoneySoftBySoftSpeed)
                {
                    softField.text = NUtils.FormatMoney(reward.value * GameManager.gameController.MoneySoftSpeed);
                }
                else if (reward.type == RewardType.MoneyHard)
                {
                    hardField.text = NUtils.FormatMoney(reward.value);
                }
            }

            this.rewards = rewards;
            currentRewardIndex = 0;
            updateCurrentReward();

            // One analytics entry per reward, later joined with "/"; MoneySoft and unknown types
            // leave their entry null, which String.Join writes as an empty segment.
            string[] s = new string[rewards.Length];
            int i = 0;
            foreach (Reward reward in rewards)
            {
                switch (reward.type)
                {
                    case RewardType.MaxCreature:
                        {
                            int collectionCount = Core.Player.PlanetsSave.CurrentPlanet.collection.Count;
                            int lastCreatureId =
                                Core.Player.PlanetsSave.CurrentPlanet.collection.ElementAt(collectionCount - 1);
                            // The analytics tag for a creature reward is the type name followed by
                            // the last creature of the current planet's collection, the one the
                            // reward gives.
                            s[i] = reward.type.ToString() + string.Empty + lastCreatureId;
                            break;
                        }
                    case RewardType.MoneyHard:
                        s[i] = reward.type.ToString() + string.Empty + reward.value;
                        break;
                    case RewardType.MoneySoftBySoftSpeed:
                        // The soft entry is only the computed amount, without the type name that
                        // the other two cases put in front.
                        s[i] = (reward.value * GameManager.gameController.MoneySoftSpeed).ToString();
                        break;
                    case RewardType.MoneySoft:
                    default:
                        break;
                }

                reward.Take("mission_reward");
                Core.Player.Missions.FinishMission();
                i++;
            }

            // The mission's duration is sent together with the joined reward entries.
            MissionData missionData = Core.GameData.Missions.GetMission(missionId);
            Core.Analytics.SendMissionEvent(missionId.ToString(), missionData.durationSeconds, String.Join("/", s));
        }

        private void updateCurrentReward()
        {
            // Single-reward view: every slot and the top layout are hidden, then the slot for this
            // type is shown. A creature uses slot 3 with no top layout, and money uses slot 0 or 1
            // with it. Progress reads n/total, for example index 0 of 3 gives "1/3".
            if (currentRewardIndex < rewards.Length)
            {
                foreach (GameObject rewardObject in rewardObjects)
                {
                    rewardObject.SetActive(false);
                    topLayout.SetActive(false);
                }

                Reward reward = rewards[currentRewardIndex];
                if (reward.type == RewardType.MaxCreature)
                {
                    rewardObjects[3].SetActive(true);
                }
                else if (reward.type == RewardType.MoneySoftBySoftSpeed)
                {
                    topLayout.SetActive(true);
                    rewardObjects[0].SetActive(true);
                }
                else if (reward.type == RewardType.MoneyHard)
                {
                    topLayout.SetActive(true);
                    rewardObjects[1].SetActive(true);
                }

                progressField.gameObject.SetActive(true);
                progressField.text = string.Format("{0}/{1}", currentRewardIndex + 1, rewards.Length);
            }
            else
            {
                // Summary view: progress is hidden, the top layout is shown, and each reward's
                // slot is enabled without clearing the single view's slots first. A creature takes
                // slot 3 when there are more than two rewards and slot 2 otherwise, switching the
                // other off; with two rewards, slot 3 left over from the single view is turned off
                // and slot 2 on.
                progressField.gameObject.SetActive(false);
                topLayout.SetActive(true);
                foreach (Reward reward in rewards)
                {
                    if (reward.type == RewardType.MaxCreature)
                    {
                        if (rewards.Length > 2)
                        {
                            rewardObjects[3].SetActive(true);
                            rewardObjects[2].SetActive(false);
                        }
                        else
                        {
                            rewardObjects[2].SetActive(true);
                            rewardObjects[3].SetActive(false);
                        }
                    }
                    else if (reward.type == RewardType.MoneySoftBySoftSpeed)
                    {
                        rewardObjects[0].SetActive(true);
                    }
                    else if (reward.type == RewardType.MoneyHard)
                    {
                        rewardObjects[1].SetActive(true);
                    }
                }
            }
            // The index advances in both branches, so showing the summary leaves it at Length + 1,
            // which the collect handler checks.
            currentRewardIndex++;
        }
    }
}
