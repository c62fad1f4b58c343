using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A grid of cells made from its resource (or, with GridStaticFlag, the children it already has).
/// Cells beyond the count are hidden, kept for reuse, and destroyed by Reset. A cell's button or
/// click raises ItemSelected with the cell's content; touchIndex is the cell last touched and
/// selectionIndex the one selected.
/// </summary>
[AddComponentMenu("UI/Resource Grid/Grid")]
public class UIResourceGrid : MonoBehaviour
{
    public delegate void OnItemSelected(object content, Transform trans);

    public OnItemSelected ItemSelected;
    public Resource resource;
    public int selectionIndex = -1;
    public int touchIndex = -1;

    private List<Transform> _cells = new List<Transform>();
    private int _count;

    private bool isStatic { get { return GetComponent<GridStaticFlag>() != null; } }

    /// <summary>
    /// The number of cells shown.
    /// </summary>
    public int resourceCount
    {
        get { return _count; }
        set
        {
            _count = Mathf.Max(value, 0);
            if (isStatic)
            {
                _cells.Clear();
                foreach (Transform child in transform)
                {
                    _cells.Add(child);
                }
            }
            else
            {
                GameObject template = GetTemplate();
                while (template != null && _cells.Count < _count)
                {
                    Transform cell = Resource.LoadGameObject(template, gameObject, false).transform;
                    cell.name = _cells.Count.ToString();
                    _cells.Add(cell);
                }
            }
            for (int i = 0; i < _cells.Count; i++)
            {
                bool shown = i < _count;
                if (_cells[i].gameObject.activeSelf != shown)
                {
                    _cells[i].gameObject.SetActive(shown);
                    foreach (ResourceCell cell in _cells[i].GetComponents<ResourceCell>())
                    {
                        if (shown) cell.OnActive(); else cell.OnInactive();
                    }
                }
            }
            UIGrid grid = GetComponent<UIGrid>();
            if (grid != null)
            {
                grid.Reposition();
            }
        }
    }

    /// <summary>
    /// Sets the count and refreshes the cells.
    /// </summary>
    public int refreshCount
    {
        set
        {
            resourceCount = value;
            RefreshCells();
        }
    }

    public Transform selection
    {
        get { return selectionIndex >= 0 && selectionIndex < _cells.Count ? _cells[selectionIndex] : null; }
        set { selectionIndex = IndexOf(value); }
    }

    GameObject GetTemplate()
    {
        if (resource == null)
        {
            resource = GetComponent<Resource>();
        }
        if (resource == null)
        {
            return null;
        }
        if (resource.dynamicLoading)
        {
            return resource.bundle.isDone ? resource.bundle.resource : null;
        }
        return resource.resource as GameObject;
    }

    /// <summary>
    /// The index of the cell that holds a transform, or -1.
    /// </summary>
    public int IndexOf(Transform trans)
    {
        while (trans != null)
        {
            int index = _cells.IndexOf(trans);
            if (index >= 0)
            {
                return index < _count ? index : -1;
            }
            trans = trans.parent;
        }
        return -1;
    }

    public void RefreshCells()
    {
        for (int i = 0; i < _count && i < _cells.Count; i++)
        {
            foreach (ResourceCell cell in _cells[i].GetComponents<ResourceCell>())
            {
                cell.RefreshValue();
            }
        }
    }

    /// <summary>
    /// Takes every made cell away, and the touch and selection.
    /// </summary>
    public void Reset()
    {
        if (!isStatic)
        {
            foreach (Transform cell in _cells)
            {
                Destroy(cell.gameObject);
            }
        }
        _cells.Clear();
        _count = 0;
        selectionIndex = -1;
        touchIndex = -1;
    }

    public void OnItemSelect(object content, Transform trans)
    {
        touchIndex = IndexOf(trans);
        if (ItemSelected != null)
        {
            ItemSelected(content, trans);
        }
    }

    /// <summary>
    /// A click that ResourceGridClick passes up from a cell.
    /// </summary>
    void OnClick()
    {
        GameObject go = UICamera.selectedObject;
        int index = go == null ? -1 : IndexOf(go.transform);
        if (index < 0)
        {
            return;
        }
        ResourceGridReadReceiver receiver = _cells[index].GetComponent<ResourceGridReadReceiver>();
        OnItemSelect(receiver != null ? receiver.content : null, go.transform);
    }
}
