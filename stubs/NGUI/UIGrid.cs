// Stand-in for NGUI: UIGrid, the fixed-cell layout. See README.md.
using UnityEngine;

/// <summary>
/// Lays its active children out in cells, left to right from its origin, starting a new row
/// downwards after maxPerLine cells (0: one row).
/// </summary>
public class UIGrid : UIWidgetContainer
{
    public float cellWidth = 200f;

    public float cellHeight = 200f;

    public int maxPerLine;

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            int x = maxPerLine > 0 ? i % maxPerLine : i, y = maxPerLine > 0 ? i / maxPerLine : 0;
            child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, child.localPosition.z);
            i++;
        }
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv != null)
        {
            sv.UpdateScrollbars(true);
        }
    }

    private void Start()
    {
        Reposition();
    }
}
