namespace Planet.Tools
{
    using UnityEngine;

    /// <summary>
    /// Texture rect helpers for picking part of an atlas tile.
    /// </summary>
    public static class RectExtensions
    {
        /// <summary>
        /// Scales the size from the rect's origin corner. A negative factor mirrors the rect over
        /// the same area: Scale(-1, 1) starts at the right edge with a negative width.
        /// </summary>
        public static Rect Scale(this Rect rect, float sx, float sy)
        {
            var x = sx < 0f ? rect.x + rect.width : rect.x;
            var y = sy < 0f ? rect.y + rect.height : rect.y;
            return new Rect(x, y, rect.width * sx, rect.height * sy);
        }

        /// <summary>
        /// Moves the rect by multiples of its own size: Translate(1, 1) gives the next tile up
        /// and to the right.
        /// </summary>
        public static Rect Translate(this Rect rect, float dx, float dy)
        {
            return new Rect(rect.x + dx * rect.width, rect.y + dy * rect.height, rect.width, rect.height);
        }
    }
}
