namespace Survival
{
    /// <summary>
    /// Game clock: day, hour and minute.
    /// </summary>
    [System.Serializable]
    public class WorldTime
    {
        public int day;
        public int hour;
        public int minute;

        /// <summary>
        /// Two digits each, e.g. 8:05 gives "08:05".
        /// </summary>
        public string StringTime()
        {
            return hour.ToString("00") + ":" + minute.ToString("00");
        }

        /// <summary>
        /// Minutes carry into hours and hours past 23 into the next day.
        /// </summary>
        public void ChangeMinute(int m)
        {
            minute += m;
            hour += minute / 60;
            minute %= 60;
            day += hour / 24;
            hour %= 24;
        }
    }
}
