// Stand-in for the Unity engine (UnityEngine): KeyCode. See README.md.
namespace UnityEngine
{
    /// <summary>Keyboard keys, with the engine's numbers.</summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }
}
