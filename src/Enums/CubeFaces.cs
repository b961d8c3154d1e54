using System;

namespace Planet.Enums {
    /// <summary>
    /// Same bits as CubeFaceMask, on a byte so that a complement fits a byte mask:
    /// (byte)~CubeFaces.Top.
    /// </summary>
    [Flags]
    public enum CubeFaces : byte {
        Front = 1,
        Back = 2,
        Right = 4,
        Left = 8,
        Top = 16,
        Bottom = 32,
    }
}
