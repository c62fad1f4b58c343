using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fades every widget under it by its own alpha (a TweenAlpha on this object fades them all). At
/// alpha 0 it turns its object off, unless inactiveWhenHide is cleared.
/// </summary>
public class UIPanelAlpha : UIWidget
{
    public bool inactiveWhenHide = true;

    private Dictionary<UIWidget, float> mWidgets = new Dictionary<UIWidget, float>();
    private float mLastAlpha = -1f;

    protected virtual void Start()
    {
        Refresh(gameObject);
    }

    /// <summary>
    /// Takes in the widgets under go (e.g. a child just loaded) with the alpha they have now.
    /// </summary>
    public void Refresh(GameObject go)
    {
        foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true))
        {
            if (widget != this && !mWidgets.ContainsKey(widget))
            {
                mWidgets.Add(widget, widget.alpha);
            }
        }
        Apply();
    }

    /// <summary>
    /// Sets the alpha at once, and shows the object again if it was hidden.
    /// </summary>
    public void Reset(float value)
    {
        alpha = value;
        if (value > 0f && !gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        Apply();
    }

    void LateUpdate()
    {
        if (alpha != mLastAlpha)
        {
            Apply();
        }
    }

    void Apply()
    {
        mLastAlpha = alpha;
        foreach (KeyValuePair<UIWidget, float> item in mWidgets)
        {
            if (item.Key != null)
            {
                item.Key.alpha = item.Value * alpha;
            }
        }
        if (inactiveWhenHide && alpha <= 0f && gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }
}
