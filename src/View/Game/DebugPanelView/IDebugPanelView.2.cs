using Uniject;

namespace Planet.View.Game.DebugPanelView
{
    /// <summary>
    /// Shows counts of scheduled tasks grouped by priority.
    /// </summary>
    public interface IDebugPanelView : ITestableComponent, IView
    {
        void Update(int tasksCount, int runAlways, int high, int normal, int belowNormal);
    }
}
