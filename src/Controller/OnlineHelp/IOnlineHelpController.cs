namespace Planet.Controller.OnlineHelp
{
    /// <summary>
    /// The help screen reached from the main menu: links out, and the problem report.
    /// </summary>
    public interface IOnlineHelpController : IBaseViewController, IInteractableBaseViewController
    {
    }
}
