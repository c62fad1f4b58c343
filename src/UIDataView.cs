/*
 * Recycles pooled cells into a vertical scrolling list. Only a window of cells, keyed by cell
 * index, exists at once, and the rows above and below are filled or returned to the pool as the
 * panel is dragged. The window is the half-open range [range.yMin, range.yMax) of cell indices out
 * of viewCount slots. In forward mode it grows down from slot 0. In reverse mode it is anchored at
 * the last slot and grows upward, and GetDataIndex shifts indices by count minus viewCount.
 * Initialisation waits until the view is started and active and has data. Later changes in data
 * count arrive through ViewChangeLateUpdate and ViewHasChange.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIDataView : UIBaseDataView
{
    public enum Pivot
    {
        Left,       // left
        Center,     // center
        Right       // right
    }        
        
    [SerializeField]
    private Pivot   pivot       = Pivot.Center;

    [SerializeField]
    private int     viewCount;

    [SerializeField]
    private float   padding;

    [SerializeField]
    private bool    reverse;

    /// <summary>
    /// Data count as last seen; compared with DataCollection.count to detect added or removed
    /// items.
    /// </summary>
    private int     dataCount;

    /// <summary>
    /// Only yMin and yMax are read; they bound the cell indices currently in cells.
    /// </summary>
    private Rect    range;

    /// <summary>
    /// Horizontal panel coordinate that each cell's centre, left edge or right edge is aligned to.
    /// </summary>
    private float   anchor;

    override public Transform Selection
    {
        get
        {
            return (selectIndex != -1 && cells.ContainsKey(selectIndex)) ? cells[selectIndex] : null;
        }
    }

    public bool Reverse
    {
        get
        {
            return reverse;
        }
    }

    public int ViewCount
    {
        get
        {
            return viewCount;
        }
    }

    override protected void OnInitView()
    {
        OnInitView(!reverse);
    }

    private void OnInitView(bool forward)
    {
        // Any missing precondition leaves the view uninitialised.
        if (inited || !started || !actived || DataCollection == null)
        {
            return;
        }

        dataCount = DataCollection.count;
        // Capacity sets the number of index slots, and a capacity of zero leaves the view
        // uninitialised.
        viewCount = DataCollection.capacity;

        if (viewCount == 0)
        {
            return;
        }

        // clipRange holds centre x and y, then width and height. For example, centre x 0 and width
        // 400 give a Left anchor of -200 and a Right anchor of 200.
        float half_width = draggablePanel.panel.clipRange.z * 0.5f;

        switch (pivot)
        {
        case Pivot.Center:
            anchor = draggablePanel.panel.clipRange.x;
            break;
        case Pivot.Left:
            anchor = draggablePanel.panel.clipRange.x - half_width;
            break;
        case Pivot.Right:
            anchor = draggablePanel.panel.clipRange.x + half_width;
            break;
        }

        draggablePanel.DisableSpring(false);

        // Forward starts with an empty range at 0 that grows down. Reverse starts with an empty
        // range at viewCount, and AddVertical(false) lowers yMin from there.
        if (forward)
        {
            range = default(Rect);
            range.xMin = 0;
            range.yMin = 0;

            range.xMax = 1;
            range.yMax = 0;
        }
        else
        {
            range = default(Rect);
            range.xMin = 0;
            range.yMin = viewCount;

            range.xMax = 1;
            range.yMax = viewCount;
        }

        ResetPoolPosition();

        float offset = 0.0f;

        // Adds cells until they cover the clip height or every slot is filled. For example, a clip
        // height of 500 with 120-high cells and padding 10 adds four cells, reaching offsets of
        // 130, 260, 390 and 520.
        while (offset < draggablePanel.panel.clipRange.w && cells.Count < viewCount)
        {
            draggablePanel.calculatedBounds = false;

            Bounds b = AddVertical(forward);

            offset += b.size.y + padding;
        }

        // Drops the padding after the last cell, so 520 becomes 510.
        offset = Mathf.Max(0, offset - padding);

        // Aligns the top of the content with the top of the clip. Reverse content taller than the
        // clip is aligned at the bottom instead, so the last rows show.
        if (forward || offset < draggablePanel.panel.clipRange.w)
        {
            Bounds bs = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, cachedTransform, true, false);
            float off = (draggablePanel.panel.clipRange.y + draggablePanel.panel.clipRange.w * 0.5f) - bs.max.y;
            
            draggablePanel.MoveRelative(new Vector3(0.0f, off));
        }
        else
        {
            Bounds bs = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, cachedTransform, true, false);
            float off = (draggablePanel.panel.clipRange.y - draggablePanel.panel.clipRange.w * 0.5f) - bs.min.y;
            
            draggablePanel.MoveRelative(new Vector3(0.0f, off));
        }

        draggablePanel.calculatedBounds = false;

        if (draggablePanel.disableDragIfFit)
        {
            // Dragging stays enabled while some slots have no cell; once this flag is false it is
            // never set back to true here.
            draggablePanel.disableDragIfFit = (cells.Count >= viewCount);
        }

        inited = true;
    }

    private void ViewHasChange()
    {
        SpringPanel spring = GetComponent<SpringPanel>();

        if (spring != null && spring.enabled)
        {
            spring.enabled = false;

            RemoveTop();        // 避免反弹过程中放置的cell被清理掉导致显示错乱
        }

        // A yMax past viewCount means the data shrank, so the view is cleared and rebuilt anchored
        // at the end.
        if (range.yMax > viewCount)
        {
            ViewClear();
            OnInitView(false);
        }
        else
        {
            Bounds bs = draggablePanel.bounds;
            float offset = bs.size.y;

            // Appends rows below until the content is taller than the clip or the last slot is
            // filled.
            while (offset < draggablePanel.panel.clipRange.w && range.yMax < viewCount)
            {
                draggablePanel.calculatedBounds = false;

                bs = AddVertical(true);
                offset += bs.size.y + padding;
            }

            if (reverse)
            {
                // In reverse, the final slot is added if only one remains. Once the range is full,
                // the panel springs back inside bounds, and the top is trimmed when that spring
                // finishes.
                if (range.yMax == viewCount - 1)
                {
                    bs = AddVertical(true);
                }

                if (range.yMax == viewCount)
                {
                    draggablePanel.RestrictWithinBounds(bs, false);

                    spring = GetComponent<SpringPanel>();

                    if (spring != null && spring.enabled)
                    {
                        spring.onFinishedOnce += RemoveTop;
                    }
                }
            }
        }

        draggablePanel.calculatedBounds = false;

        if (draggablePanel.disableDragIfFit)
        {
            draggablePanel.disableDragIfFit = (cells.Count >= viewCount);
        }
    }

    override protected bool Drag(Vector3 constraint)
    {
        // A result of 1 means rows are needed below, -1 means rows above, and 0 means neither.
        int off = CheckVertical(constraint);

        if (off != 0)
        {
            bool forward = off == 1;

            // Each pass recycles hidden rows and adds one row, then measures again. A fast drag
            // can therefore add several rows in one call.
            do
            {
                if (forward)
                {
                    RemoveTop();
                }
                else
                {
                    RemoveBottom();
                }

                AddVertical(forward);

                constraint = CalculateConstrainOffset();
            }
            while (CheckVertical(constraint) == off);
        }

        return true;
    }

    private int CheckVertical(Vector3 constraint)
    {
        // Offsets of 0.001 or less count as no overscroll.
        if (constraint.magnitude > 0.001f)
        {
            if (constraint.y < 0f)  // 满足顶拖条件
            {
                if (range.yMax == viewCount)        // 已经到尾部
                {
                    return 0;
                }

                // At the end of the loaded data in forward mode, FillData is asked for more; if it
                // adds nothing, scrolling stops.
                if (!reverse && range.yMax == dataCount && !OnDataFill())        // 到达数据尾部
                {
                    return 0;
                }

                return 1;
            }
            else if (constraint.y > 0f)  // 满足底拖条件
            {
                if (range.yMin == 0)                // 已经到头部
                {
                    // At slot 0, the overscroll amount goes to DropDownAction and no row is added.
                    if (DropDownAction != null)
                    {
                        DropDownAction(constraint.y);
                    }

                    return 0;
                }

                // In reverse, the first loaded slot is viewCount - dataCount; for example, 50
                // slots and 20 items give yMin 30.
                if (reverse && range.yMin == viewCount - dataCount && !OnDataFill()) // 到达数据头部
                {
                    return 0;
                }

                return -1;
            }
        }

        return 0;
    }

    private bool OnDataFill()
    {
        if (DataCollection.FillData())
        {
            dataCount = DataCollection.count;

            return true;
        }

        return false;
    }

    private Vector3 CalculateConstrainOffset()
    {
        draggablePanel.calculatedBounds = false;

        Bounds b = draggablePanel.bounds;

        return draggablePanel.panel.CalculateConstrainOffset((Vector2)b.min, b.max);
    }

    private void RemoveTop()
    {
        bool isChanged = false;

        // Walks down from the top and stops at the first visible cell, so only hidden rows at the
        // top edge go back to the pool.
        for (int index = (int)range.yMin; index != (int)range.yMax; index++)
        {
            Transform child = cells[index];

            if (draggablePanel.panel.IsVisible(child))
            {
                break;
            }

            PoolEnqueue(child);

            cells.Remove(index);
            range.yMin++;

            isChanged = true;
        }

        if (isChanged)
        {
            PoolPositionHasChange(draggablePanel.panel.clipRange);
        }
    }

    private void RemoveBottom()
    {
        bool isChanged = false;

        // Same walk from the bottom edge upward.
        for (int index = (int)range.yMax - 1; index != (int)range.yMin - 1; index--)
        {
            Transform child = cells[index];

            if (draggablePanel.panel.IsVisible(child))
            {
                break;
            }

            PoolEnqueue(child);

            cells.Remove(index);
            range.yMax--;

            isChanged = true;
        }

        if (isChanged)
        {
            PoolPositionHasChange(draggablePanel.panel.clipRange);
        }
    }

    private Bounds AddVertical(bool forward)
    {
        int index = 0;

        // Forward takes the slot at yMax and then extends; backward first lowers yMin and takes
        // that slot.
        if (forward)
        {
            index = (int)range.yMax;
            range.yMax++;
        }
        else
        {
            range.yMin--;
            index = (int)range.yMin;
        }

        // An occupied slot returns empty bounds and places nothing, though the range has already
        // grown.
        if (cells.ContainsKey(index))
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }

        Bounds panelbs = draggablePanel.bounds;

        Transform child = PoolDequeue();
        // For example, a cell named "<asset>:7" holds index 7.
        child.name = GetAssetName() + ":" + index;

        cells.Add(index, child);

        // The cell is bound to its index before being measured, so its bounds follow the content
        // for that index.
        OnCellChange(index, child);

        Bounds viewbs = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, child, true, false);

        Vector3 anchorOffset = Vector3.zero;

        switch (pivot)
        {
        case Pivot.Center:
            anchorOffset.x = anchor - viewbs.center.x;
            break;
        case Pivot.Left:
            anchorOffset.x = anchor - viewbs.min.x;
            break;
        case Pivot.Right:
            anchorOffset.x = anchor - viewbs.max.x;
            break;
        }

        if (!inited && cells.Count == 0)    // 初始化直接添加
        {
            child.localPosition = anchorOffset;
        }
        else
        {
            // Forward puts the cell's top edge one padding below the content bottom. For example,
            // a content min.y of -300, padding 10 and a cell top of 20 shift the cell by -330.
            // Backward puts its bottom edge one padding above the content top.
            anchorOffset.y = forward ? ((panelbs.min.y - padding) - viewbs.max.y) : ((panelbs.max.y + padding) - viewbs.min.y);
            child.localPosition += anchorOffset;
        }

        return NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, child, true, false);
    }

    override protected void PoolPositionHasChange(Vector4 panelClipRange)
    {
        if (cells.Count > 0 && _pool.Count > 0)
        {
            // Pooled cells are parked at the vertical centre of the top visible row, which is
            // measured again only when the cached anchor index leaves the range.
            if (poolAnchor < (int)range.yMin || poolAnchor >= (int)range.yMax)
            {
                Transform child = cells[(int)range.yMin];
                Bounds viewbs = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, child, true, false);

                poolCenter = viewbs.center.y;
                poolAnchor = (int)range.yMin;
            }

            foreach (Transform child in _pool)
            {
                child.localPosition += new Vector3(0f, poolCenter - child.localPosition.y);
            }
        }
    }

    override protected IEnumerator ViewChangeLateUpdate()
    {
        // An updateTimePoint of zero waits for the end of the frame; otherwise that object is
        // yielded.
        if (updateTimePoint == 0)
        {
            yield return new WaitForEndOfFrame();
        }
        else
        {
            yield return updateTimePoint;
        }

        if (viewRefresh)
        {
            int dataCount = DataCollection.count;

            if (this.dataCount != dataCount)
            {
                // Slots change by the same amount as the data; for example, going from 20 to 25
                // items adds 5 slots.
                viewCount += dataCount - this.dataCount;
                this.dataCount = dataCount;

                ViewHasChange();
            }

            OnViewChange();
            SelectIndex = DataCollection.selectIndex;

            viewRefresh = false;
        }
    }

    public override int GetDataIndex(int cellIndex)
    {
        // For example, in reverse with a count of 20 and 50 slots, cellIndex 30 maps to data index
        // 0.
        return reverse ? (DataCollection.count - viewCount + cellIndex) : cellIndex;
    }

    protected override void OnViewClear()
    {
        range = default(Rect);
        
        dataCount = 0;
        viewCount = 0;
    }
}
