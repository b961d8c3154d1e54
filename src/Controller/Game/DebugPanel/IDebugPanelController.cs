namespace Planet.Controller.Game.DebugPanel
{
    /// <summary>
    /// The debug-build panel with the frame rate and task queue counts.
    /// </summary>
    public interface IDebugPanelController : IBaseViewController
    {
    }
}
