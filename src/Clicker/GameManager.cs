/*
 * Scene driver that wires up the static EpochsController and EpochsView on Awake, creates object
 * pools and rebuilds the field from the current planet's save. Each frame it routes mouse or touch
 * presses to the EntityView under the pointer, pays income once per second, runs the magnet
 * auto-merge and spawns bubbles, either on a wall-clock period or through the scripted tutorial.
 * State is kept in statics, so views and controllers reach it without a reference. The bubble and
 * magnet periods are rederived from upgrade levels and boosters whenever player data changes or a
 * bubble spawns.
 */
using System;
using UnityEngine;

namespace Clicker {

    public class GameManager : MonoBehaviour {
        static GameManager instance;
        public static EpochsController gameController = new EpochsController();
        public static event OnEpochSelected onEpochSelected;

        public static EpochsView gameView;

        /// <summary>
        /// Prespawn is true only while initializePlanet rebuilds the field, so EpochController
        /// skips writing those adds and removes back into the save.
        /// </summary>
        public static bool Prespawn;

        const float UPDATE_PERIOD = 1;
        public static bool isMagnetPurchased = false;
        public static bool isMagnetActive = true;
        public static Camera cam;

        float timeFromLastUpdate;

        /// <summary>
        /// The last spawn time is persisted in PlayerPrefs as milliseconds, so the bubble clock
        /// runs across sessions. The setter expects ticks and divides them down. When the key is
        /// absent, the default is now minus one period: with a period of 5 s,
        /// timeFromLastBubbleSpawn reads about 5 and one bubble is due at once.
        /// </summary>
        static long timeOfLastBubbleSpawn { get { return Int64.Parse(PlayerPrefs.GetString("timeOfLastBubbleSpawn", ((DateTime.Now.Ticks / ticksInMillisecond) - (long)(bubbleSpawnPeriod * 1000)).ToString())); } set { PlayerPrefs.SetString("timeOfLastBubbleSpawn", (value / ticksInMillisecond).ToString()); } }
        /// <summary>
        /// Converts the current ticks to milliseconds, subtracts the stored value and divides by
        /// 1000, giving the elapsed time in seconds.
        /// </summary>
        public static float timeFromLastBubbleSpawn { get { return ((DateTime.Now.Ticks) / ticksInMillisecond - timeOfLastBubbleSpawn) / 1000.0f; } }
        public static float bubbleSpawnPeriod;
        public static float magnetPeriod;
        public static float timeFromLastMagnet = 0;

        static int currentPlanetId;

        /// <summary>
        /// 0 means no tutorial is running; otherwise the value is a step that updateTutorial
        /// advances.
        /// </summary>
        public static int tutorialState = 0;
        const long ticksInSecond = 10000000;
        const long ticksInMillisecond = 10000;

        float tutorialTimer;

        UpgradeData magnetUpgradeData;
        /// <summary>
        /// gameController is initialized before it is handed to gameView, and the pools exist
        /// before UpdateCurrentPlanet rebuilds the field.
        /// </summary>
        private void Awake() {
            instance = this;
            cam = FindObjectOfType<Camera>();
            gameView = FindObjectOfType<EpochsView>();
            gameController.Init();
            gameView.Init(gameController);

            Core.CreatePool(Core.GameSettings.bubblePrefab.gameObject, 20);
            Core.CreatePool(Core.GameSettings.creaturePrefab.gameObject, 50);
            Core.CreatePool(Core.GameSettings.bubbleOpenParticlePrefab.gameObject, 10);
            Core.CreatePool(Core.GameSettings.mergeParticlePrefab.gameObject, 10);

            Core.Player.OnChanged += onPlayerChanged;

            UpdateCurrentPlanet();

            // A player with default data starts the tutorial at step 1; everyone else skips it.
            tutorialState = Core.Player.DefaultData ? 1 : 0;
        }

        public static void callOnEpochSelected() {
            if (onEpochSelected != null)
                onEpochSelected();
        }

        /// <summary>
        /// Although static, this method goes through instance, so it needs Awake to have run first.
        /// </summary>
        public static void UpdateCurrentPlanet() {
            currentPlanetId = Core.Player.PlanetsSave.CurrentPlanet.planetId;
            instance.initializePlanet(Core.Player.PlanetsSave.CurrentPlanet);
            gameView.SelectEpoch(1);
            instance.updateTimers();
            instance.onPlayerChanged();
        }

