/*
 * Binds one pooled list cell to a data view and relays the view's changes as the cell's own
 * callbacks. While the cell is enabled and attached, it listens for whole-view refreshes and for
 * index assignments to its own transform. It stores the data index it now shows, then raises
 * IndexChanging, ELementChanging, ElementChanged and IndexChanged so that sibling components can
 * read the data object at that index. Press, click and select input goes to the view with an empty
 * message only when no UIDataEvent sits on the same object; otherwise that component forwards
 * input with its own message.
 */
using UnityEngine;
using System;

public class UIDataCell : MonoBehaviour
{
    public Action<System.Object>    IndexChanging;      // 索引状态开始改变, 且索引下真实对象存在时
    public Action                   IndexChanged;       // 索引状态已经改变
    public Action<System.Object>    ELementChanging;    // 元素状态开始改变, 且索引下真实对象存在时
    public Action                   ElementChanged;     // 元素状态已经改变
    public Action                   ViewSelected;       // 容器选中被呼叫

    private UIBaseDataView  dataView = null;
    private Transform       cachedTransform = null;

    /// <summary>
    /// Set once in Awake, so a UIDataEvent added later does not change which component forwards
    /// input.
    /// </summary>
    private bool dataEvent = false;
    /// <summary>
    /// Stays -1 until the first CellChanged that names this transform.
    /// </summary>
    private int cellIndex = -1;

    public UIBaseDataView DataView
    {
        get
        {
            return dataView;
        }
        set
        {
            // Moves the three subscriptions from the old view to the new one; either may be null,
            // because both helpers ignore null.
            if (dataView != value)
            {
                RemoveEventHandler(dataView);
                AddEventHandler(value);

                dataView = value;
            }
        }
    }

    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }

    public int CellIndex
    {
        get
        {
            return cellIndex;
        }
    }

    void Awake()
    {
        dataEvent = GetComponent<UIDataEvent>() == null;
    }

    void OnEnable()
    {
        AddEventHandler(dataView);
    }

    void OnDisable()
    {
        RemoveEventHandler(dataView);
    }

    public void AddEventHandler(UIBaseDataView dataView)
    {
        if (dataView != null)
        {
            dataView.ViewChanged += HandleViewChanged;
            dataView.CellChanged += HandleCellChanged;

            // The cell's ViewSelected delegate is handed to the view as it stands at attach time,
            // and removal uses whatever it holds at detach time. Listeners should therefore be
            // added before attaching and left alone while attached.
            if (ViewSelected != null)
            {
                dataView.ViewSelected += ViewSelected;
            }
        }
    }

    public void RemoveEventHandler()
    {
        RemoveEventHandler(dataView);
    }

    public void RemoveEventHandler(UIBaseDataView dataView)
    {
        if (dataView != null)
        {
            dataView.ViewChanged -= HandleViewChanged;
            dataView.CellChanged -= HandleCellChanged;

            if (ViewSelected != null)
            {
                dataView.ViewSelected -= ViewSelected;
            }
        }
    }

    /// <summary>
    /// A whole-view refresh leaves the index unchanged, so only the element callbacks fire, and
    /// only for cells still in the view's collection.
    /// </summary>
    void HandleViewChanged()
    {
        if (IsValidData())
        {
            ElementHasChange();
        }
    }

    private void HandleCellChanged(int cellIndex, Transform cellTransform)
    {
        // CellChanged is raised for any cell, so each cell checks the transform to pick out its
        // own notification.
        if (CachedTransform == cellTransform)
        {
            this.cellIndex = cellIndex;

            // The index is stored first so that all three steps read the new index. Element
            // handlers run between the two index callbacks, so IndexChanged sees elements that are
            // already refreshed.
            IndexBeginChange();
            ElementHasChange();
            IndexHasChange();
        }
    }

    private void IndexBeginChange()
    {
        if (IndexChanging != null)
        {
            System.Object data = dataView.GetViewDataAt(cellIndex);

            // A null data object skips the typed callback, while ElementChanged below still fires.
            if (data != null)
            {
                IndexChanging(data);
            }
        }
    }

    private void ElementHasChange()
    {
        if (ELementChanging != null)
        {
            System.Object data = dataView.GetViewDataAt(cellIndex);

            if (data != null)
            {
                ELementChanging(data);
            }
        }

        if (ElementChanged != null)
        {
            ElementChanged();
        }
    }

    private void IndexHasChange()
    {
        if (IndexChanged != null)
        {
            IndexChanged();
        }
    }

    public System.Object PreviousData()
    {
        // Gives the data of the row above. For example, cellIndex 5 returns the data at 4, and
        // cellIndex 0 or -1 returns null. UIDataElement uses this for grouping.
        return cellIndex >= 1 ? dataView.GetViewDataAt(cellIndex - 1) : null;
    }

    public bool IsValidData()
    {
        // Needs an assigned view; true only while the view still lists this transform as a live
        // cell.
        return dataView.cellCollection.Contains(CachedTransform);
    }

    void OnPress(bool pressed)
    {
        if (!enabled)
        {
            return;
        }

        if (dataEvent)
        {
            OnItemPress(pressed, string.Empty);
        }
    }

    void OnClick()
    {
        if (!enabled)
        {
            return;
        }

        if (dataEvent)
        {
            OnItemClick(string.Empty);
        }
    }

    void OnSelect(bool isSelected)
    {
        if (!enabled)
        {
            return;
        }

        if (dataEvent)
        {
            OnItemSelect(isSelected, string.Empty);
        }
    }

    public void OnItemPress(bool pressed, string message)
    {
        // Only press-down reaches the view as a touch; release is ignored.
        if (pressed)
        {
            dataView.OnItemTouch(this, message);
        }
    }

    public void OnItemClick(string message)
    {
        dataView.OnItemClick(this, message);
    }

    public void OnItemSelect(bool isSelected, string message)
    {
        // Deselection is not reported.
        if (isSelected)
        {
            dataView.OnItemSelect(this, message);
        }
    }
}
