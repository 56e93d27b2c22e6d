using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    /// <summary>
    /// One row of the creature shop: the creature's name and its prices in coins and crystals.
    /// </summary>
    public class CreatureShopItem : MonoBehaviour
    {
        [SerializeField] private Text nameField;
        [SerializeField] private Button softBtn;
        [SerializeField] private Text softPriceField;
        [SerializeField] private Button hardBtn;
        [SerializeField] private Text hardPriceField;

        private int creatureId;

        public void Init()
        {
            softBtn.onClick.AddListener(() => buy(true));
            hardBtn.onClick.AddListener(() => buy(false));
        }

        public void UpdateUI(int creatureId)
        {
            this.creatureId = creatureId;
            PlanetSave planet = Core.Player.PlanetsSave.CurrentPlanet;
            nameField.text = Core.Localizator.Get(Core.GameData.Creatures.Get(creatureId).creatureName);
            softPriceField.text = NUtils.FormatMoney(planet.GetCreatureSoftPriceWithMultiplier(creatureId).priceValue);
            hardPriceField.text = NUtils.FormatMoney(planet.GetCreatureHardPriceWithMultiplier(creatureId).priceValue);
        }

        /// <summary>
        /// Money short: the bank. No room in the creature's era: UINoSpace, and nothing is spent.
        /// Else the creature lands in a box and the purchase raises the next price.
        /// </summary>
        private void buy(bool soft)
        {
            PlanetSave planet = Core.Player.PlanetsSave.CurrentPlanet;
            Price price = soft ? planet.GetCreatureSoftPriceWithMultiplier(creatureId) : planet.GetCreatureHardPriceWithMultiplier(creatureId);
            if (!Core.Player.EnoughMoney(price))
            {
                Core.UI.SetState(soft ? UIState.BankSoft : UIState.BankHard);
                return;
            }
            if (!GameManager.gameController.AddCreatureRandomPosition(creatureId))
            {
                Core.UI.noSpace.Show(Core.GameData.Epochs.GetByCreatureId(creatureId).id);
                return;
            }
            Core.Player.SpendMoney(price, GameCategory.monster, GameScreen.monsters, creatureId.ToString());
            planet.AddCreaturePurchase(creatureId, soft);
        }
    }
}
