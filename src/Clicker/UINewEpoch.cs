/*
 * Popup announcing a newly opened epoch: its name, its picture for the current planet, its
 * creatures, and a row of the epochs in its list with the reached ones revealed. Show(int) fills
 * the view before showing and plays a sound. Hide triggers the rate-us prompt unless the UI is in
 * the WantSomeMoney state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Clicker
{
    public class UINewEpoch : UIBase
    {
        [SerializeField] private Text epochNameField;
        [SerializeField] private Image epochImage;
        [SerializeField] private Image[] creaturesImages;
        [SerializeField] private Image[] creatureIconsImages;
        [SerializeField] private Image[] markersSimple;
        [SerializeField] private Image[] markersActive;
        [SerializeField] private Image[] markersUnlocked;
        [SerializeField] private Image[] epochImages;
        [SerializeField] private Image[] epochBg;
        [SerializeField] private Image[] epochLights;
        [SerializeField] private Button okBtn;

        public override void Init()
        {
            base.Init();
            okBtn.onClick.AddListener(() => { Hide(); });
        }

        public void Show(int newEpochId)
        {
            updateUI(newEpochId);
            Show();
            Core.Audio.PlayUI(AudioManager.UISoundType.NewEpoch);
        }

        public override void Hide()
        {
            base.Hide();
            // The null check covers a missing UI manager; the rate prompt is skipped in the
            // WantSomeMoney state.
            if (Core.UI != null && Core.UI.state != UIState.WantSomeMoney)
            {
                Core.UI.rateus.Trigger();
            }
        }

        private void updateUI(int epochId)
        {
            EpochData epochData = Core.GameData.Epochs.GetById(epochId);
            epochImage.sprite = epochData.EpochSprite(Core.Player.PlanetsSave.currentPlanetId);
            // Every creature image is disabled first, so only the ones used below show.
            foreach (Image creaturesImage in creaturesImages)
                creaturesImage.enabled = false;

            // A single-creature epoch uses slot 3 alone; otherwise up to the first three creatures
            // fill slots 0 to 2, so an epoch of five shows only three.
            if (epochData.creatures.Count == 1)
            {
                creaturesImages[3].enabled = true;
                CreatureData creatureData = Core.GameData.Creatures.Get(epochData.creatures[0]);
                creaturesImages[3].sprite = creatureData.CreatureSprite;
            }
            else
            {
                for (int i = 0; i < epochData.creatures.Count && i < 3; i++)
                {
                    creaturesImages[i].enabled = true;
                    CreatureData creatureData = Core.GameData.Creatures.Get(epochData.creatures[i]);
                    creaturesImages[i].sprite = creatureData.CreatureSprite;
                }
            }

            epochNameField.text = Core.Localizator.Get(epochData.epochName);
            
            List<int> epochsList = Core.GameData.Epochs.GetEpochsList(epochId);
            // This epoch's index within the list returned for it; epochs at or before it count as
            // reached.
            int currentIndex = epochsList.IndexOf(epochData.id);
            for (int i = 0; i < epochsList.Count; i++)
            {
                EpochData innerEpochData = Core.GameData.Epochs.GetById(epochsList[i]);
                // Each epoch in the row is pictured by its first creature's icon.
                CreatureData creatureData = Core.GameData.Creatures.Get(innerEpochData.creatures[0]);
                bool isCurrent = epochId == innerEpochData.id;
                bool isNew = currentIndex >= i;
                creatureIconsImages[i].sprite = creatureData.CreatureSprite;
                epochImages[i].sprite = innerEpochData.EpochIcon;
                // Example, list of four with the current epoch at index 2: entries 0 to 2 show the
                // unlocked marker, background, epoch icon and creature icon, entry 2 also gets the
                // active marker and light, and entry 3 shows only the simple marker.
                markersSimple[i].gameObject.SetActive(!isNew);
                markersActive[i].gameObject.SetActive(isCurrent);
                epochLights[i].gameObject.SetActive(isCurrent);
                markersUnlocked[i].gameObject.SetActive(isNew);
                epochBg[i].gameObject.SetActive(isNew);
                epochImages[i].gameObject.SetActive(isNew);
                creatureIconsImages[i].gameObject.SetActive(isNew);
            }
        }
    }
}
