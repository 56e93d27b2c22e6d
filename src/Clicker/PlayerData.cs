/*
 * Holds the player's saved state (currencies, timers, missions and per-planet progress) and the
 * operations that change it. Most mutators end in Core.Player.CallOnChanged, which bumps Version
 * and raises OnChanged for listeners. The nested save classes reach back through Core.Player
 * rather than holding their own reference. Money is kept as BigInt but travels through
 * MoneySoftStr and MoneyHardStr via Newtonsoft serialization hooks, while GetDict flattens
 * everything to strings with JsonUtility. PlanetsSave keeps a private id lookup that is not
 * serialized, so Init must run after loading or copying.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Swensen;
using UnityEngine;

namespace Clicker
{
    public class PlayerData
    {
        /// <summary>
        /// DefaultStart writes this value into GlobalVersion for a fresh profile.
        /// </summary>
        public const int GLOBAL_VERSION_VALUE = 76;
        /// <summary>
        /// Keys of the string dictionary built by GetDict, one per saved field.
        /// </summary>
        public const string MONEYSOFT = "MoneySoft";
        public const string MONEYHARD = "MoneyHard";
        public const string TIMERS = "Timers";
        public const string PLANETS_SAVE = "PlanetsSave";
        public const string NO_ADS = "NoAds";
        public const string VERSION = "Version";
        public const string GLOBAL_VERSION = "GlobalVersion";
        public const string STARTER_PACK = "StarterPack";
        public const string MISSIONS = "Missions";
        
        /// <summary>
        /// BigInt is excluded from JSON; OnSerializingMethod and OnDeserializedMethod carry it
        /// through the string fields below instead.
        /// </summary>
        [JsonIgnore]
        public BigInt MoneySoft;
        [JsonIgnore]
        public BigInt MoneyHard;

        public string MoneySoftStr;
        public string MoneyHardStr;

        public PlayerTimers Timers;
        
        public PlanetsSave PlanetsSave;

        public MissionsSave Missions;
        public int NoAds;
        public int StarterPack;
        /// <summary>
        /// Counts every CallOnChanged, so it rises with each recorded change and is saved alongside
        /// the data.
        /// </summary>
        public long Version;
        public int GlobalVersion;

        public event OnMergeBonusEvent OnMergeBonus;
        public event OnPlayerDataChanged OnChanged;
        public event OnNewCreatureInCollection OnNewCreatureInCollection;
        
        public bool Initialized { get; set; }
        public bool DefaultData { get; set; }

        /// <summary>
        /// Starts with zero money and empty nested saves, so a deserialized instance whose money
        /// strings are empty still holds 0 rather than null.
        /// </summary>
        public PlayerData()
        {
            MoneySoft = 0;
            MoneyHard = 0;
            NoAds = 0;
            Version = 0;
            StarterPack = 0;
            Missions = new MissionsSave();
            PlanetsSave = new PlanetsSave();
            Timers = new PlayerTimers();
            Timers.timers = new List<PlayerTimer>();
        }

        /// <summary>
        /// Rebuilds the planet id lookup, which is not serialized; call it after the planet list is
        /// replaced or loaded.
        /// </summary>
        public void Init()
        {
            PlanetsSave.Init();
        }

        /// <summary>
        /// Wipes all PlayerPrefs and resets every field to a new-game state, then unlocks planet 1
        /// and makes it current. Both calls pass false so no change event fires before
        /// initialization finishes.
        /// </summary>
        public void DefaultStart()
        {
            PlayerPrefs.DeleteAll();
            Initialized = true;
            DefaultData = true;            
            PlayerPrefs.DeleteKey("timeOfLastBubbleSpawn");
            PlanetsSave = new PlanetsSave();
            Timers = new PlayerTimers();
            Timers.timers = new List<PlayerTimer>();
            MoneySoft = 0;
            MoneyHard = 0;
            NoAds = 0;
            StarterPack = 0;
            Missions = new MissionsSave();
            Version = 0;
            PlanetsSave.SetCurrentPlanet(1, false);
            PlanetsSave.AddPlanet(1, false);
            GlobalVersion = GLOBAL_VERSION_VALUE;
            Init();
        }

        /// <summary>
        /// Assigns references, not copies, so this instance shares the Timers, PlanetsSave and
        /// Missions objects with the source. Init then rebuilds the shared planet lookup.
        /// </summary>
        public void CopyPlayerFrom(PlayerData player)
        {
            MoneySoft = player.MoneySoft;
            MoneyHard = player.MoneyHard;
            Timers = player.Timers;
            PlanetsSave = player.PlanetsSave;
            NoAds = player.NoAds;
            Version = player.Version;
            GlobalVersion = player.GlobalVersion;
            StarterPack = player.StarterPack;
            Missions = player.Missions;
            Init();
            Initialized = true;
        }

        /// <summary>
        /// Money and numeric fields become decimal strings, and nested objects are encoded with
        /// Unity's JsonUtility. The key names come from the constants above.
        /// </summary>
        public Dictionary<string, string> GetDict()
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add(MONEYSOFT, MoneySoft.ToString());
            data.Add(MONEYHARD, MoneyHard.ToString());
            data.Add(TIMERS, JsonUtility.ToJson(Timers));
            data.Add(PLANETS_SAVE, JsonUtility.ToJson(PlanetsSave));
            data.Add(NO_ADS, NoAds.ToString());
            data.Add(VERSION, Version.ToString());
            data.Add(GLOBAL_VERSION, GlobalVersion.ToString());
            data.Add(STARTER_PACK, StarterPack.ToString());
            data.Add(MISSIONS, JsonUtility.ToJson(Missions));
            return data;
        }

        /// <summary>
        /// Newtonsoft calls this before writing, so the ignored BigInt values are captured as
        /// strings.
        /// </summary>
        [System.Runtime.Serialization.OnSerializing]
        internal void OnSerializingMethod(System.Runtime.Serialization.StreamingContext context)
        {
            MoneySoftStr = MoneySoft.ToString();
            MoneyHardStr = MoneyHard.ToString();
        }
        
        /// <summary>
        /// Restores BigInt money from the strings after reading. An empty or missing string leaves
        /// the constructor's zero in place.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        internal void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        {
            if (!string.IsNullOrEmpty(MoneySoftStr))
            {
                MoneySoft = BigInt.Parse(MoneySoftStr);
            }
            if (!string.IsNullOrEmpty(MoneyHardStr))
            {
                MoneyHard = BigInt.Parse(MoneyHardStr);
            }
        }
        
        public void ClearTimers()
        {
            if (Timers == null)
            {
                return;
            }
            if (Timers.timers == null)
            {
                return;
            }
            // Walks backwards so RemoveAt does not shift unvisited entries.
            for (int i = Timers.timers.Count - 1; i >= 0; i--)
            {
                var timer = Timers.timers[i];
                if (timer.IsFinished)
                {
                    // A finished timer still linked to the in-progress mission is kept, so
                    // GetTimerById can still find it for that mission.
                    bool used = false;
                    if (Missions != null)
                    {
                        if (Missions.missionInProgress != null)
                        {
                            if (Missions.missionInProgress.timerId == timer.tId)
                            {
                                used = true;
                            }
                        }
                    }
                    
                    if (!used)
                    {
                        Timers.timers.RemoveAt(i);
                    }
                }
            }
        }

        public void CallOnMergeBonus()
        {
            if (OnMergeBonus != null)
            {
                OnMergeBonus();
            }
        }

        public void CallOnChanged()
        {
            Version++;
            if (OnChanged != null)
            {
                OnChanged();
            }
        }

        public void CallOnNewCreatureInCollection(int creatureId)
        {
            if (OnNewCreatureInCollection != null)
            {
                OnNewCreatureInCollection(creatureId);
            }
        }

        /// <summary>
        /// Adds to one currency without analytics. An unknown type changes nothing but still raises
        /// the change event.
        /// </summary>
        public void AddMoney(MoneyType type, BigInt number)
        {
            switch (type)
            {
                case MoneyType.Hard:
                {
                    MoneyHard += number;
                }
                    break;
                case MoneyType.Soft:
                {
                    MoneySoft += number;
                }
                    break;
            }
            CallOnChanged();
        }
        
        /// <summary>
        /// Same as the shorter overload, except that hard-currency gains are also reported to
        /// analytics with the amount cast to int.
        /// </summary>
        public void AddMoney(MoneyType type, BigInt number, GameCategory category, GameScreen screen, string itemId)
        {
            switch (type)
            {
                case MoneyType.Hard:
                {
                    MoneyHard += number;
                    Core.Analytics.SendHardEvent(category, screen, itemId, (int)number);
                }
                    break;
                case MoneyType.Soft:
                {
                    MoneySoft += number;
                }
                    break;
            }
            CallOnChanged();
        }

        /// <summary>
        /// Returns false for any type other than Hard or Soft.
        /// </summary>
        public bool EnoughMoney(MoneyType type, BigInt number)
        {
            switch (type)
            {
                case MoneyType.Hard:
                {
                    return MoneyHard >= number;
                }
                case MoneyType.Soft:
                {
                    return MoneySoft >= number;
                }
            }

            return false;
        }
        
        public bool EnoughMoney(Price price)
        {
            return EnoughMoney(price.priceType, price.priceValue);
        }

        /// <summary>
        /// Checks funds first and returns false with no change and no event when they are short.
        /// Otherwise it deducts, reports the spend to analytics and raises the change event.
        /// </summary>
        public bool SpendMoney(MoneyType type, BigInt number, GameCategory category, GameScreen screen, string itemId)
        {
            if (!EnoughMoney(type, number))
            {
                return false;
            }

            switch (type)
            {
                case MoneyType.Hard:
                {
                    MoneyHard -= number;
                    Core.Analytics.SendHardEvent(category, screen, itemId, -(int)number);
                }
                    break;
                case MoneyType.Soft:
                {
                    MoneySoft -= number;
                    Core.Analytics.SendSoftEvent(category, screen, itemId, number);
                }
                    break;
            }
            CallOnChanged();
            return true;
        }
        
        public bool SpendMoney(Price price, GameCategory category, GameScreen screen, string itemId)
        {
            return SpendMoney(price.priceType, price.priceValue, category, screen, itemId);
        }

        /// <summary>
        /// Returns true only when every epoch reachable after epochId already appears on some
        /// planet. With no successors it returns true. Example: 1 leads to 2, and 2 leads to 3; if
        /// planets hold 2 and 3 the result is true, and if 3 is absent it is false.
        /// </summary>
        public bool IsEpochLocked(int epochId)
        {
            int[] nextEpochs = getNextEpochs(epochId);
            bool locked = true;
            foreach (var nextEpoch in nextEpochs)
            {
                bool isNextAvailable = false;
                foreach (var planetSave in Core.Player.PlanetsSave.planets)
                {
                    if (planetSave.epochs.Contains(nextEpoch))
                    {
                        isNextAvailable = true;
                    }
                }

                if (!isNextAvailable)
                {
                    locked = false;
                }
            }
            return locked;
        }
        
        /// <summary>
        /// Collects every descendant through nextEpochs, depth-first. An epoch reachable by two
        /// paths appears twice, which does not change IsEpochLocked's answer.
        /// </summary>
        private int[] getNextEpochs(int epochId)
        {
            EpochData data = Core.GameData.Epochs.GetById(epochId);
            List<int> epochs = new List<int>();
            if (data.nextEpochs != null)
            {
                foreach (var nextEpochId in data.nextEpochs)
                {
                    epochs.Add(nextEpochId);
                    epochs.AddRange(getNextEpochs(nextEpochId));
                }
            }
            return epochs.ToArray();
        }
    }

    [System.Serializable]
    public class PlayerTimers
    {
        /// <summary>
        /// Last id handed out by AddTimer. Ids start at 1, so 0 never names a real timer.
        /// </summary>
        public int nextTimerId;
        public long t0;
        public long t1;
        public long t2;
        public List<long> vipDailyRewards;
        public long vipActivationTime;
        public long lastTakenX4Booster;
        public long lastTakenX2Booster;
        public int incomeBoosterTimerId;
        public int incomeX4BoosterTimerId;
        public int discountBoosterTimerId;
        public int bubbleBoosterTimerId;
        public List<PlayerTimer> timers;

        /// <summary>
        /// These three properties only alias t0, t1 and t2, so the saved field names stay short.
        /// </summary>
        public long registrationTime
        {
            get
            {
                return t0;
            }
            set
            {
                t0 = value;
            }
        }
        
        public long lastActionTime
        {
            get
            {
                return t1;
            }
            set
            {
                t1 = value;
            }
        }
        
        public long starterPackTime
        {
            get
            {
                return t2;
            }
            set
            {
                t2 = value;
            }
        }

        /// <summary>
        /// Records today's day id, then removes every entry from other days. The list ends up
        /// holding only today's entries, which IsVipTakenToday checks.
        /// </summary>
        public void OnVipTaken()
        {
            if (vipDailyRewards == null)
            {
                vipDailyRewards = new List<long>();
            }
            
            vipDailyRewards.Add((long)Core.Time.DayUniqId);
            for (int i = vipDailyRewards.Count - 1; i >= 0; i--)
            {
                if (vipDailyRewards[i] != Core.Time.DayUniqId)
                {
                    vipDailyRewards.RemoveAt(i);
                }
            }
            
            Core.Player.CallOnChanged();
        }

        /// <summary>
        /// Answers false when the list was never created or server time is not initialized yet.
        /// </summary>
        public bool IsVipTakenToday()
        {
            if (vipDailyRewards == null)
            {
                return false;
            }

            if (!Core.Time.Initialized)
            {
                return false;
            }
            
            int activationDay = Core.Time.TicksToDayId(vipActivationTime);
            return vipDailyRewards.Contains((long)Core.Time.DayUniqId);
        }

        /// <summary>
        /// Prunes finished timers first, so the list does not grow without bound. The new timer
        /// starts with remaining seconds equal to its target.
        /// </summary>
        public PlayerTimer AddTimer(long seconds)
        {
            Core.Player.ClearTimers();
            PlayerTimer timer = new PlayerTimer();
            timer.tId = ++nextTimerId;
            timer.tTargetSeconds = seconds;
            timer.tSeconds = seconds;
            timers.Add(timer);
            Core.Player.CallOnChanged();
            return timer;
        }

        /// <summary>
        /// Linear search; returns null when no timer has the id.
        /// </summary>
        public PlayerTimer GetTimerById(int id)
        {
            foreach (var t in timers)
            {
                if (t.tId == id)
                {
                    return t;
                }
            }
            return null;
        }
    }

    [System.Serializable]
    public class PlayerTimer
    {
        /// <summary>
        /// One second in .NET ticks (100 ns each), matching the server tick values passed in.
        /// </summary>
        private const long ticksInSecond = 10000000;
        public int tId;
        public long tTargetSeconds;
        public long tSeconds;
        public long tStart;
        public long lastTUpdate;
        public long tMinusSeconds;

        public bool IsFinished
        {
            get
            {
                return SecondsLeft <= 0;
            }
        }

        /// <summary>
        /// Remaining seconds after reductions from MinusSeconds. Example: tSeconds 120 and
        /// tMinusSeconds 30 give 90; at 0 or below the timer counts as finished.
        /// </summary>
        public int SecondsLeft
        {
            get
            {
                return (int) tSeconds - (int) tMinusSeconds;
            }
        }
        
        /// <summary>
        /// Raising target and current together extends the timer without changing how much time has
        /// already elapsed.
        /// </summary>
        public void AddSeconds(long seconds)
        {
            tTargetSeconds += seconds;
            tSeconds += seconds;
            Core.Player.CallOnChanged();
        }

        public void MinusSeconds(int seconds)
        {
            tMinusSeconds += seconds;
            Core.Player.CallOnChanged();
        }
        
        /// <summary>
        /// Runs only for a timer whose start is unset. It shifts the start back by seconds already
        /// counted. Example: target 100 and tSeconds 70 set tStart 30 seconds before the given
        /// tick, so StepServerTime keeps the elapsed 30.
        /// </summary>
        public void InitializeStartTime(long tStart)
        {
            if (this.tStart == 0)
            {
                Debug.Log("InitializeStartTime " + tStart);
                lastTUpdate = tStart;
                tStart -= (tTargetSeconds - tSeconds) * ticksInSecond;
                this.tStart = tStart;
                Debug.Log("InitializeStartTime " + this.tStart + " " + lastTUpdate);
            }
            Core.Player.CallOnChanged();
        }

        /// <summary>
        /// Recomputes remaining seconds from absolute ticks. Example: 40 seconds after tStart with
        /// target 100 gives tSeconds 60. The integer division drops partial seconds.
        /// </summary>
        public void StepServerTime(long currTicks)
        {
            lastTUpdate = currTicks;
            tSeconds = tTargetSeconds - (currTicks - tStart) / ticksInSecond;
            Core.Player.CallOnChanged();
        }

        /// <summary>
        /// Counts down locally by tStep seconds, independent of server ticks.
        /// </summary>
        public void Step(long tStep)
        {
            tSeconds -= tStep;
            Core.Player.CallOnChanged();
        }
    }
    
    [System.Serializable]
    public class MissionsSave
    {
        public MissionSave missionInProgress;
        public int nextMissionSavedId;
        public int tutorialMissionComplete;

        /// <summary>
        /// The tutorial lasts until FinishMission first sets the flag to 1.
        /// </summary>
        public bool IsTutorial()
        {
            return tutorialMissionComplete == 0;
        }

        /// <summary>
        /// Save ids start at 1, so a save with id 0 is treated as no mission.
        /// </summary>
        public bool HasActiveMission()
        {
            return missionInProgress != null && missionInProgress.missionSaveId != 0;
        }

        /// <summary>
        /// True only while the mission's timer exists and still has time left.
        /// </summary>
        public bool IsInProgress()
        {
            if (!HasActiveMission())
            {
                return false;
            }
            var timer = Core.Player.Timers.GetTimerById(missionInProgress.timerId);
            if (timer == null || timer.IsFinished)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates a timer for the mission's configured duration and keeps only its id, replacing
        /// any previous mission save.
        /// </summary>
        public void CreateMission(int missionId)
        {
            MissionData data = Core.GameData.Missions.GetMission(missionId);
            MissionSave save = new MissionSave();
            save.missionSaveId = ++nextMissionSavedId;
            save.missionId = missionId;
            save.timerId = Core.Player.Timers.AddTimer(data.durationSeconds).tId;
            missionInProgress = save;
            Core.Player.CallOnChanged();
        }

        /// <summary>
        /// Clearing the mission also ends the tutorial. The timer entry stays until ClearTimers
        /// removes it as finished.
        /// </summary>
        public void FinishMission()
        {
            missionInProgress = null;
            tutorialMissionComplete = 1;
            Core.Player.CallOnChanged();
        }

        /// <summary>
        /// Shortens the active mission's timer through MinusSeconds. Nothing happens when there is
        /// no mission or its timer is gone.
        /// </summary>
        public void MinusTime(int seconds)
        {
            if (HasActiveMission())
            {
                var timer = Core.Player.Timers.GetTimerById(missionInProgress.timerId);
                if (timer != null)
                {
                    timer.MinusSeconds(seconds);
                    Core.Player.CallOnChanged();
                }
            }
        }
    }
    
    [System.Serializable]
    public class MissionSave
    {
        public int missionSaveId;
        public int missionId;
        public int timerId;
    }

    [System.Serializable]
    public class PlanetsSave
    {
        public List<PlanetSave> planets;
        public List<int> collection;
        public int currentPlanetId;
        
        /// <summary>
        /// Id-to-planet lookup. It is private and so is not serialized; Init rebuilds it from
        /// planets.
        /// </summary>
        private Dictionary<int, PlanetSave> planetsDic;

        public PlanetsSave()
        {
            planetsDic = new Dictionary<int, PlanetSave>();
            collection = new List<int>();
            planets = new List<PlanetSave>();
        }
        
        /// <summary>
        /// Tries the lookup first, then scans the list in case the lookup is stale, and returns
        /// null when the current id matches no planet.
        /// </summary>
        [JsonIgnore]
        public PlanetSave CurrentPlanet
        {
            get
            {
                if (planetsDic != null)
                {
                    if (planetsDic.ContainsKey(currentPlanetId))
                    {
                        return planetsDic[currentPlanetId];
                    }
                }
                if (planets != null)
                {
                    foreach (var t in planets)
                    {
                        if (t.planetId == currentPlanetId)
                        {
                            return t;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The most recently added planet. It needs at least one planet, or the index is out of
        /// range.
        /// </summary>
        [JsonIgnore]
        public PlanetSave LastPlanet
        {
            get
            {
                return planets[planets.Count - 1];
            }
        }

        public void Init()
        {
            planetsDic = new Dictionary<int, PlanetSave>();
            foreach (var t in planets)
            {
                planetsDic.Add(t.planetId, t);
            }
        }

        /// <summary>
        /// These current-planet helpers assume CurrentPlanet is not null.
        /// </summary>
        public void AddBubble()
        {
            CurrentPlanet.bubbles++;
            Core.Player.CallOnChanged();
        }

        public void RemoveCreature(int id)
        {
            CurrentPlanet.creatures.Remove(id);
            Core.Player.CallOnChanged();
        }

        public void RemoveBubble()
        {
            CurrentPlanet.bubbles--;
            Core.Player.CallOnChanged();
        }

        /// <summary>
        /// Same lookup-then-scan fallback as CurrentPlanet, for any id.
        /// </summary>
        public PlanetSave GetPlanet(int id)
        {
            if (planetsDic != null)
            {
                if (planetsDic.ContainsKey(id))
                {
                    return planetsDic[id];
                }
            }
            if (planets != null)
            {
                foreach (var t in planets)
                {
                    if (t.planetId == id)
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Ignores an id already in either the lookup or the list. The unlock analytics event is
        /// sent even when callEvent is false. The Core.Player check allows use during startup,
        /// before the player exists.
        /// </summary>
        public void AddPlanet(int id, bool callEvent = true)
        {
            if (planetsDic.ContainsKey(id))
            {
                return;
            }
            foreach (var t in planets)
            {
                if (t.planetId == id)
                {
                    return;
                }
            }
            PlanetSave savePlanet = new PlanetSave(id);
            planets.Add(savePlanet);
            planetsDic.Add(id, savePlanet);
            Core.Analytics.SendPlanetUnlockEvent(id);
            if (callEvent)
            {
                if (Core.Player != null)
                {
                    Core.Player.CallOnChanged();
                }
            }
        }

        /// <summary>
        /// Only stores the id; it does not check that the planet has been added.
        /// </summary>
        public void SetCurrentPlanet(int id, bool callEvent = true)
        {
            currentPlanetId = id;
            if (callEvent)
            {
                if (Core.Player != null)
                {
                    Core.Player.CallOnChanged();
                }
            }
        }

        public bool HasPlanet(int id)
        {
            foreach (var t in planets)
            {
                if (t.planetId == id)
                {
                    return true;
                }
            }
            return false;
        }
        
        public UpgradeProgressData GetUpgradeProgress(UpgradeType upgradeType)
        {
            return CurrentPlanet.GetUpgradeProgress(upgradeType);
        }

        public void Upgrade(UpgradeType upgradeType)
        {
            CurrentPlanet.Upgrade(upgradeType);
        }
    }

    [System.Serializable]
    public class PlanetSave
    {
        public int planetId;

        public List<int> creatures;

        public List<int> creaturesInBox;

        public List<CreaturesPurchaseSave> creaturePurchases;

        public List<int> collection;

        public List<int> epochs;

        public int bubbles;
        
        public List<UpgradeProgressData> upgradesProgress;
        
        [JsonIgnore] private List<int> availableCreaturesForPurchase = new List<int>();

        public int mergeProgress;

        /// <summary>
        /// Every new planet starts with epoch 1 unlocked and reports that unlock. creaturesInBox is
        /// left null and is created by AddCreature on first use.
        /// </summary>
        public PlanetSave(int id)
        {
            planetId = id;
            epochs = new List<int>() { 1 };
            Core.Analytics.SendEpochUnlockEvent(1, planetId);
            creatures = new List<int>();
            bubbles = 0;
            creaturePurchases = new List<CreaturesPurchaseSave>();
            collection = new List<int>();
            upgradesProgress = new List<UpgradeProgressData>();
        }

        public void RemoveBoxCreature(int id)
        {
            if (creaturesInBox != null)
            {
                creaturesInBox.Remove(id);
                Core.Player.CallOnChanged();
            }
        }
        
        /// <summary>
        /// Adds to this planet and to the player-wide collection. A creature new to the player
        /// raises the collection event, and from id 8 it can start the starter pack once. A
        /// creature new to this planet shows its popup, except id 1, and reports analytics.
        /// </summary>
        public void AddCreature(int id, bool inBox = false)
        {
            creatures.Add(id);
            if (inBox)
            {
                if (creaturesInBox == null)
                {
                    creaturesInBox = new List<int>();
                }
                creaturesInBox.Add(id);
            }
            if (!Core.Player.PlanetsSave.collection.Contains(id))
            {
                Core.Player.PlanetsSave.collection.Add(id);
                Core.Player.CallOnNewCreatureInCollection(id);
                
                // starterPackTime 0 means the offer was never started. Stamping server ticks here
                // makes this run once. The PlayerPrefs key limits the delayed popup to one
                // showing.
                if (id >= 8 && Core.Time.Initialized)
                {
                    if (Core.Player.Timers.starterPackTime == 0)
                    {
                        Core.Player.Timers.starterPackTime = Core.Time.serverTime.Ticks;
                        Core.UI.game.starterPackButton.Init();
                        
                        if (!PlayerPrefs.HasKey("starterpack"))
                        {
                            Core.WaitBefore(3f, () =>
                            {
                                PlayerPrefs.SetInt("starterpack", 1);
                                Core.UI.starterPackPopup.Show();
                            });
                        }
                    }
                }
            }
            if (!collection.Contains(id))
            {
                collection.Add(id);
                if (id != 1)
                {
                    Core.UI.newCreature.Show(id);
                }
                var creature = Core.GameData.Creatures.Get(id);
                Core.Analytics.SendMonsterUnlockEvent(id, planetId, creature.creatureRank);
            }
            // For low ids, fills in smaller starting-epoch creatures still missing. Example: with
            // epoch 1 as 1 to 6 and collection [4], adding 4 inserts 3, 2 and 1 at the front, in
            // that order, giving [1,2,3,4].
            if (id <= 6)
            {
                var startEpoch = Core.GameData.Epochs.GetById(1);
                for (int i = startEpoch.creatures.Count - 1; i >= 0; i--)
                {
                    int startCreature = startEpoch.creatures[i];
                    if (startCreature < id)
                    {
                        if (!collection.Contains(startCreature))
                        {
                            collection.Insert(0, startCreature);
                        }
                    }
                }
            }
            Core.Player.CallOnChanged();
        }

        /// <summary>
        /// Reuses one list instance, so each call clears the list returned by the previous call.
        /// </summary>
        public List<int> GetAvailableForPurchaseCreatures()
        {
            List<int> result = availableCreaturesForPurchase;
            if (result == null)
            {
                result = new List<int>();
            }
            result.Clear();
            int count = collection.Count;
            if (count == 0)
            {
                return result;
            }

            // With four or fewer collected creatures the gap shrinks by one. Example: a configured
            // distance of 3 and a count of 4 give 2, so indexes 0 and 1 qualify (0+2<4, 1+2<4).
            int distance = Core.GameData.Gameplay.creaturePurchaseDistance;
            if (count <= 4)
            {
                distance--;
            }

            foreach (var creature in collection)
            {
                // The index is taken from the current planet's collection, while the count comes
                // from this planet's.
                int creatureIndex = Core.Player.PlanetsSave.CurrentPlanet.collection.IndexOf(creature);
                if (creatureIndex + distance < count)
                {
                    result.Add(creature);
                }
            }

            // When nothing qualifies on a planet beyond the first, creature 1 is offered.
            if (result.Count == 0)
            {
                if (planetId > 1)
                {
                    result.Add(1);
                }
            }
            return result;
        }

        public Price GetCreatureSoftPriceWithMultiplier(int creatureId)
        {
            int purchases = GetCreaturePurchasesSoft(creatureId);
            var creature = Core.GameData.Creatures.Get(creatureId);
            var planet = Core.GameData.Planets.GetPlanet(Core.Player.PlanetsSave.currentPlanetId);
            BigInt startPrice = Core.GameData.Planets.basicCreaturePriceSoft;
            var price = new Price();
            price.priceType = MoneyType.Soft;
            // Float multipliers are scaled to hundredths and powered in BigInt to keep precision.
            // Example: 1.5 raised to rank 3 gives 150^3 / 100^3 = 3.375, truncated once at the end.
            int evol = (int) (planet.evolutionBaseSoft * 100.0f);
            BigInt prodk = BigInt.Pow(100, (uint)creature.creatureRank);
            BigInt prod = BigInt.Pow(evol, (uint)creature.creatureRank);
            int purch = (int) (planet.purchasesBaseSoft * 100.0f);
            BigInt prodPurchasek = BigInt.Pow(100, (uint)purchases);
            BigInt prodPurchase = BigInt.Pow(purch, (uint)purchases);
            // Example: base 10, factor 1, evolution 1.5 at rank 2 and purchases base 1.1 after one
            // purchase: 10·22500·110 / (10000·100) = 24, from 24.75.
            price.priceValue = startPrice * planet.pricesFactorSoft * prod * prodPurchase / (prodk * prodPurchasek);
            if (Core.Boosters.IsCreaturesDiscountActive)
            {
                // Dividing before multiplying truncates first: 10 becomes 2·3 = 6. Any value under
                // 4 becomes 0 and is then raised to a minimum of 1.
                price.priceValue = (price.priceValue / 4) * 3;
                if (price.priceValue == 0)
                {
                    price.priceValue = 1;
                }
            }
            return price;
        }
        
        public Price GetCreatureHardPriceWithMultiplier(int creatureId)
        {
            int purchases = GetCreaturePurchasesHard(creatureId);
            var creature = Core.GameData.Creatures.Get(creatureId);
            var planet = Core.GameData.Planets.GetPlanet(Core.Player.PlanetsSave.currentPlanetId);
            var price = new Price();
            price.priceType = MoneyType.Hard;
            // Hard price grows by one per ten hard purchases, through integer division: 25
            // purchases add 2.
            price.priceValue = creature.basePriceHard + planet.creaturePriceIncreaseHard + purchases / 10;
            if (Core.Boosters.IsCreaturesDiscountActive)
            {
                price.priceValue = (price.priceValue / 4) * 3;
                if (price.priceValue == 0)
                {
                    price.priceValue = 1;
                }
            }
            return price;
        }

        /// <summary>
        /// Each creature has at most one purchase record; s counts soft buys, h counts hard buys,
        /// and a missing record means 0.
        /// </summary>
        public int GetCreaturePurchasesSoft(int creatureId)
        {
            foreach (var cps in creaturePurchases)
            {
                if (cps.id == creatureId)
                {
                    return cps.s;
                }
            }
            return 0;
        }
        
        public int GetCreaturePurchasesHard(int creatureId)
        {
            foreach (var cps in creaturePurchases)
            {
                if (cps.id == creatureId)
                {
                    return cps.h;
                }
            }
            return 0;
        }

        /// <summary>
        /// Bumps the existing record, or creates one with the matching counter at 1.
        /// </summary>
        public void AddCreaturePurchase(int creatureId, bool isSoft)
        {
            foreach (var cps in creaturePurchases)
            {
                if (cps.id == creatureId)
                {
                    if (isSoft)
                    {
                        cps.s++;
                    }
                    else
                    {
                        cps.h++;
                    }
                    Core.Player.CallOnChanged();
                    return;
                }
            }
            CreaturesPurchaseSave save = new CreaturesPurchaseSave();
            save.id = creatureId;
            if (isSoft)
            {
                save.s = 1;
            }
            else
            {
                save.h = 1;
            }
            creaturePurchases.Add(save);
            Core.Player.CallOnChanged();
        }

        /// <summary>
        /// A repeated epoch is ignored. A new one is also passed to the new-creature popup and
        /// reported, with no change event raised here.
        /// </summary>
        public void AddEpoch(int epoch)
        {
            if (epochs.Contains(epoch))
            {
                return;
            }
            epochs.Add(epoch);
            Core.UI.newCreature.SetNewEpochId(epoch);
            Core.Analytics.SendEpochUnlockEvent(epoch, planetId);
        }

        /// <summary>
        /// Lazily creates a zero-index record for an unknown type, so callers never receive null.
        /// This counts as a change even when only reading.
        /// </summary>
        public UpgradeProgressData GetUpgradeProgress(UpgradeType upgradeType)
        {
            foreach (var up in upgradesProgress)
            {
                if (up.upgradeType == upgradeType)
                {
                    return up;
                }
            }
            UpgradeProgressData result = new UpgradeProgressData();
            result.upgradeType = upgradeType;
            upgradesProgress.Add(result);
            Core.Player.CallOnChanged();
            return result;
        }

        /// <summary>
        /// The first upgrade of a type creates its record at index 1 without the analytics event;
        /// later upgrades increment and report.
        /// </summary>
        public void Upgrade(UpgradeType upgradeType)
        {
            foreach (var up in upgradesProgress)
            {
                if (up.upgradeType == upgradeType)
                {
                    up.upgradeIndex++;
                    Core.Analytics.SendUpgradeEvent(upgradeType, up.upgradeIndex, planetId);
                    Core.Player.CallOnChanged();
                    return;
                }
            }
            var uData = new UpgradeProgressData();
            uData.upgradeType = upgradeType;
            uData.upgradeIndex = 1;
            upgradesProgress.Add(uData);
            Core.Player.CallOnChanged();
        }

        /// <summary>
        /// Counts merges only after MergeBonus has been upgraded at least once. The upgrade level
        /// is read from the current planet. Example: a total value of 5 makes the fifth merge reset
        /// the count to 0 and raise OnMergeBonus.
        /// </summary>
        public void AddMergeProgress()
        {
            var mergeBonus = Core.Player.PlanetsSave.GetUpgradeProgress(UpgradeType.MergeBonus);
            if (mergeBonus.upgradeIndex > 0)
            {
                mergeProgress++;
                UpgradeData upgradeData = Core.GameData.Upgrades.UpgradeByType(UpgradeType.MergeBonus);
                int totalValue = upgradeData.TotalValue(mergeBonus.upgradeIndex);
                if (mergeProgress >= totalValue)
                {
                    mergeProgress = 0;
                    Core.Player.CallOnMergeBonus();
                }
                Core.Player.CallOnChanged();
            }
        }

        public int GetMergeProgress()
        {
            return mergeProgress;
        }
        
        /// <summary>
        /// An upgrade counts as available once its unlocking creature is in this planet's
        /// collection. GetAvailableUpgradesNumber counts them by the same rule.
        /// </summary>
        public bool HasAnyUpgradesAvailable()
        {
            for (int i = 0; i < Core.GameData.Upgrades.upgrades.Length; i++)
            {
                var data = Core.GameData.Upgrades.upgrades[i];
                if (collection.Contains(data.unlockCreatureId))
                {
                    return true;
                }
            }
            return false;
        }
        
        public int GetAvailableUpgradesNumber()
        {
            int result = 0;
            for (int i = 0; i < Core.GameData.Upgrades.upgrades.Length; i++)
            {
                var data = Core.GameData.Upgrades.upgrades[i];
                if (collection.Contains(data.unlockCreatureId))
                {
                    result++;
                }
            }
            return result;
        }
    }

    [System.Serializable]
    public class UpgradeProgressData
    {
        public UpgradeType upgradeType;
        public int upgradeIndex;
    }

    [System.Serializable]
    public class CreaturesPurchaseSave
    {
        public int id;
        public int s;
        public int h;
    }
}
