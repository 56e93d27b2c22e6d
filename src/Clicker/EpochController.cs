/*
 * Per-epoch bookkeeping that tracks a bubble count and a list of creature controllers against a
 * shared cap of 16 slots. Every addition or removal is mirrored into the player's planet save,
 * except while GameManager.Prespawn is set. EpochsController owns one instance per epoch and calls
 * Init first, since Init creates the creatures list that the other members read.
 */
using System.Collections.Generic;
using UnityEngine;

using Clicker;
using Swensen;

namespace Clicker {
    public class EpochController {

        const int MAX_CREATURES = 16;
        public EpochsController gameController;
        public int epochId;
        public EpochData epochData;
        public int bubblesNumber;

        public List<CreatureController> creatures;

        public bool EnoughSpaceForSpawn {
            get {
                return creatures.Count + bubblesNumber < MAX_CREATURES;
            }
        }
        /// <summary>
        /// Worked case: with 16 creatures and no bubbles, EnoughSpaceForSpawn fails (16 &lt; 16 is
        /// false), but this check passes (14 &lt; 16).
        /// </summary>
        public bool IsEnoughSpaceForMerge() {
            return creatures.Count + bubblesNumber - 2 < MAX_CREATURES;// -1 -1, because +1 and -2
        }

        public void Init(int epochId, EpochsController gameController) {
            this.gameController = gameController;
            creatures = new List<CreatureController>();
            this.epochId = epochId;
            this.epochData = Core.GameData.Epochs.GetById(epochId);
        }

        /// <summary>
        /// Bubbles are counted down first. Creatures are then walked from the end, so the indices
        /// stay valid if each RemoveCreature call drops its entry from the list during the loop.
        /// </summary>
        public void ClearAll() {
            while (bubblesNumber > 0) {
                DespawnBubble();
            }
            for (int i = this.creatures.Count - 1; i >= 0; i--) {
                this.creatures[i].RemoveCreature();
            }
        }

        /// <summary>
        /// This only reserves a slot and updates the save; the caller creates the bubble's view.
        /// When the field is full, it returns false and changes nothing.
        /// </summary>
        public bool SpawnBubble() {
            if (EnoughSpaceForSpawn) {
                bubblesNumber++;
                if (!GameManager.Prespawn)
                    Core.Player.PlanetsSave.AddBubble();
                return true;
            } else
                return false;
        }
        public void DespawnBubble() {
            if (bubblesNumber > 0) {
                bubblesNumber--;
                if (!GameManager.Prespawn)
                    Core.Player.PlanetsSave.RemoveBubble();
            }
        }

        /// <summary>
        /// Sums each creature's per-second soft income; an epoch with no creatures yields zero.
        /// </summary>
        public BigInt GetMoneySoftSpeed() {
            BigInt moneySoftSpeed = 0;
            foreach (var creature in creatures)
                moneySoftSpeed += creature.creatureData.GetSoftPerSecond();
            return moneySoftSpeed;
        }

        public CreatureController AddCreature(int creatureId) {
            if (EnoughSpaceForSpawn) {
                CreatureController cc = new CreatureController();
                cc.Init(creatureId, this);
                creatures.Add(cc);
                if (!GameManager.Prespawn) {
                    Core.Player.PlanetsSave.CurrentPlanet.AddCreature(creatureId, false);
                }
                return cc;
            } else
                return null;
        }
        /// <summary>
        /// The parent is notified so it can recompute the aggregate income after the creature
        /// leaves the list.
        /// </summary>
        public void RemoveCreature(CreatureController creature) {
            creatures.Remove(creature);
            gameController.OnCreatureRemoved();
            if (!GameManager.Prespawn) {
                Core.Player.PlanetsSave.RemoveCreature(creature.creatureId);
            }
        }
    }
}
