/*
 * One row of the upgrade list: it shows the next step's price and the current and next totals for
 * one upgrade type, and buys that step on click. Init loads the upgrade's static data and must run
 * before UpdateUI or a click, because both read it. Progress is read from the current planet's
 * save each time. A successful purchase advances the save and redraws the row, and a failed one
 * opens the bank screen for the price's currency.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UpgradeItem : MonoBehaviour
    {
        [SerializeField]
        public UpgradeType upgradeType;
        [SerializeField]
        public GameObject attention;
        
        Button softBtn;
        Button hardBtn;

        Text softPriceField;
        Text hardPriceField;
        Text progressField;

        UpgradeData upgradeData;

        [SerializeField]
        public PurchaseButtonDisabler buttonDisabler;

        void Awake()
        {
            // Children are looked up by exact name; if a child is renamed, Find returns null and
            // these lines throw.
            softBtn = transform.Find("Button-purchase soft").GetComponent<Button>();
            hardBtn = transform.Find("Button-purchase hard").GetComponent<Button>();
            softPriceField = softBtn.transform.Find("Text").GetComponent<Text>();
            hardPriceField = hardBtn.transform.Find("Text").GetComponent<Text>();
            progressField = transform.Find("Text-values").GetComponent<Text>();

            // Both buttons share one handler, and at most one of them is visible, matching the
            // next price's currency.
            softBtn.onClick.AddListener(onClickPurchase);
            hardBtn.onClick.AddListener(onClickPurchase);
        }

        public void Init()
        {
            upgradeData = Core.GameData.Upgrades.UpgradeByType(upgradeType);
        }

        void onClickPurchase()
        {
            UpgradeProgressData data = Core.Player.PlanetsSave.GetUpgradeProgress(upgradeType);
            // The next step is upgradeIndex + 1: with 3 steps, index 1 leads to step 2, while
            // index 2 means the last step is owned and the click does nothing.
            bool upgradeExist = upgradeData.steps.Length > data.upgradeIndex + 1;
            UpgradeStep nextUpgradeStep = upgradeExist ? upgradeData.steps[data.upgradeIndex + 1] : null;

            if (nextUpgradeStep != null)
            {
                bool purchasSucceed = Core.Player.SpendMoney(nextUpgradeStep.GetPrice(), GameCategory.upgrade, GameScreen.upgrades, upgradeData.upgradeType.ToString());

                if (purchasSucceed)
                {
                    Core.Player.PlanetsSave.Upgrade(upgradeType);
                    UpdateUI();
                    Core.Audio.PlayUI(AudioManager.UISoundType.Upgrade);
                }
                else
                {
                    // After a failed spend this opens the bank for the price's currency; other
                    // price types do nothing.
                    switch (nextUpgradeStep.GetPrice().priceType)
                    {
                        case MoneyType.Soft:
                            Core.UI.SetState(UIState.BankSoft);
                            break;
                        case MoneyType.Hard:
                            Core.UI.SetState(UIState.BankHard);
                            break;
                    }
                }
            }
        }


        public bool IsUnlocked
        {
            get
            {
                // The row unlocks once the current planet's collection contains the upgrade's
                // unlock creature.
                return (Core.Player.PlanetsSave.CurrentPlanet.collection.Contains(upgradeData.unlockCreatureId));
            }
        }

        public void UpdateUI()
        {
            if (IsUnlocked)
            {
                gameObject.SetActive(true);

                UpgradeProgressData data = Core.Player.PlanetsSave.GetUpgradeProgress(upgradeType);

                bool upgradeExist = upgradeData.steps.Length > data.upgradeIndex+1;
                UpgradeStep nextUpgradeStep = upgradeExist ? upgradeData.steps[data.upgradeIndex + 1] : null;
                Price nextPrice = nextUpgradeStep != null ? nextUpgradeStep.GetPrice() : null;

                // At the last step both flags are false, which hides both buttons and blanks their
                // texts; nextPrice then reaches the disabler as null.
                bool soft = upgradeExist && nextPrice.priceType == MoneyType.Soft;
                bool hard = upgradeExist && nextPrice.priceType == MoneyType.Hard;
                softBtn.gameObject.SetActive(soft);
                hardBtn.gameObject.SetActive(hard);
                
                softPriceField.text = (!soft) ? string.Empty : NUtils.FormatMoney(nextPrice.priceValue);
                hardPriceField.text = (!hard) ? string.Empty : NUtils.FormatMoney(nextPrice.priceValue);

                buttonDisabler.SetPrice(nextPrice);

                int value = upgradeData.TotalValue(data.upgradeIndex);
                int valueNext =  upgradeExist ? upgradeData.TotalValue(data.upgradeIndex+1) : 0;

                // These three types show the localized not_purchased label while still at index 0.
                if ((upgradeType == UpgradeType.Magnet || upgradeType == UpgradeType.MoneyBox || upgradeType == UpgradeType.MergeBonus) && data.upgradeIndex == 0)
                {
                    progressField.text = Core.Localizator.Get("not_purchased");
                }
                else
                {
                    if (upgradeType == UpgradeType.MoneyBox)
                    {
                        // MoneyBox totals are seconds shown as hours, so 7200 and 10800 give "2h
                        // => 3h". At the last step only the current total is shown, as the raw
                        // number.
                        progressField.text = (!upgradeExist) ? value.ToString() : string.Format("{0}h => {1}h", (value / 60f / 60f).ToString(), (valueNext / 60f / 60f).ToString());
                    }
                    else
                    {
                        progressField.text = (!upgradeExist) ? value.ToString() : string.Format("{0} => {1}", value.ToString(), valueNext.ToString());
                    }
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
