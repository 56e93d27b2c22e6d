/*
 * Popup announcing a newly obtained creature, with its name, its icon and a row showing where it
 * sits in its epoch. Show(int) stores the id, fills the view and plays a sound. On Hide, if the UI
 * manager exists, it grants one hard coin with a flying effect. If SetNewEpochId was called
 * beforehand, Hide also opens that epoch in the game view and shows the new-epoch popup shortly
 * after. The share button grants one hard coin once per showing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UINewCreature : UIBase
    {
        [SerializeField] private Text creatureNameField;
        [SerializeField] private Text creatureNameSingleField;
        [SerializeField] private Image creatureIconImage;
        [SerializeField] private Image[] creatureIconsImages;
        [SerializeField] private Image[] markersSimple;
        [SerializeField] private Image[] markersNew;
        [SerializeField] private Image[] markersUnlocked;
        [SerializeField] private GameObject epochProgress;
        [SerializeField] private Transform hardMoneyObject;
        [SerializeField] private Button okBtn;
        [SerializeField] private Button shareBtn;

        /// <summary>
        /// Zero means no pending epoch; SetNewEpochId sets it before hiding and the delayed
        /// callback in Hide clears it.
        /// </summary>
        private int newEpochId;
        /// <summary>
        /// Kept so the hard coin granted on hide carries a source tag naming this creature.
        /// </summary>
        private int creatureId;

        public void SetNewEpochId(int epochId)
        {
            newEpochId = epochId;
        }

        public override void Init()
        {
            base.Init();
            okBtn.onClick.AddListener(() => { Hide(); });
            shareBtn.onClick.AddListener(() =>
            {
                Core.Player.AddMoney(MoneyType.Hard, 1);
                shareBtn.interactable = false;
            });
        }

        public override void Show()
        {
            base.Show();
            // Re-enabled on every show, so sharing pays out once per showing.
            shareBtn.interactable = true;
        }

        public void Show(int newCreatureId)
        {
            creatureId = newCreatureId;
            updateUI(newCreatureId);
            Show();
            Core.Audio.PlayUI(AudioManager.UISoundType.NewCreature);
        }

        public override void Hide()
        {
            base.Hide();
            if (Core.UI != null)
            {
                // The effect flies from this popup to the money bar's hard-money icon, and the
                // coin is credited one second later.
                Core.UI.hardMoneyBonus.Show(hardMoneyObject.position, Core.UI.moneyButtons.hardMoneyObject.position);
                Core.WaitBefore(1f, () =>
                {
                    Core.Player.AddMoney(MoneyType.Hard, 1, GameCategory.empty, GameScreen.game, "new_creature_" + creatureId);
                });
            }
            // The epoch popup follows 0.25 s after hiding, and newEpochId is only cleared inside
            // that delayed callback.
            if (newEpochId != 0)
            {
                Core.WaitBefore(0.25f, () =>
                {
                    Core.UI.game.epochsList.OpenEpoch(newEpochId);
                    Core.UI.newEpoch.Show(newEpochId);
                    newEpochId = 0;
                });
            }
        }

        private void updateUI(int creatureId)
        {
            EpochData epochData = Core.GameData.Epochs.GetByCreatureId(creatureId);
            CreatureData creatureData = Core.GameData.Creatures.Get(creatureId);
            creatureIconImage.sprite = creatureData.CreatureSprite;
            string s = Core.Localizator.Get(creatureData.creatureName);
            creatureNameField.text = creatureNameSingleField.text = s;
            // Final-form creatures use the single name field and hide the epoch progress row.
            creatureNameField.gameObject.SetActive(!creatureData.IsFinalForm);
            creatureNameSingleField.gameObject.SetActive(creatureData.IsFinalForm);
            epochProgress.SetActive(!creatureData.IsFinalForm);
            
            // Position of this creature in its epoch's creature list; entries at or before it
            // count as obtained.
            int currentIndex = epochData.creatures.IndexOf(creatureData.id);
            for (int i = 0; i < epochData.creatures.Count; i++)
            {
                CreatureData innerCreatureData = Core.GameData.Creatures.Get(epochData.creatures[i]);
                bool isCurrent = innerCreatureData.id == creatureData.id;
                // Example, epoch of four with the current creature at index 1: slot 0 is white
                // with simple and unlocked markers, slot 1 is white with the new marker, and slots
                // 2 and 3 are black with only the simple marker.
                bool isNew = currentIndex >= i;
                // The icon and marker arrays need at least as many entries as the epoch has
                // creatures.
                creatureIconsImages[i].sprite = innerCreatureData.CreatureSprite;
                markersSimple[i].gameObject.SetActive(!isCurrent);
                markersNew[i].gameObject.SetActive(isCurrent);
                markersUnlocked[i].gameObject.SetActive(!isCurrent && isNew);
                creatureIconsImages[i].color = isNew ? Color.white : Color.black;
            }
        }
    }
}
