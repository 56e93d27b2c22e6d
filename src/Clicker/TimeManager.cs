/*
 * Keeps an estimate of server time. Each PlayFab GetTime reply stores the reported time, and
 * Update adds unscaled real seconds to it, so serverTime advances between requests. Requests run
 * on Init, on resume, after each failure, and every 4 seconds until the first success. The first
 * success triggers Core.CheckConnection, and every success notifies onTimeLoaded listeners such as
 * TimersManager.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace Clicker
{
    public class TimeManager : MonoBehaviour
    {
        public bool Initialized;
        public event OnTimeLoaded onTimeLoaded;
        private DateTime serverResponseTime;
        private float secondsFromRequest;
        private float repeatRequestTimer;

        public int DayUniqId
        {
            get
            {
                // Digits are concatenated, not added: year Y, month 3 and day of year 75 give Y
                // followed by 375.
                return int.Parse(Core.Time.serverTime.Year + string.Empty + Core.Time.serverTime.Month + string.Empty + Core.Time.serverTime.DayOfYear);
            }
        }

        public DateTime serverTime
        {
            get
            {
                // For example, a reply stored 90 unscaled seconds ago yields the reported time
                // plus 90 seconds.
                return serverResponseTime.AddSeconds(secondsFromRequest);
            }
        }

        public int TicksToDayId(long ticks)
        {
            DateTime date = new DateTime(ticks, DateTimeKind.Utc);
            return int.Parse(date.Year + string.Empty + date.Month + string.Empty + date.DayOfYear);
        }

        private void Awake()
        {
            Initialized = false;
        }

        public void Init()
        {
            requestTime();
        }

        private void OnApplicationPause(bool pause)
        {
            if (!pause)
            {
                requestTime();
            }
        }

        private void requestTime()
        {
            // Without a PlayFab login the call is skipped; Update keeps retrying while
            // uninitialized.
            if (!PlayFabClientAPI.IsClientLoggedIn()) { return; }
            PlayFabClientAPI.GetTime(new GetTimeRequest(), delegate (GetTimeResult result)
            {
                serverResponseTime = result.Time;
                // Elapsed time restarts from the new reply, so serverTime does not count seconds
                // twice.
                secondsFromRequest = 0;
                bool wasInitialized = Initialized;
                Initialized = true;
                if (!wasInitialized)
                {
                    Core.CheckConnection(true);
                }

                if (Core.Player.Timers.registrationTime == 0)
                {
                    // Stamped from server time only while it is still 0.
                    Core.Player.Timers.registrationTime = Core.Time.serverTime.Ticks;
                }

                if (Core.UI.state != UIState.Loading)
                {
                    Core.UI.moneyBox.Check();
                }

                if(onTimeLoaded != null)
                {
                    onTimeLoaded.Invoke();
                }
                
            }, delegate (PlayFabError error)
            {
                // Each failure schedules another attempt after one second.
                Core.WaitBefore(1, () => {
                    requestTime();
                });
            });
        }

        private void Update()
        {
            secondsFromRequest += Time.unscaledDeltaTime;
            if (Initialized == false && Core.Player.Initialized)
            {
                // Uses scaled deltaTime, so this 4-second retry follows Time.timeScale, unlike
                // secondsFromRequest.
                repeatRequestTimer += Time.deltaTime;
                if (repeatRequestTimer > 4f)
                {
                    requestTime();
                    repeatRequestTimer = 0f;
                }
            }
        }
    }
}
