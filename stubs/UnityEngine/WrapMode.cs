// Stand-in for the Unity engine (UnityEngine): WrapMode. See README.md.
namespace UnityEngine
{
    /// <summary>What an animation does at its end, with the engine's numbers.</summary>
    public enum WrapMode
    {
        Once = 1,
        Loop = 2
    }
}
