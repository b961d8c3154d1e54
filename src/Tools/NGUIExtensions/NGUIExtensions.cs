/*
 * Extension helpers for NGUI that read and write a widget's four anchors as a group, turn widget
 * size into screen pixels and screen-space rects, resize box colliders and halt scroll momentum.
 * Most anchor setters end in the array overload SetUnifiedAnchor(widget, target, absolute), which
 * assigns targets and offsets and then calls ResetAndUpdateAnchors, so relative factors have to be
 * written before it runs. Conversions between NGUI units and screen pixels use
 * Tools.NGUIScreenRatio: GetVector2Scale divides by it and ToNGUIDimensions multiplies by it.
 */
using UnityEngine;

namespace Planet.Tools.NGUIExtensions
{
    public static class NGUIExtensions
    {
        #region Public Methods

        /// <summary>
        /// Preset relative factors in left, right, bottom, top order for the SetUnifiedAnchor
        /// overloads. In NGUI, 0 ties a side to the target's left or bottom edge and 1 ties it to
        /// the right or top edge, so LeftRightBottomTop stretches the widget over the whole target.
        /// </summary>
        public static class UnifiedAnchorRelative
        {
            #region Static Fields

            public static readonly int[] BottomLeft = new[] { 0, 0, 0, 0 };

            public static readonly int[] BottomRight = new[] { 1, 1, 0, 0 };

            public static readonly int[] TopLeft = new[] { 0, 0, 1, 1 };

            public static readonly int[] TopRight = new[] { 1, 1, 1, 1 };

            public static readonly int[] LeftRightTop = new[] { 0, 1, 1, 1 };

            public static readonly int[] LeftRightBottomTop = new[] { 0, 1, 0, 1 };

            /// <summary>
            /// This preset alone is a float array, so it fits the float overload directly; the int
            /// presets go through the overload that widens them.
            /// </summary>
            public static readonly float[] LeftRightBottom = new[] { 0f, 1f, 0f, 0f };

            #endregion
        }

        public static AnchorAbsolute GetAnchorsAbsolute(this UIRect rect)
        {
            return new AnchorAbsolute(rect);
        }

        /// <summary>
        /// The position is the widget's transform position projected by its anchor camera; the size
        /// is used exactly as passed, with no unit conversion.
        /// </summary>
        public static Rect GetRect(this UIWidget widget, Vector2 widgetSize)
        {
            var widgetScreenPosition = widget.anchorCamera.WorldToScreenPoint(widget.transform.position);
            return new Rect(widgetScreenPosition.x, widgetScreenPosition.y, widgetSize.x, widgetSize.y);
        }

        public static Rect GetRect(this UIWidget widget)
        {
            // Scaled width and height divided by the screen ratio, so the rect's size is in screen
            // pixels, matching the projected position.
            var widgetSize = GetVector2Scale(widget, true);
            var widgetScreenPosition = widget.anchorCamera.WorldToScreenPoint(widget.transform.position);
            return new Rect(widgetScreenPosition.x, widgetScreenPosition.y, widgetSize.x, widgetSize.y);
        }

        /// <summary>
        /// Uses only the widget's own local scale and ignores parent scales. For example, width 200
        /// with localScale.x 0.5 gives 100, which is then divided by the screen ratio when
        /// inScreenPixels is true.
        /// </summary>
        public static Vector2 GetVector2Scale(this UIWidget widget, bool inScreenPixels = false)
        {
            var worldWidgetSize = new Vector2(
                widget.width * widget.transform.localScale.x,
                widget.height * widget.transform.localScale.y
                );
            return inScreenPixels ? worldWidgetSize / Tools.NGUIScreenRatio : worldWidgetSize;
        }

        /// <summary>
        /// True as soon as any single side has a target.
        /// </summary>
        public static bool HasAnchors(this UIWidget widget)
        {
            return widget.leftAnchor.target != null ||
                   widget.rightAnchor.target != null ||
                   widget.bottomAnchor.target != null ||
                   widget.topAnchor.target != null;
        }

        /// <summary>
        /// height is an int here, so a fractional height cannot pass through this overload.
        /// </summary>
        public static void SetSize(this BoxCollider boxCollider, float width, int height)
        {
            SetSize(boxCollider, new Vector2(width, height));
        }

        public static void SetSize(this BoxCollider boxCollider, Vector2 size)
        {
            boxCollider.size = size;
            // Shifts the center right and down by half the size, so the transform's origin becomes
            // the box's top-left corner. Size 100x40 gives center (50,-20). The Vector2 converts
            // to a Vector3 with z set to 0.
            boxCollider.center = new Vector2(size.x * 0.5f, size.y * -0.5f);
        }

