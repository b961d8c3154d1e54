/*
 * Six directions plus None, numbered 0 to 6.
 */
namespace Planet.Enums {
    public enum CardinalDirections {
        North,
        South,
        East,
        West,
        Top,
        Bottom,
        None
    }
}
