/*
 * Once a press on the grid is released, springs the grid back until the child nearest the panel's
 * clip area fits inside it. LateUpdate waits while the grid is pressed or a SpringPosition is
 * still running. It then sorts the children by how far each lies outside the clip area and springs
 * by the smallest offset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(UIGrid))]
public class UIGridAdjust : MonoBehaviour
{
    UIPanel _panel = null;
    List<Transform> _children = new List<Transform>();
    /// <summary>
    /// Starts true, so nothing moves until an OnPress(false) arrives.
    /// </summary>
    bool _pressed = true;

    UIPanel panel
    {
        get
        {
            if (_panel == null)
            {
                _panel = UIPanel.Find(this.transform);
            }

            return _panel;
        }
    }

    List<Transform> children
    {
        get
        {
            // The cache is rebuilt only when the child count changes, so swapping children at an
            // equal count keeps the old entries.
            if (_children.Count != this.transform.childCount)
            {
                _children.Clear();
                for (int i = 0; i != this.transform.childCount; ++i)
                {
                    _children.Add(this.transform.GetChild(i));
                }
            }

            return _children;
        }
    }

    void LateUpdate()
    {
        if (_pressed)
        {
            return;
        }

        SpringPosition sp = this.GetComponent<SpringPosition>();

        if (sp != null && sp.enabled)
        {
            return;
        }

        if (children.Count == 0)
        {
            return;
        }

        children.Sort((x, y) => {
            return Math.Sign(CalculateConstrainOffset(x).magnitude - CalculateConstrainOffset(y).magnitude);
        });

        // After the sort, the first child needs the smallest move; zero means it already fits and
        // no spring starts.
        Vector3 constrainOffset = CalculateConstrainOffset(children[0]);

        if (constrainOffset.magnitude > 0f)
        {
            SpringPosition spring = SpringPosition.Begin(this.gameObject, this.transform.localPosition + constrainOffset, 13f, false, null);
            spring.ignoreTimeScale = true;
            spring.worldSpace = false;
        }
    }

    void OnPress(bool pressed)
    {
        _pressed = pressed;
    }

    Vector3 CalculateConstrainOffset(Transform child)
    {
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(panel.transform, child, true, false);
        return this.CalculateConstrainOffset(bounds);
    }

    Vector3 CalculateConstrainOffset(Bounds bounds)
    {
        // clipRange holds the centre x and y and the full width and height: (0, 0, 200, 100) gives
        // the area from (-100, -50) to (100, 50).
        Vector4 clipRange = panel.clipRange;
        float hRange = clipRange.z * 0.5f;
        float vRange = clipRange.w * 0.5f;

        Vector2 minRect = new Vector2(bounds.min.x, bounds.min.y);
        Vector2 maxRect = new Vector2(bounds.max.x, bounds.max.y);
        Vector2 minArea = new Vector2(clipRange.x - hRange, clipRange.y - vRange);
        Vector2 maxArea = new Vector2(clipRange.x + hRange, clipRange.y + vRange);

        return NGUIMath.ConstrainRect(minRect, maxRect, minArea, maxArea);
    }
}
