namespace Clicker
{
    /// <summary>
    /// A booster is on while the timer that the player's timers name for it runs.
    /// </summary>
    public class BoostersManager
    {
        public bool IsIncomeActive
        {
            get { return isRunning(Core.Player.Timers.incomeBoosterTimerId); }
        }

        public bool IsIncome2Active
        {
            get { return isRunning(Core.Player.Timers.incomeX4BoosterTimerId); }
        }

        public bool IsBubbleActive
        {
            get { return isRunning(Core.Player.Timers.bubbleBoosterTimerId); }
        }

        public bool IsCreaturesDiscountActive
        {
            get { return isRunning(Core.Player.Timers.discountBoosterTimerId); }
        }

        private bool isRunning(int timerId)
        {
            PlayerTimer timer = Core.Player.Timers.GetTimerById(timerId);
            return timer != null && !timer.IsFinished;
        }
    }
}
