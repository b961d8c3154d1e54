using Uniject;

namespace Planet.View.Game.Toolbox
{
    /// <summary>
    /// The HUD toolbox root that holds the hotbar and the inventory button.
    /// </summary>
    public interface IToolboxView : ITestableComponent, IView
    {
    }
}
