namespace Planet.Tools
{
    /// <summary>
    /// A time of the game day. A day is 24000 ticks, 1000 an hour; tick 0 is 06:00, as the
    /// morning begins.
    /// </summary>
    public struct TimeDate
    {
        public TimeDate(uint dayTicks)
        {
            var minutes = (int)((dayTicks + 6000) % 24000 * 60 / 1000);
            Hours = minutes / 60;
            Minutes = minutes % 60;
        }

        public int Hours { get; private set; }

        public int Minutes { get; private set; }

        public override string ToString()
        {
            return string.Format("{0:00}:{1:00}", Hours, Minutes);
        }
    }
}
