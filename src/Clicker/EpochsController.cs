/*
 * Owns one EpochController per epoch in game data, indexed by id and also kept in data order, and
 * holds the combined soft-money-per-second rate. After any creature is added or removed, or when
 * initialized player data changes, it re-sums every epoch's income, doubles the result for each
 * active income booster and raises onMoneySoftSpeedUpdated. Creature creation goes through
 * addCreature to the epoch that owns the creature id, and the public entry points then ask
 * GameManager.gameView for a view. Step turns the current rate into money added to the player.
 */
using System.Collections.Generic;
using UnityEngine;

using Swensen;

namespace Clicker {
    public class EpochsController {

        public Dictionary<int, EpochController> epochById;
        /// <summary>
        /// Bubbles are always counted on the first entry of this list.
        /// </summary>
        public List<EpochController> epochsList;

        public event OnMoneySoftSpeedUpdated onMoneySoftSpeedUpdated;

        public BigInt MoneySoftSpeed;

        public void Init() {
            var epochsCount = Core.GameData.Epochs.epochs.Length;
            epochById = new Dictionary<int, EpochController>();
            epochsList = new List<EpochController>();
            for (int i = 0;i < epochsCount;i++) {
                var epochController = new EpochController();
                epochController.Init(Core.GameData.Epochs.epochs[i].id, this);
                epochById.Add(epochController.epochId, epochController);
                epochsList.Add(epochController);
            }

            // The subscription keeps MoneySoftSpeed in step with player changes, such as boosters
            // switching on or off.
            Core.Player.OnChanged += onPlayerChanged;
        }

        public void ClearAll() {
            foreach (var epoch in epochsList) {
                epoch.ClearAll();
            }
        }

        void onPlayerChanged() {
            if (!Core.Player.Initialized)
                return;
            updateMoneySoftSpeed();
        }
        void updateMoneySoftSpeed() {

            MoneySoftSpeed = 0;
            foreach (var epoch in epochsList) {
                MoneySoftSpeed += epoch.GetMoneySoftSpeed();
            }

            // The two boosters stack: a base rate of 100 becomes 200 with one of them and 400 with
            // both.
            if (Core.Boosters.IsIncomeActive)
                MoneySoftSpeed = MoneySoftSpeed * 2;
            if (Core.Boosters.IsIncome2Active)
                MoneySoftSpeed = MoneySoftSpeed * 2;

            if (onMoneySoftSpeedUpdated != null)
                onMoneySoftSpeedUpdated();

        }

        /// <summary>
        /// If the new creature belongs to a different epoch than the one it merges from, no slot in
        /// the target epoch is freed, so the plain spawn check applies. In the same epoch, the
        /// merge check applies instead.
        /// </summary>
        public bool EnoughSpaceForCreature(int creatureId, int mergeFromCreatureId) {
            var epochDataMergeFrom = Core.GameData.Epochs.GetByCreatureId(mergeFromCreatureId);
            var epochDataCreatureTo = Core.GameData.Epochs.GetByCreatureId(creatureId);
            var epochControllerCreatureTo = epochById[epochDataCreatureTo.id];

            if (epochDataCreatureTo.id != epochDataMergeFrom.id)
                return epochControllerCreatureTo.EnoughSpaceForSpawn;
            else
                return epochControllerCreatureTo.IsEnoughSpaceForMerge();
        }

        CreatureController addCreature(int creatureId) {
            var epochData = Core.GameData.Epochs.GetByCreatureId(creatureId);
            var epochController = epochById[epochData.id];
            CreatureController creature = epochController.AddCreature(creatureId);
            if (creature != null)
                updateMoneySoftSpeed();
            return creature;
        }

        public void AddCreatureFromBubble(Vector3 position) {
            // Decrementing first frees the bubble's slot before addCreature checks for space,
            // which matters when the bubble count and the new creature share an epoch.
            epochsList[0].DespawnBubble();

            // The BubbleCreature upgrade level selects an index into epoch 1's creature list, so a
            // higher level can hatch a creature further along that list.
            var upgradeProgress = Core.Player.PlanetsSave.GetUpgradeProgress(UpgradeType.BubbleCreature);
            var creatureInBubbleIndex = Core.GameData.Upgrades.UpgradeByType(UpgradeType.BubbleCreature).TotalValue(upgradeProgress.upgradeIndex);
            var creatureId = Core.GameData.Epochs.GetById(1).creatures[creatureInBubbleIndex];

            var creature = addCreature(creatureId);

            if (creature != null)
                GameManager.gameView.SpawnCreature(creature, position, false);
        }

        public bool AddCreature(int creatureId, Vector3 position, bool inBox, bool fromMerge) {
            var creature = addCreature(creatureId);
            if (creature != null) {
                var creatureView = GameManager.gameView.SpawnCreature(creature, position, inBox);
                // Only merges show the evolve prompt, and it receives the freshly spawned view.
                if (fromMerge)
                    Core.UI.adsEvolve.Show(creatureId, creatureView);
                return true;
            } else
                return false;
        }
        public bool AddCreatureRandomPosition(int creatureId) {
            return AddCreature(creatureId, GameManager.GetRandomPointInCameraView(), true, false);
        }

        public void OnCreatureRemoved() {
            updateMoneySoftSpeed();
        }

        public void Step(float seconds) {
            // The seconds are rounded up, so Step(0.2) pays a full second's rate; GameManager
            // always passes exactly 1.
            var moneySoft = MoneySoftSpeed * Mathf.CeilToInt(seconds);
            Core.Player.AddMoney(MoneyType.Soft, moneySoft);
        }
    }
}
