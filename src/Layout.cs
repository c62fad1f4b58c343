/*
 * Each frame, scales the element uniformly by the smaller screen-to-reference ratio taken from
 * Config, and sets its UIAnchor relative offset so that an offset given in reference units maps to
 * the matching fraction of the screen.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UIAnchor))]
[ExecuteInEditMode]
[AddComponentMenu("UI/Layout")]

public class Layout : MonoBehaviour
{
    public Vector2 relativeOffset;
    public Vector2 size; 
    private float _zoom;
    float zoom
    {
        get { return _zoom; }
        set {
            if (_zoom != value) {
                transform.localScale = Vector3.one * value;
                _zoom = value;
            }
        }
    }

    private UIAnchor _anchor;
    UIAnchor anchor
    {
        get
        {
            if (_anchor == null)
            {
                _anchor = GetComponent<UIAnchor>();
            }
            return _anchor;
        }
    } 

	// Update is called once per frame
	void Update () {
        // The smaller axis ratio makes the element fit both ways; zoom must be set before the
        // offsets below, because they read it.
        zoom = Mathf.Min(Screen.width / Singleton<Config>.instance.layoutUIRelativeResolution.x,
            Screen.height / Singleton<Config>.instance.layoutUIRelativeResolution.y);

        anchor.relativeOffset.x = RelativeOffset(relativeOffset.x, size.x, Singleton<Config>.instance.layoutUIRelativeResolution.x, Screen.width);
        anchor.relativeOffset.y = RelativeOffset(relativeOffset.y, size.y, Singleton<Config>.instance.layoutUIRelativeResolution.y, Screen.height);
    }

    float RelativeOffset(float relativeOffset, float size, float relativeResolution, float screenSize)
    {
        int sign = Math.Sign(relativeOffset);
        float dist = Mathf.Abs(relativeOffset);
        float pixelPerUnit = screenSize / relativeResolution;

        // Example: a 1280 by 720 reference on a 2560 by 720 screen gives zoom 1 and 2 pixels per
        // unit on x, so offset 100 and size 50 yield (100*2 + 50*(2-1)*0.5)/2560 = 225/2560; the
        // sign is reapplied, and an offset of 0 gives 0.
        return sign * (dist * pixelPerUnit + size * (pixelPerUnit - zoom) * 0.5f) / screenSize;
    }
}
