using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace Clicker
{
    /// <summary>
    /// The start, on the Preload scene's Core object: creates the services, loads the data and the
    /// save, signs in, loads the Game scene, and writes the save whenever the player changes.
    /// </summary>
    public class Core : MonoBehaviour
    {
        private const string SAVE_KEY = "PlayerSave";

        public static bool Initialized;
        public static PlayerData Player;
        public static UICore UI;
        public static TimeManager Time;
        public static Localization Localizator;
        public static GameData GameData;
        public static GameSettings GameSettings;
        public static AnalyticsManager Analytics;
        public static BoostersManager Boosters;
        public static IAdsManager Ads;
        public static AudioManager Audio;
        public static StoreManager Store;
        public static AppsFlyerManager AppsFlyer;
        public static LocalSettings Settings;

        private static Core instance;
        private readonly Dictionary<string, PoolController> pools = new Dictionary<string, PoolController>();
        private long savedVersion;

        private void Awake()
        {
            instance = this;
            Initialized = false;
        }

        private void Start()
        {
            DontDestroyOnLoad(gameObject);
            Analytics = new AnalyticsManager();
            AppsFlyer = new AppsFlyerManager();
            Store = new StoreManager();
            Boosters = new BoostersManager();
            Time = GetComponent<TimeManager>();
            Localizator = GetComponent<Localization>();
            Audio = GetComponent<AudioManager>();
            Ads = GetComponent<UnityAdsManager>();
            GameSettings = GetComponent<GameSettings>();
            UI = FindObjectOfType<UICore>();

            Settings = new LocalSettings();
            Localizator.Init();
            if (Settings.Language != (int)Localization.PseudoLanguage.Unknown)
            {
                Localizator.InitLang((Localization.PseudoLanguage)Settings.Language);
            }
            GameData = JsonConvert.DeserializeObject<GameData>(Resources.Load<TextAsset>("GameData").text);

            // The panels subscribe to the player in UI.Init, so the object exists before the save
            // is copied into it.
            Player = new PlayerData();
            UI.Init();
            UI.SetState(UIState.Loading);
            loadPlayer();

            Time.onTimeLoaded += () =>
            {
                if (Initialized)
                {
                    UI.vipDailyReward.Check();
                }
            };
            PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = SystemInfo.deviceUniqueIdentifier, CreateAccount = true }, result =>
            {
                Time.Init();
                GetComponent<TimersManager>().Init();
            }, error => Debug.LogError(error.ErrorMessage));

            GetComponent<ScenesLoader>().LoadScene(ScenesLoader.Game, () =>
            {
                UI.SetState(UIState.Game);
                Initialized = true;
                UI.moneyBox.Check();
                UI.vipDailyReward.Check();
            });
        }

        /// <summary>
        /// A save from another GlobalVersion is dropped for a fresh game. Replace keeps the lists
        /// that constructors fill from getting the saved items appended.
        /// </summary>
        private void loadPlayer()
        {
            string json = PlayerPrefs.GetString(SAVE_KEY, string.Empty);
            PlayerData saved = string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<PlayerData>(json,
                new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
            if (saved != null && saved.GlobalVersion == PlayerData.GLOBAL_VERSION_VALUE)
            {
                Player.CopyPlayerFrom(saved);
            }
            else
            {
                Player.DefaultStart();
            }
            savedVersion = Player.Version;
        }

        private void Update()
        {
            if (Player.Initialized && Player.Version != savedVersion)
            {
                save();
            }
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                save();
            }
        }

        private void OnApplicationQuit()
        {
            save();
        }

        private void save()
        {
            PlayerPrefs.SetString(SAVE_KEY, JsonConvert.SerializeObject(Player));
            PlayerPrefs.Save();
            savedVersion = Player.Version;
        }

        public static void WaitBefore(float seconds, Action action)
        {
            instance.StartCoroutine(waitBefore(seconds, action));
        }

        private static IEnumerator waitBefore(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }

        /// <summary>
        /// One pool per prefab, kept under Core by the prefab's name; a second call for the same
        /// prefab keeps the first pool.
        /// </summary>
        public static void CreatePool(GameObject prefab, int number)
        {
            if (instance.pools.ContainsKey(prefab.name))
            {
                return;
            }
            GameObject poolObject = new GameObject(prefab.name + " pool");
            poolObject.transform.SetParent(instance.transform);
            PoolController pool = poolObject.AddComponent<PoolController>();
            pool.Init(prefab, number);
            instance.pools.Add(prefab.name, pool);
        }

        public static GameObject GetFromPool(string name)
        {
            PoolController pool = instance.pools[name];
            return pool.Get(pool.transform);
        }

        /// <summary>
        /// The pool is found by the object's name, which PoolController set to the prefab's.
        /// </summary>
        public static void ReturnToPool(GameObject obj)
        {
            instance.pools[obj.name].Return(obj);
        }

        /// <summary>
        /// Once connected, the save is backed up to the server.
        /// </summary>
        public static void CheckConnection(bool connected)
        {
            if (connected)
            {
                PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = Player.GetDict() }, result => { }, error => Debug.LogError(error.ErrorMessage));
            }
        }
    }
}
