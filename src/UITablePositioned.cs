/*
 * Lays out child transforms in a grid whose cells are sized from each child's widget bounds, then
 * shifts every child for the chosen horizontal and vertical pivot. Reposition clears and rebuilds
 * the cached children list, lays them out when there is at least one, then constrains the table to
 * the scroll view or panel that Start found if keepWithinPanel was set, and finally calls
 * onReposition. Before Start, it only sets repositionNow, which LateUpdate consumes on a later
 * frame; the component also runs in edit mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/TablePositioned")]
[ExecuteInEditMode]
public class UITablePositioned : UIWidgetContainer
{
    public Vector2 padding = Vector2.zero;

    /// <summary>
    /// Zero or less puts every child in one row; otherwise the grid wraps after this many children
    /// per row.
    /// </summary>
    public int columns = 0;

    public Direction direction = Direction.Down;

    public PivotPosition pivotPosition = PivotPosition.Left;

    public VerticalPivotPosition VectivalPivotPosition = VerticalPivotPosition.Top;

    public bool sorted = false;

    public bool keepWithinPanel = false;

    public bool repositionNow = false;

    public OnReposition onReposition;

    public bool hideInactive = true;

    private UIPanel mPanel;

    private UIScrollView mDrag;

    private bool mStarted = false;

    /// <summary>
    /// Cache filled by the children getter; Reposition clears it first, so each layout sees the
    /// current hierarchy.
    /// </summary>
    private List<Transform> mChildren = new List<Transform>();

    public enum Direction
    {
        Down,
        Up,
    }

    public enum PivotPosition
    {
        Left,
        Center,
        Right,
    }

    public enum VerticalPivotPosition
    {
        Top,
        Center,
        Bottom
    }

    public static int SortByName(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); }

    /// <summary>
    /// Returns the list of children, sorted if necessary.
    /// </summary>
    public List<Transform> children
    {
        get
        {
            // The list is rebuilt only when it is empty, so an empty table rescans its children on
            // every access.
            if (mChildren.Count == 0)
            {
                Transform myTrans = transform;
                mChildren.Clear();

                for (int i = 0; i < myTrans.childCount; ++i)
                {
                    var childTransform = myTrans.GetChild(i);
                    if (childTransform && childTransform.gameObject)
                    {
                        // With hideInactive set, inactive children are left out and are not moved.
                        if (!hideInactive || NGUITools.GetActive(childTransform.gameObject))
                        {
                            mChildren.Add(childTransform);
                        }
                    }
                }

                if (sorted)
                    mChildren.Sort(SortByName);
            }
            return mChildren;
        }
    }

    private void RepositionVariableSize(List<Transform> children)
    {
        float x = 0f;
        float y = 0f;

        // Rows are Count/columns + 1, so 6 children in 3 columns give 3 rows, and the last row is
        // never read.
        var rows = columns > 0 ? children.Count / columns + 1 : 1;
        var cols = columns > 0 ? columns : children.Count;
        var bounds = new Bounds[rows, cols];
        var boundsPerColumn = new Bounds[cols];
        var boundsPerRow = new Bounds[rows];

        int row = 0, col = 0;
        for (int i = 0, imax = children.Count; i < imax; ++i)
        {
            Transform t = children[i];
            var b = NGUIMath.CalculateRelativeWidgetBounds(t);
            var s = t.localScale;

            // Bounds are relative to the table and scaled by the child's local scale.
            b.min = Vector3.Scale(b.min, s);
            b.max = Vector3.Scale(b.max, s);

            bounds[row, col] = b;
            // Encapsulating into a default Bounds starts from the origin, so every column and row
            // bound includes (0,0,0).
            boundsPerColumn[col].Encapsulate(b);
            boundsPerRow[row].Encapsulate(b);

            if (++col >= columns && columns > 0)
            {
                col = 0;
                ++row;
            }
        }

        row = 0; col = 0;

        for (int i = 0, imax = children.Count; i < imax; ++i)
        {
            Transform t = children[i];
            var bCell = bounds[row, col];
            var maxMaxColumn = boundsPerColumn[col];
            var maxMaxRow = boundsPerRow[row];

            var localposition = t.localPosition;

            // extents.x minus center.x equals -min.x, so together with the next line this reduces
            // to x - column min.x + padding.x. Every child in a column therefore gets the same x.
            localposition.x = x + (bCell.extents.x - bCell.center.x);
            localposition.x += bCell.min.x - maxMaxColumn.min.x + padding.x;



            if (direction == Direction.Down)
            {
                // extents.y plus center.y equals max.y, so the child's top lands at -y. The next
                // line moves it down by half of (row height - cell height), plus padding. A
                // 60-high cell in a 100-high row ends with its top at -y - 20 - padding.y.
                localposition.y = -y - (bCell.extents.y) - bCell.center.y;
                localposition.y += ((bCell.max.y - bCell.min.y) - (maxMaxRow.max.y - maxMaxRow.min.y))*0.5f - padding.y;
            }
            else
            {
                // Places the child's bottom at y, then raises it by half the height difference,
                // which centres it in the row, and lowers it by padding.y.
                localposition.y = y + (bCell.extents.y) - bCell.center.y;
                localposition.y += ((maxMaxRow.max.y - maxMaxRow.min.y) - (bCell.max.y - bCell.min.y)) * 0.5f - padding.y;
            }

            // Advances by the full column width plus padding on both sides.
            x += (maxMaxColumn.max.x - maxMaxColumn.min.x + padding.x * 2);

            t.localPosition = localposition;

            if (++col >= columns && columns > 0)
            {
                col = 0;
                ++row;
                // y only grows in both branches; the direction's sign is applied where y is used
                // above.
                if (direction == Direction.Down)
                {
                    y += (maxMaxRow.max.y - maxMaxRow.min.y + padding.y * 2);
                }
                else
                {
                    y += (maxMaxRow.max.y - maxMaxRow.min.y + padding.y * 2);
                }
                x = 0;
            }
        }

        RepositionPivot(children);
    }

    public void RepositionPivot(List<Transform> children)
    {
        float x = 0f;
        float y = 0f;
        
        if (pivotPosition != PivotPosition.Left)
        {
            // Width of all the children's bounds as just laid out, relative to the table
            // transform.
            x = NGUIMath.CalculateRelativeWidgetBounds(transform).size.x; 
        }

        if (VectivalPivotPosition != VerticalPivotPosition.Top)
        {
            y = NGUIMath.CalculateRelativeWidgetBounds(transform).size.y;
        }

        for (int i = 0, imax = children.Count; i < imax; ++i)
        {
            Transform t = children[i];
            Vector3 localposition = t.localPosition;

            // Every case removes padding.x once. Center also shifts left by half the width and
            // Right by the full width: with width 300 and padding.x 5, Center moves each child by
            // -155 and Right by -305.
            switch (pivotPosition)
            {
                case PivotPosition.Left:
                    localposition.x -= padding.x;
                    break;
                case PivotPosition.Center:
                    localposition.x -= x / 2 + padding.x;
                    break;
                case PivotPosition.Right:
                    localposition.x -= x + padding.x;
                    break;
            }

            // Top moves children down by padding.y. Center and Bottom move them up by half or all
            // of the height plus padding.y. Any other value throws.
            switch (VectivalPivotPosition)
            {
                case VerticalPivotPosition.Top:
                    localposition.y -= padding.y;
                    break;
                case VerticalPivotPosition.Center:
                    localposition.y += y / 2 +  padding.y;
                    break;
                case VerticalPivotPosition.Bottom:
                    localposition.y += y + padding.y;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            
            t.localPosition = localposition;
        }
    }

    public delegate void OnReposition();

	/// <summary>
	/// Force the grid to perform the reposition.
	/// </summary>

	public void Reposition () { if (mStarted) { Transform myTrans = transform; mChildren.Clear(); var ch = children; if (ch.Count > 0) RepositionVariableSize(ch); if (mDrag != null) { mDrag.UpdateScrollbars(true); mDrag.RestrictWithinBounds(true); } else if (mPanel != null) { mPanel.ConstrainTargetToBounds(myTrans, true); } if (onReposition != null) onReposition(); } else repositionNow = true; }

	/// <summary>
	/// Position the grid's contents when the script starts.
	/// </summary>

	void Start () { mStarted = true; if (keepWithinPanel) { mPanel = NGUITools.FindInParents<UIPanel>(gameObject); mDrag = NGUITools.FindInParents<UIScrollView>(gameObject); } Reposition(); }

	/// <summary>
	/// Reposition the contents when a reposition was requested.
	/// </summary>

	void LateUpdate () { if (repositionNow) { repositionNow = false; Reposition(); } }
}