        void OnDestroy() {
            Core.Player.OnChanged -= onPlayerChanged;
        }
        void onPlayerChanged() {
            if (!Core.Player.Initialized)
                return;
            // A bought BubbleTime step or Magnet takes effect at once, on a full field too.
            updateTimers();
            // A change of planet is detected only by comparing ids, and it triggers a full
            // rebuild.
            if (currentPlanetId != Core.Player.PlanetsSave.CurrentPlanet.planetId) {
                UpdateCurrentPlanet();
            }
        }

        /// <summary>
        /// Clearing and re-adding both run with Prespawn set, so the saved creature list and bubble
        /// count are left as stored instead of being emptied and refilled.
        /// </summary>
        void initializePlanet(PlanetSave planet) {
            Prespawn = true;
            gameView.ClearBubbles();
            gameController.ClearAll();
            foreach (var creatureId in planet.creatures) {
                gameController.AddCreature(creatureId, GetRandomPointInCameraView(), false, false);
            }

            for (int i = 0;i < planet.bubbles;i++) {
                spawnBubble();
            }
            Prespawn = false;
        }

        void Update() {
            updateInput();
            updateGame();
            updateMagnet();
            if (tutorialState == 0) {
                updateBubbles();
            } else {
                updateTutorial();
            }
        }

