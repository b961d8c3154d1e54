using Planet.Model.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace protocol
{
    // The game's own conversions of the protocol positions; the schema files beside this one
    // compile without them.

    public partial class pChunkPosition
    {
        public static explicit operator Vector2i(pChunkPosition position)
        {
            return new Vector2i(position.x, position.z);
        }
    }

    public partial class pMapPosition
    {
        /// <summary>
        /// The world position: the chunk's corner plus the position inside it.
        /// </summary>
        public Vector3 ToWorldPosition()
        {
            return Chunk.ToWorldPosition(this);
        }
    }
}
