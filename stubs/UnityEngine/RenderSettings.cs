// Stand-in for the Unity engine (UnityEngine): RenderSettings (fog). See README.md.
namespace UnityEngine
{
    /// <summary>The scene's fog settings; nothing is drawn, the values are kept for a run to read.</summary>
    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
    }
}
