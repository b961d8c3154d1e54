/*
 * Face numbers 0 to 5 match the CubeFaceMask bits; for example, 1 << (int)Top is 16.
 */
namespace Planet.Enums {
    public enum CubeFace {
        Front,
        Back,
        Right,
        Left,
        Top,
        Bottom,
    }
}
