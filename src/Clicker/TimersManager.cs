/*
 * Advances the player's timers about once per second. While server time is known, each unfinished
 * timer is stepped to the current server ticks; otherwise each is stepped by one second of local
 * frame time. It also stamps lastActionTime from server time each second. Its onTimeLoaded
 * subscription forces an immediate server step whenever a new server time arrives.
 */
using UnityEngine;

namespace Clicker
{
    public class TimersManager : MonoBehaviour
    {
        private float timeFromLastUpdate = 0f;
        private float timeFromLastActionUpdate = 0f;

        public void Init()
        {
            Core.Time.onTimeLoaded += onTimeUpgraded;
            serverTimeUpdate(true);
        }

        private void onTimeUpgraded()
        {
            serverTimeUpdate(true);
        }

        private void serverTimeUpdate(bool force = false)
        {
            if (!Core.Time.Initialized) { return; }
            if (!Core.Player.Initialized) { return; }
            // Only one of the two update paths advances timeFromLastUpdate in a frame, since each
            // returns early on the other's Time.Initialized state.
            timeFromLastUpdate += Time.deltaTime;
            if (force || timeFromLastUpdate > 1.0f)
            {
                long now = Core.Time.serverTime.Ticks;
                foreach (var t in Core.Player.Timers.timers)
                {
                    // Timers with tStart 0 have not started; they receive the current server ticks
                    // as their start instead of a step.
                    if (t.tStart == 0)
                    {
                        t.InitializeStartTime(now);
                    }
                    else
                    {
                        if (!t.IsFinished) { t.StepServerTime(now); }
                    }
                }
                timeFromLastUpdate = 0;
            }
        }

        private void localTimeUpdate()
        {
            if (Core.Time.Initialized) { return; }
            timeFromLastUpdate += Time.deltaTime;
            if (timeFromLastUpdate > 1.0f)
            {
                foreach (var t in Core.Player.Timers.timers)
                {
                    if (!t.IsFinished) { t.Step(1); }
                }
                // Subtracting rather than zeroing keeps the fraction, so 1.3 s carries 0.3 s into
                // the next second.
                timeFromLastUpdate -= 1.0f;
            }
        }

        private void Update()
        {
            if (!Core.Initialized)
            {
                return;
            }
            serverTimeUpdate();
            localTimeUpdate();

            updateMoneyBox();
        }

        private void updateMoneyBox()
        {
            if (!Core.Time.Initialized)
            {
                return;
            }
            timeFromLastActionUpdate += Time.deltaTime;
            if (timeFromLastActionUpdate > 1.0f)
            {
                Core.Player.Timers.lastActionTime = Core.Time.serverTime.Ticks;
                timeFromLastActionUpdate = 0;
            }
        }
    }
}
