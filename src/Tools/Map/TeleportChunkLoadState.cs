namespace Planet.Tools.Map
{
    /// <summary>
    /// How far the chunks around a teleport target have loaded.
    /// </summary>
    public enum TeleportChunkLoadState
    {
        FirstChunkLoaded,
        AllChunkLoaded,
        NotAllChunksLoaded
    }
}
