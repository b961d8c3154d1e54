namespace Planet
{
    /// <summary>
    /// Settings that differ between the platforms the game is built for.
    /// </summary>
    public static class PlatformDependentConstants
    {
        /// <summary>
        /// Whether the in-game store is offered; every platform built here sells through the
        /// billing service.
        /// </summary>
        public static readonly bool StoreEnabled = true;
    }
}
