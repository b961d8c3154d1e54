/*
 * Four side values: Bottom (0), Top (1), Left (2), Right (3).
 */
namespace Planet.Tools.Extensions
{
    public enum SetAfterDirection
    {
        Bottom,
        Top,
        Left,
        Right
    }
}
