using UnityEngine;

namespace Planet
{
    /// <summary>
    /// Lives across scene loads (ApplicationInjector keeps its object) and starts a new level
    /// scope on each load, so objects scoped to the old level are not handed out again.
    /// </summary>
    public class LevelLoadListener : MonoBehaviour
    {
        private void OnLevelWasLoaded(int level)
        {
            ApplicationInjector.levelScope = new object();
        }
    }
}
