using System;

namespace Planet.Model.Map.Block
{
    /// <summary>
    /// Bits of the mask that Block.GetVisibleFaces returns: bit i is the face of
    /// Vector3i.Directions[i]. UpdateRequired alone means a neighbour is not loaded yet, so the
    /// block is kept but nothing is drawn.
    /// </summary>
    [Flags]
    public enum VisibleFaceMasks : byte
    {
        Front = 1,
        Back = 2,
        Right = 4,
        Left = 8,
        Top = 16,
        Bottom = 32,
        UpdateRequired = 128
    }
}