        /// <summary>
        /// Only the targets change. Offsets and relative factors keep their current values, and the
        /// anchors are not refreshed.
        /// </summary>
        public static void SetUnifiedAnchor(this UIWidget widget, Transform target)
        {
            widget.leftAnchor.target = widget.rightAnchor.target = widget.bottomAnchor.target = widget.topAnchor.target =
                                                                       target;
        }

        /// <summary>
        /// Applies the same offset to all four sides; like the target-only overload, it triggers no
        /// anchor refresh.
        /// </summary>
        public static void SetUnifiedAnchor(this UIWidget widget, Transform target, int value)
        {
            widget.SetUnifiedAnchor(target);
            widget.leftAnchor.absolute = widget.rightAnchor.absolute = widget.bottomAnchor.absolute =
                                                                           widget.topAnchor.absolute = value;
        }

        /// <summary>
        /// Relative factors are written first because the absolute overload ends with
        /// ResetAndUpdateAnchors. Both arrays need four entries in left, right, bottom, top order.
        /// </summary>
        public static void SetUnifiedAnchor(this UIWidget widget, Transform target, int[] absolute, float[] relative)
        {
            widget.leftAnchor.relative = relative[0];
            widget.rightAnchor.relative = relative[1];
            widget.bottomAnchor.relative = relative[2];
            widget.topAnchor.relative = relative[3];
            SetUnifiedAnchor(widget, target, absolute);
        }

        /// <summary>
        /// Widens the int presets from UnifiedAnchorRelative to floats.
        /// </summary>
        public static void SetUnifiedAnchor(this UIWidget widget, Transform target, int[] absolute, int[] relative)
        {
            SetUnifiedAnchor(widget, target, absolute, new float[] { relative[0], relative[1], relative[2], relative[3] });
        }

        public static void SetUnifiedAnchor(this UIWidget widget, Transform target, int[] absolute)
        {
            widget.leftAnchor.target = target;
            widget.rightAnchor.target = target;
            widget.topAnchor.target = target;
            widget.bottomAnchor.target = target;
            widget.leftAnchor.absolute = absolute[0];
            widget.rightAnchor.absolute = absolute[1];
            widget.bottomAnchor.absolute = absolute[2];
            widget.topAnchor.absolute = absolute[3];
            // Makes NGUI recompute the widget's rect from the new anchor settings.
            widget.ResetAndUpdateAnchors();
        }

        public static void SetUnifiedAnchor(this UIWidget widget, Transform target, int left, int right, int bottom, int top)
        {
            SetUnifiedAnchor(widget, target, new[] { left, right, bottom, top });
        }

        /// <summary>
        /// Reapplies a snapshot taken with GetAnchorsAbsolute and puts its single target on all
        /// four sides.
        /// </summary>
        public static void SetUnifiedAnchor(this UIWidget widget, AnchorAbsolute anchor)
        {
            widget.SetUnifiedAnchor(anchor.Target, anchor.Absolute, anchor.Relative);
        }

        public static void SetVector2Scale(this UIWidget widget, Vector2 scale)
        {
            // The cast truncates toward zero, so 99.9 becomes 99.
            widget.width = (int)scale.x;
            widget.height = (int)scale.y;
        }

        public static void SetVector2Scale(this UIWidget widget, float x, float y)
        {
            widget.width = (int)x;
            widget.height = (int)y;
        }

        public static void SetVector2Scale(this UIWidget widget, float multiplier)
        {
            // Width 101 times 0.5 gives 50.5, which truncates to 50.
            widget.width = (int)(widget.width * multiplier);
            widget.height = (int)(widget.height * multiplier);
        }

        public static void StopScroll(this UIScrollView uiScrollView)
        {
            // Clears momentum and turns off the spring, so the content stays where it is this
            // frame.
            uiScrollView.currentMomentum = Vector3.zero;
            uiScrollView.DisableSpring();
        }

        public static Vector2 ToNGUIDimensions(this Vector2 value)
        {
            value *= Tools.NGUIScreenRatio;
            // Rounds to the nearest whole value by adding 0.5 and flooring: 12.5 becomes 13 and
            // -12.5 becomes -12.
            value = new Vector2(Mathf.FloorToInt(value.x + 0.5f), Mathf.FloorToInt(value.y + 0.5f));
            return value;
        }

        #endregion
    }
}