        void updateInput() {
            // Only the Windows player and the macOS editor read the mouse; every other platform
            // reads touches. Presses use a single zero-length Raycast as a point test, while
            // releases use RaycastAll so every overlapping view gets the release.
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor) {
                if (Input.GetMouseButtonDown(0)) {
                    // The return leaves updateInput entirely, so the release check, or any
                    // remaining touches in the touch loop, are skipped for this frame while UI is
                    // showing.
                    if (Core.UI.IsSomethingShowing()) {
                        return;
                    }
                    var mouseScreenPos = Input.mousePosition;
                    var mouseWorldPos = Camera.main.ScreenToWorldPoint(mouseScreenPos);
                    var hit = Physics2D.Raycast(mouseWorldPos, Vector2.zero);

                    if (hit) {

                        EntityView view = hit.transform.gameObject.GetComponent<EntityView>();
                        if (view != null) {
                            view._OnMouseDown(0);
                        }
                    }

                }
                if (Input.GetMouseButtonUp(0)) {
                    if (Core.UI.IsSomethingShowing()) {
                        return;
                    }
                    var mouseScreenPos = Input.mousePosition;
                    var mouseWorldPos = Camera.main.ScreenToWorldPoint(mouseScreenPos);
                    var hits = Physics2D.RaycastAll(mouseWorldPos, Vector2.zero);

                    foreach (var hit in hits) {

                        EntityView view = hit.transform.gameObject.GetComponent<EntityView>();
                        if (view != null) {
                            view._OnMouseUp(0);
                        }
                    }

                }
            } else {
                for (int i = 0;i < Input.touchCount;i++) {
                    var touch = Input.GetTouch(i);
                    if (touch.phase == TouchPhase.Began) {
                        if (Core.UI.IsSomethingShowing()) {
                            return;
                        }
                        var mouseScreenPos = touch.position;
                        var mouseWorldPos = Camera.main.ScreenToWorldPoint(mouseScreenPos);
                        var hit = Physics2D.Raycast(mouseWorldPos, Vector2.zero);

                        if (hit) {
                            EntityView view = hit.transform.gameObject.GetComponent<EntityView>();
                            if (view != null) {
                                view._OnMouseDown(touch.fingerId);
                            }
                        }
                    } else if (touch.phase == TouchPhase.Ended) {
                        if (Core.UI.IsSomethingShowing()) {
                            return;
                        }
                        var mouseScreenPos = touch.position;
                        var mouseWorldPos = Camera.main.ScreenToWorldPoint(mouseScreenPos);
                        var hits = Physics2D.RaycastAll(mouseWorldPos, Vector2.zero);

                        foreach (var hit in hits) {

                            EntityView view = hit.transform.gameObject.GetComponent<EntityView>();
                            if (view != null) {
                                view._OnMouseUp(touch.fingerId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Steps 2 and 4 wait for a BubbleView tap to advance. Gaps between the listed cases fall
        /// to default, which adds one per frame, so those ranges act as frame counts: 8 to 300
        /// takes 292 frames between scripted drops. Step 1600 ends the tutorial and schedules the
        /// VIP screen after 5 seconds.
        /// </summary>
        void updateTutorial() {
            switch (tutorialState) {
                case 1:
                    spawnBubble();
                    tutorialState++;
                    tutorialTimer = 0;
                    Core.Analytics.SendTutorialEvent(1);
                    break;
                case 2:
                    tutorialTimer += Time.deltaTime;
                    // If the player has not tapped after one second, the hand pulses over the
                    // first bubble.
                    if (tutorialTimer > 1) {
                        Core.UI.tutorial.SetHandActive(true);
                        Core.UI.tutorial.HandToPointPulse(gameView.bubbleViews[0].transform.position);
                    }
                    break;
                case 3:
                    spawnBubble();
                    tutorialState++;
                    Core.UI.tutorial.SetHandActive(false);
                    tutorialTimer = 0;
                    Core.Analytics.SendTutorialEvent(3);
                    break;
                case 4:
                    tutorialTimer += Time.deltaTime;
                    if (tutorialTimer > 1.5f) {
                        Core.UI.tutorial.SetHandActive(true);
                        Core.UI.tutorial.HandToPointPulse(gameView.bubbleViews[0].transform.position);
                    }
                    break;
                case 5:
                    tutorialTimer += Time.deltaTime;
                    if (tutorialTimer > 1) {
                        Core.UI.tutorial.SetHandActive(true);
                        Core.UI.tutorial.SetCreatureActive(true);
                        // The hand points between the first two creature views to show a merge.
                        Core.UI.tutorial.HandPointToFrom(gameView.creatureViews[0].transform.position, gameView.creatureViews[1].transform.position);
                    }
                    break;
                case 6:
                    Core.UI.tutorial.SetHandActive(false);
                    Core.UI.tutorial.SetCreatureActive(false);

                    tutorialState++;
                    break;
                case 7:
                    spawnBubble();
                    tutorialState++;
                    break;
                case 300:
                    spawnBubble();
                    spawnBubble();
                    tutorialState++;
                    break;
                case 600:
                    spawnBubble();
                    tutorialState++;
                    break;
                case 900:
                    spawnBubble();
                    spawnBubble();
                    tutorialState++;
                    break;
                case 1300:
                    spawnBubble();
                    tutorialState++;
                    break;
                case 1600:
                    spawnBubble();
                    tutorialState = 0;
                    float timeVipIn = 5;
                    Core.WaitBefore(timeVipIn, () => {
                        Core.UI.vip.Show();
                        Core.UI.game.enableVipIfNeeded();

                    });
                    break;
                default:
                    tutorialState++;
                    break;
            }
            // From step 8 on, timed bubbles also spawn alongside the scripted drops.
            if (tutorialState > 7) {
                updateBubbles();
            }
        }
        void updateMagnet() {
            if (!isMagnetActive) {
                return;
            }
            if (!isMagnetPurchased) {
                return;
            }
            // The timer only resets when a merge succeeds, so once the period has elapsed the
            // magnet retries every frame until some pair merges.
            timeFromLastMagnet += Time.deltaTime;
            if (timeFromLastMagnet >= magnetPeriod) {
                if (magnetAction()) {
                    timeFromLastMagnet = 0;
                }
            }
        }

        /// <summary>
        /// Scans each pair i &lt; j for equal creature ids and stops at the first tryMerge that
        /// succeeds; with no match it returns false.
        /// </summary>
        bool magnetAction() {

            for (int i = 0; i < gameView.creatureViews.Count; i++) {
                for (int j = i + 1; j < gameView.creatureViews.Count; j++) {
                    if (gameView.creatureViews[i].creatureController.creatureId == gameView.creatureViews[j].creatureController.creatureId) {
                        if (gameView.creatureViews[i].tryMerge(gameView.creatureViews[j]))
                            return true;
                    }
                }
            }
            return false;
        }

        void updateBubbles() {

            // A stored time in the future, for example after the clock moved back, is reset to
            // now.
            if (timeFromLastBubbleSpawn < 0) {
                timeOfLastBubbleSpawn = DateTime.Now.Ticks;
            }
            // Worked case: with a 5 s period and 12 s elapsed, this gives 2 bubbles; each spawn
            // stamps the time as now, so the leftover 2 s is dropped. A full field breaks out
            // without stamping, so the elapsed time keeps growing.
            var bubblesCanSpawn = Mathf.FloorToInt(timeFromLastBubbleSpawn / bubbleSpawnPeriod);
            for (int i = 0; i < bubblesCanSpawn; i++) {
                if (!spawnBubble())
                    break;
                timeOfLastBubbleSpawn = DateTime.Now.Ticks;
            }

        }
        /// <summary>
        /// The slot is reserved before the view is created; a failure leaves both untouched.
        /// </summary>
        bool spawnBubble() {
            if (gameController.epochsList[0].SpawnBubble()) {
                gameView.SpawnBubble();
                updateTimers();
                return true;
            } else
                return false;
        }
        void updateTimers() {
            var bubbleTimeUpgradeData = Core.GameData.Upgrades.UpgradeByType(UpgradeType.BubbleTime);
            var bubbleTimeUpgradeProgress = Core.Player.PlanetsSave.GetUpgradeProgress(UpgradeType.BubbleTime);
            bubbleSpawnPeriod = bubbleTimeUpgradeData.TotalValue(bubbleTimeUpgradeProgress.upgradeIndex);

            // The bubble booster halves the period, for example from 10 s to 5 s.
            if (Core.Boosters.IsBubbleActive)
                bubbleSpawnPeriod = bubbleSpawnPeriod / 2;

            magnetUpgradeData = Core.GameData.Upgrades.UpgradeByType(UpgradeType.Magnet);
            var magnetUpgradeIndex = Core.Player.PlanetsSave.GetUpgradeProgress(UpgradeType.Magnet).upgradeIndex;
            // The magnet counts as bought from upgrade index 1 upward, and its period comes from
            // that same index.
            isMagnetPurchased = magnetUpgradeIndex > 0;
            magnetPeriod = magnetUpgradeData.TotalValue(magnetUpgradeIndex);
        }

        void updateGame() {
            timeFromLastUpdate += Time.deltaTime;
            if (timeFromLastUpdate >= UPDATE_PERIOD) {
                gameController.Step(1);
                // Subtracting instead of resetting keeps the fractional remainder. Only one step
                // is paid per frame, so a 3 s frame pays one second now and catches up over the
                // following frames.
                timeFromLastUpdate -= UPDATE_PERIOD;
            }
        }

        /// <summary>
        /// With orthographicSize 5 the height is 10, so y falls between -2.5 and about 3.08. Points
        /// below the centre get x within ±W/2.5, and points above it get the narrower band of
        /// ±W/4.75.
        /// </summary>
        public static Vector3 GetRandomPointInCameraView() {
            var worldScreenHeight = Camera.main.orthographicSize * 2;
            var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
            float x = 0;
            float y = UnityEngine.Random.Range(-worldScreenHeight / 4, worldScreenHeight / 3.25f);

            if (y < 0)
                x = UnityEngine.Random.Range(-worldScreenWidth / 2.5f, worldScreenWidth / 2.5f);
            else
                x = UnityEngine.Random.Range(-worldScreenWidth / 4.75f, worldScreenWidth / 4.75f);

            return new Vector3(x, y, 0);
        }
        public static bool IsInCameraView(Vector3 point) {
            var worldScreenHeight = Camera.main.orthographicSize * 2;
            var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

            // The box is not centred: x runs from -W/2.5 to W/3, and with a height of 10, y runs
            // from about -2.86 to 3.33.
            Vector2 x = new Vector2(-worldScreenWidth / 2.5f, worldScreenWidth / 3.0f);
            Vector2 y = new Vector2(-worldScreenHeight / 3.50f, worldScreenHeight / 3.0f);

            return point.x >= x.x && point.x <= x.y && point.y >= y.x && point.y <= y.y;
        }

    }
}
