namespace Planet.View
{
    /// <summary>
    /// The stack of modal windows, kept apart from the screen stack so a modal can cover any
    /// screen and be closed back to it.
    /// </summary>
    public interface IModalViewStack : IViewStack
    {
    }
}
