// Stand-in for NGUI's layout parts: root, panel, scroll view, grid, table and wrap content. They
// place their children in local coordinates (pixels), as NGUI does, without drawing anything.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualWidth = 1920;
    public int manualHeight = 1080;

    // The height the interface is laid out for.
    public int activeHeight => manualHeight;
}

public class UIPanel : UIRect
{
    // The clipped area: center x, y and size w, h, in the panel's local pixels; the host sets it.
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 1920f, 1080f);

    public Vector2 clipOffset { get; set; }

    // The clipped area's corners in world space: bottom-left, top-left, top-right, bottom-right.
    public Vector3[] worldCorners
    {
        get
        {
            float cx = baseClipRegion.x + clipOffset.x;
            float cy = baseClipRegion.y + clipOffset.y;
            float hw = baseClipRegion.z * 0.5f;
            float hh = baseClipRegion.w * 0.5f;
            return new[]
            {
                transform.TransformPoint(cx - hw, cy - hh, 0f),
                transform.TransformPoint(cx - hw, cy + hh, 0f),
                transform.TransformPoint(cx + hw, cy + hh, 0f),
                transform.TransformPoint(cx + hw, cy - hh, 0f),
            };
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    private bool started;
    private Vector3 startPosition;
    private Vector2 startClip;

    public Movement movement = Movement.Horizontal;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public Vector3 currentMomentum = Vector3.zero;

    // Pixels that one unit of Scroll moves the content; the host may change it.
    public float scrollAmount = 100f;

    public UIPanel panel => GetComponent<UIPanel>();

    private void Awake() { Remember(); }

    private void Remember()
    {
        if (!started)
        {
            started = true;
            startPosition = transform.localPosition;
            startClip = panel != null ? panel.clipOffset : Vector2.zero;
        }
    }

    // The content moves along the scroll direction; the panel's clip moves back so that the
    // visible area stays where it is.
    public void Scroll(float delta)
    {
        Remember();
        Vector2 dir = movement == Movement.Horizontal ? new Vector2(1f, 0f)
            : movement == Movement.Vertical ? new Vector2(0f, 1f)
            : movement == Movement.Custom ? customMovement : new Vector2(1f, 1f);
        Vector3 move = new Vector3(dir.x, dir.y, 0f) * (delta * scrollAmount);
        transform.localPosition += move;
        if (panel != null)
        {
            panel.clipOffset -= new Vector2(move.x, move.y);
        }
    }

    // Back to the start of the list.
    public void ResetPosition()
    {
        Remember();
        currentMomentum = Vector3.zero;
        transform.localPosition = startPosition;
        if (panel != null)
        {
            panel.clipOffset = startClip;
        }
    }
}

internal static class LayoutChildren
{
    // The children that take part in a layout, in sibling order.
    internal static List<Transform> Of(Transform parent, bool hideInactive)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }
        return list;
    }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 100f;
    public float cellHeight = 100f;
    public bool hideInactive = true;

    // Children in cells, left to right and top to bottom; maxPerLine 0 keeps them on one line.
    public void Reposition()
    {
        List<Transform> children = LayoutChildren.Of(transform, hideInactive);
        for (int i = 0; i < children.Count; i++)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int across = maxPerLine > 0 ? i / maxPerLine : 0;
            int x = arrangement == Arrangement.Horizontal ? along : across;
            int y = arrangement == Arrangement.Horizontal ? across : along;
            float z = children[i].localPosition.z;
            children[i].localPosition = new Vector3(x * cellWidth, -y * cellHeight, z);
        }
    }
}

public class UITable : MonoBehaviour
{
    public int columns;
    public Vector2 padding = Vector2.zero;
    public bool hideInactive = true;

    // Children in rows of `columns` (0: one column), each cell as big as its widget.
    public void Reposition()
    {
        List<Transform> children = LayoutChildren.Of(transform, hideInactive);
        float y = 0f;
        float x = 0f;
        float rowHeight = 0f;
        for (int i = 0; i < children.Count; i++)
        {
            UIWidget widget = children[i].GetComponent<UIWidget>();
            float w = widget != null ? widget.width : 0f;
            float h = widget != null ? widget.height : 0f;
            children[i].localPosition = new Vector3(x + padding.x, y - padding.y, children[i].localPosition.z);
            rowHeight = Mathf.Max(rowHeight, h + 2f * padding.y);
            x += w + 2f * padding.x;
            if (columns <= 1 || (i + 1) % columns == 0)
            {
                y -= rowHeight;
                x = 0f;
                rowHeight = 0f;
            }
        }
    }
}

// A pool of items in a scroll view that moves items leaving one end to the other end and asks for
// their content anew (vertical lists: item i of the pool starts at y = -i * itemSize).
public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public int itemSize = 100;
    public int minIndex;
    public int maxIndex;
    public OnInitializeItem onInitializeItem;

    private readonly List<Transform> items = new List<Transform>();

    // The items sorted by name and laid out from the top, each initialized.
    public void SortAlphabetically()
    {
        items.Clear();
        items.AddRange(LayoutChildren.Of(transform, false).OrderBy(t => t.name, System.StringComparer.Ordinal));
        for (int i = 0; i < items.Count; i++)
        {
            Transform t = items[i];
            t.localPosition = new Vector3(t.localPosition.x, -i * itemSize, t.localPosition.z);
            Initialize(t, i);
        }
    }

    // Items farther than half the pool from the panel's center go to the other end, within
    // minIndex..maxIndex (equal bounds: no limit).
    public void WrapContent()
    {
        if (items.Count == 0 || items.Any(t => t == null))
        {
            items.Clear();
            items.AddRange(LayoutChildren.Of(transform, false));
        }
        UIPanel panel = GetComponentInParent<UIPanel>();
        Vector3 center = Vector3.zero;
        if (panel != null)
        {
            Vector3[] corners = panel.worldCorners;
            center = transform.InverseTransformPoint(Vector3.Lerp(corners[0], corners[2], 0.5f));
        }
        float extent = itemSize * items.Count * 0.5f;
        for (int i = 0; i < items.Count; i++)
        {
            Transform t = items[i];
            float distance = t.localPosition.y - center.y;
            if (Mathf.Abs(distance) <= extent)
            {
                continue;
            }
            float y = t.localPosition.y + (distance < 0f ? 2f : -2f) * extent;
            int realIndex = Mathf.RoundToInt(y / itemSize);
            if (minIndex == maxIndex || (realIndex >= minIndex && realIndex <= maxIndex))
            {
                t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z);
                Initialize(t, i);
            }
        }
    }

    // While enabled, items wrap as the scroll view moves.
    private void LateUpdate()
    {
        if (items.Count > 0)
        {
            WrapContent();
        }
    }

    private void Initialize(Transform t, int wrapIndex)
    {
        onInitializeItem?.Invoke(t.gameObject, wrapIndex, Mathf.RoundToInt(t.localPosition.y / itemSize));
    }
}
