/*
 * Face bit flags from 1 to 32; all six together make 63.
 */
using System;

namespace Planet.Enums {
    [Flags]
    public enum CubeFaceMask {
        Front = 1,
        Back = 2,
        Right = 4,
        Left = 8,
        Top = 16,
        Bottom = 32,
    }
}
