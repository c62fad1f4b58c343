using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tinted mask behind the topmost dialog. Dialogs are added and removed in a stack; while
/// autoCheckUp is on, the mask takes the layer of the topmost one and hides when none is left. A
/// click on the mask raises MaskSelected and leaves selected true until the end of the next frame.
/// </summary>
public class PopupMask : MonoBehaviour
{
    public static event Action MaskSelected;
    public static bool autoCheckUp = true;
    public static Color colorTint = new Color(0f, 0f, 0f, 0.7f);
    /// <summary>
    /// Dialogs open through Popup.
    /// </summary>
    public static int popupCount;

    private static PopupMask _instance;
    private static bool _selected;
    private static int _selectedFrame;

    public static bool selected { get { return _selected; } }

    /// <summary>
    /// The scene's mask, or one made under Popup.popupParent on first use.
    /// </summary>
    public static PopupMask instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("PopupMask");
                if (Popup.popupParent != null)
                {
                    go.transform.parent = Popup.popupParent.transform;
                }
                _instance = go.AddComponent<PopupMask>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The widget that draws the mask.
    /// </summary>
    public UIWidget mask;

    private List<Transform> _popups = new List<Transform>();
    private List<int> _layers = new List<int>();

    public int localDepth
    {
        get { return mask != null ? mask.depth : 0; }
        set { if (mask != null) mask.depth = value; }
    }

    /// <summary>
    /// The dialog on top, or null.
    /// </summary>
    public Transform top { get { return _popups.Count > 0 ? _popups[_popups.Count - 1] : null; } }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        if (mask == null)
        {
            mask = GetComponent<UIWidget>();
        }
        Refresh();
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    /// <summary>
    /// Puts a dialog on top; layerName, when given, is the layer the mask takes for it.
    /// </summary>
    public void Add(Transform popup, string layerName = "")
    {
        Remove(popup);
        _popups.Add(popup);
        _layers.Add(string.IsNullOrEmpty(layerName) ? popup.gameObject.layer : LayerMask.NameToLayer(layerName));
        if (autoCheckUp)
        {
            Refresh();
        }
    }

    public void Remove(Transform popup)
    {
        int index = _popups.IndexOf(popup);
        if (index < 0)
        {
            return;
        }
        _popups.RemoveAt(index);
        _layers.RemoveAt(index);
        if (autoCheckUp)
        {
            Refresh();
        }
    }

    public void ChangeLayer(int layer)
    {
        CommonUtil.ChangeLayer(transform, layer);
    }

    /// <summary>
    /// Shows the mask, tinted, on the layer of the topmost dialog, or hides it.
    /// </summary>
    void Refresh()
    {
        bool shown = _popups.Count > 0;
        if (shown)
        {
            ChangeLayer(_layers[_layers.Count - 1]);
        }
        if (mask != null)
        {
            mask.color = colorTint;
            mask.enabled = shown;
        }
        Collider maskCollider = GetComponent<Collider>();
        if (maskCollider != null)
        {
            maskCollider.enabled = shown;
        }
    }

    void OnClick()
    {
        _selected = true;
        _selectedFrame = Time.frameCount;
        if (MaskSelected != null)
        {
            MaskSelected();
        }
    }

    void LateUpdate()
    {
        if (_selected && Time.frameCount > _selectedFrame)
        {
            _selected = false;
        }
    }
}
