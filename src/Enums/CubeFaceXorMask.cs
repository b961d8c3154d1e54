/*
 * Each value is 0xFF with one face bit cleared; for example, Front 0xFE is 0xFF ^ 1.
 */
namespace Planet.Enums {
    public enum CubeFaceXorMask {
        Front = 0xfe,
        Back = 0xfd,
        Right = 0xfb,
        Left = 0xf7,
        Top = 0xef,
        Bottom = 0xdf,
    }
}
