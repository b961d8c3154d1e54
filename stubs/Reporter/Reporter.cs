// Stand-in for the Reporter in-game log viewer asset. See README.md.
using UnityEngine;

/// <summary>The log viewer on the "Prefabs/Reporter" object; ReporterGUI hands it each GUI pass. Headless, it draws nothing and counts the passes.</summary>
public class Reporter : MonoBehaviour
{
    /// <summary>How many GUI passes it was asked to draw.</summary>
    public int Draws { get; private set; }

    public void OnGUIDraw()
    {
        Draws++;
    }
}
