/*
 * Highlights a block at a position, optionally showing break progress with a break time defaulting
 * to one, or hides the highlight.
 */
using Planet.Tools.Map;

namespace Planet.View.Game
{
    public interface IBlockInteractionView
    {
        void HighlightBlock(Vector3i position, float breakTime = 1, bool showBreak = false);
        void HideBlockHighlighting();
    }
}
