using System.Threading;

/// <summary>
/// An axis-aligned box for collisions. Moves are clipped against other boxes one axis at a time
/// with the Calculate*Offset methods.
/// </summary>
public class AABB
{
    public float MinX;
    public float MinY;
    public float MinZ;
    public float MaxX;
    public float MaxY;
    public float MaxZ;

    private AABB(float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
    {
        SetBounds(minX, minY, minZ, maxX, maxY, maxZ);
    }

    public UnityEngine.Vector3 Center
    {
        get { return new UnityEngine.Vector3((MinX + MaxX) * 0.5f, (MinY + MaxY) * 0.5f, (MinZ + MaxZ) * 0.5f); }
    }

    public static AABB NewBoundingBox(float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
    {
        return new AABB(minX, minY, minZ, maxX, maxY, maxZ);
    }

    public AABB SetBounds(float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
    {
        MinX = minX;
        MinY = minY;
        MinZ = minZ;
        MaxX = maxX;
        MaxY = maxY;
        MaxZ = maxZ;
        return this;
    }

    public AABB SetBounds(AABB other)
    {
        return SetBounds(other.MinX, other.MinY, other.MinZ, other.MaxX, other.MaxY, other.MaxZ);
    }

    public AABB Copy()
    {
        return NewBoundingBox(MinX, MinY, MinZ, MaxX, MaxY, MaxZ);
    }

    /// <summary>
    /// A new box moved by (x, y, z).
    /// </summary>
    public AABB GetOffsetBoundingBox(float x, float y, float z)
    {
        return Copy().Offset(x, y, z);
    }

    /// <summary>
    /// A new box stretched along the move (x, y, z): the space the box sweeps.
    /// </summary>
    public AABB AddCoord(float x, float y, float z)
    {
        var box = Copy();
        if (x < 0f) box.MinX += x; else box.MaxX += x;
        if (y < 0f) box.MinY += y; else box.MaxY += y;
        if (z < 0f) box.MinZ += z; else box.MaxZ += z;
        return box;
    }

    /// <summary>
    /// Moves this box by (x, y, z).
    /// </summary>
    public AABB Offset(float x, float y, float z)
    {
        return SetBounds(MinX + x, MinY + y, MinZ + z, MaxX + x, MaxY + y, MaxZ + z);
    }

    /// <summary>
    /// How far other may move by dx along X before it touches this box: dx itself unless the
    /// boxes overlap in Y and Z and this box lies in the way.
    /// </summary>
    public float CalculateXOffset(AABB other, float dx)
    {
        if (other.MaxY <= MinY || other.MinY >= MaxY || other.MaxZ <= MinZ || other.MinZ >= MaxZ)
        {
            return dx;
        }
        return Clip(dx, other.MinX, other.MaxX, MinX, MaxX);
    }

    public float CalculateYOffset(AABB other, float dy)
    {
        if (other.MaxX <= MinX || other.MinX >= MaxX || other.MaxZ <= MinZ || other.MinZ >= MaxZ)
        {
            return dy;
        }
        return Clip(dy, other.MinY, other.MaxY, MinY, MaxY);
    }

    public float CalculateZOffset(AABB other, float dz)
    {
        if (other.MaxX <= MinX || other.MinX >= MaxX || other.MaxY <= MinY || other.MinY >= MaxY)
        {
            return dz;
        }
        return Clip(dz, other.MinZ, other.MaxZ, MinZ, MaxZ);
    }

    /// <summary>
    /// True when the boxes overlap by more than a touching face.
    /// </summary>
    public bool IntersectWith(AABB other)
    {
        return other.MaxX > MinX && other.MinX < MaxX && other.MaxY > MinY && other.MinY < MaxY &&
               other.MaxZ > MinZ && other.MinZ < MaxZ;
    }

    private static float Clip(float delta, float otherMin, float otherMax, float min, float max)
    {
        if (delta > 0f && otherMax <= min && min - otherMax < delta)
        {
            return min - otherMax;
        }
        if (delta < 0f && otherMin >= max && max - otherMin > delta)
        {
            return max - otherMin;
        }
        return delta;
    }

    /// <summary>
    /// Short-lived boxes (a block's collision box for one move) taken round-robin from a fixed
    /// ring, so collision tests allocate nothing. A box stays valid until Size later requests.
    /// </summary>
    public static class AABBPool
    {
        private const int Size = 1024;
        private static readonly AABB[] _boxes = new AABB[Size];
        private static int _next = -1;

        public static AABB GetAABB(float minX, float minY, float minZ, float maxX, float maxY, float maxZ)
        {
            var i = (Interlocked.Increment(ref _next) & int.MaxValue) % Size;
            var box = _boxes[i];
            if (box == null)
            {
                return _boxes[i] = NewBoundingBox(minX, minY, minZ, maxX, maxY, maxZ);
            }
            return box.SetBounds(minX, minY, minZ, maxX, maxY, maxZ);
        }
    }
}
