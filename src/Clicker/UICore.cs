/*
 * Holds references to every UI panel under this object and switches the base screens according to
 * a UIState. Init must run before anything else here: it makes the object survive scene loads,
 * caches each panel type found among the children (inactive ones included), and calls Init on
 * every UIBase child. SetState records the state, lets updateUI show or hide the loader, game,
 * money buttons, bank and map, and then notifies listeners. GetGameScreen and IsSomethingShowing
 * report panel activity to other code.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Clicker {
    /// <summary>
    /// Receives the new state after updateUI has already applied it.
    /// </summary>
    public delegate void OnUIStateChanged(UIState state);

    public class UICore : MonoBehaviour {
        public UIState state {get; private set;}
        public event OnUIStateChanged onStateChanged;

        public UILoader loader;
        public UIGame game;
        public UIBank bank;
        public UISettings settings;
        public UIMoneyButtons moneyButtons;
        public UIRewardPopup rewardPopup;
		public UIMoneyBox moneyBox;
		
        public UICreatures creatures;
        public UIUpgrades upgrades;

        public UIMap map;
        public UICollection collection;
        public UINextEpochChoose nextEpochSelection;
		public UINotEnoughMoney notEnoughHardMoney;
		public UIStarterPackPopup starterPackPopup;
		public UINewCreature newCreature;
		public UIMissionEmpty missionEmpty;
		public UIMissionActive missionActive;
		public UIMissionRewards missionRewards;
		public UIMissionsList missionsList;
		public UINewEpoch newEpoch;
        public HardMoneyBonus hardMoneyBonus;
        public TutorialPanel tutorial;
        public UINoSpace noSpace;
        public UIRateUs rateus;
        public UIVip vip;
        public UIVipDailyReward vipDailyReward;
        public LastMonsterAnimation lastMonsterAnimation;
        public UICoinsBooster coinsBooster;
        public UIGDPR gdpr;
        public UIAdsEvolve adsEvolve;

        /// <summary>
        /// Every UIBase under this object; filled by Init, which initializes each one there.
        /// </summary>
        public List<UIBase> allUI;

        public GameScreen GetGameScreen()
        {
            switch(state)
            {
                // Both bank states and Boosters report the boosters screen.
                case UIState.BankSoft: case UIState.BankHard: case UIState.Boosters: return GameScreen.boosters;
                case UIState.Map: return GameScreen.map;
                default:
                    // Otherwise the first active overlay wins, in this order: creatures,
                    // collection, then any mission panel. If none is active, the result is empty.
                    if(creatures.Active){return GameScreen.monsters;}
                    else if(collection.Active){return GameScreen.collection;}
                    else if(missionActive.Active || missionsList.Active || missionRewards.Active){return GameScreen.missions;}
                    return GameScreen.empty;
            }
        }

		public void Init() {
			DontDestroyOnLoad (gameObject);
            // Searched scene-wide, unlike the other panels, which must be children of this object.
            lastMonsterAnimation = FindObjectOfType<LastMonsterAnimation>();
			loader = GetComponentInChildren<UILoader> (true);
            game = GetComponentInChildren<UIGame>(true);
            bank = GetComponentInChildren<UIBank>(true);
            settings = GetComponentInChildren<UISettings>(true);

            moneyButtons = GetComponentInChildren<UIMoneyButtons>(true);
            rewardPopup = GetComponentInChildren<UIRewardPopup>(true);

            creatures = GetComponentInChildren<UICreatures>(true);
            upgrades = GetComponentInChildren<UIUpgrades>(true);

            map = GetComponentInChildren<UIMap>(true);
            collection = GetComponentInChildren<UICollection>(true);
            nextEpochSelection = GetComponentInChildren<UINextEpochChoose>(true);
			moneyBox = GetComponentInChildren<UIMoneyBox>(true);
			notEnoughHardMoney = GetComponentInChildren<UINotEnoughMoney>(true);
			starterPackPopup = GetComponentInChildren<UIStarterPackPopup>(true);

			newCreature = GetComponentInChildren<UINewCreature>(true);
			missionEmpty = GetComponentInChildren<UIMissionEmpty>(true);
			missionActive = GetComponentInChildren<UIMissionActive>(true);
			missionRewards = GetComponentInChildren<UIMissionRewards>(true);
			missionsList = GetComponentInChildren<UIMissionsList>(true);
			newEpoch = GetComponentInChildren<UINewEpoch>(true);
            hardMoneyBonus = GetComponentInChildren<HardMoneyBonus>(true);
            tutorial = GetComponentInChildren<TutorialPanel>(true);
            noSpace = GetComponentInChildren<UINoSpace>(true);
            rateus = GetComponentInChildren<UIRateUs>(true);
            vip = GetComponentInChildren<UIVip>(true);
            vipDailyReward = GetComponentInChildren<UIVipDailyReward>(true);
            gdpr = GetComponentInChildren<UIGDPR>(true);
            coinsBooster = GetComponentInChildren<UICoinsBooster>(true);
            adsEvolve = GetComponentInChildren<UIAdsEvolve>(true);
            // Each panel's Init runs only after all the references above are assigned.
            allUI = new List<UIBase>(GetComponentsInChildren<UIBase>(true));
            foreach (var ui in allUI)
            {
                ui.Init();
            }
        }

        public bool IsSomethingShowing()
        {
            // Only the panels listed count; game, moneyButtons, rewardPopup, tutorial and the
            // mission panels, among others, do not.
            return noSpace.Active || newCreature.Active || newEpoch.Active ||
                bank.Active || creatures.Active || upgrades.Active || map.Active ||
                collection.Active || settings.Active || moneyBox.Active || gdpr.Active || 
                vip.Active || vipDailyReward.Active || rateus.Active || loader.Active ||
                coinsBooster.Active || nextEpochSelection.Active || adsEvolve.Active;
        }

		public void PreLobbyInit() {
		}

		public void SetState(UIState state){
			this.state = state;
			// Panels are updated before listeners run, so handlers see the new layout.
			updateUI ();
			if(onStateChanged != null){ onStateChanged (state); }
		}


		public void updateUI(){
			loader.SetActive (state == UIState.Loading);
			// The local bank flag shadows the bank field, hence this.bank below. BankHard,
			// BankSoft and Boosters all count as bank states.
			bool bank = (state == UIState.BankHard || state == UIState.BankSoft || state == UIState.Boosters);
			// For example, Map shows only the money buttons and the map; a bank state shows the
			// game, money buttons and bank; Loading shows only the loader.
			game.SetActive (state == UIState.Game || bank);
			moneyButtons.SetActive (state == UIState.Game || bank || state == UIState.Map);
			this.bank.SetActive (bank);
            map.SetActive(state == UIState.Map);
		}
	}
}
