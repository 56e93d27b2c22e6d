/*
 * Links a creature id to its CreatureData, looked up from game data, and to the epoch that owns
 * it. Init must run before RemoveCreature, which asks that epoch to drop this controller and then
 * raises onCreatureRemoved.
 */
using UnityEngine;

namespace Clicker
{
    public class CreatureController
    {
        public int creatureId;
        public CreatureData creatureData;
        public EpochController epoch;
        
        public event OnCreatureRemoved onCreatureRemoved;
        
        public void Init(int creatureId, EpochController epoch)
        {
            this.creatureId = creatureId;
            this.epoch = epoch;
            creatureData = Core.GameData.Creatures.Get(creatureId);
        }

        public void RemoveCreature()
        {
            epoch.RemoveCreature(this);
            if (onCreatureRemoved != null)
            {
                onCreatureRemoved();
            }
        }
    }
}
