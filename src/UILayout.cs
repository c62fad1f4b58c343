/*
 * Fits this UI object to the camera by scaling it and moving it against an 800×480 reference
 * layout with per-side padding. Awake reads the options, picks a clipping panel and may run a
 * first layout; LateUpdate then calls OnUpdate every frame. OnUpdate relayouts only when the
 * camera's pixel rect differs from the stored one, or when asked to directly. OnUpdateSize scales
 * the object so its bounds match the padded reference area in screen proportion, and
 * OnUpdatePosition moves the bounds to the chosen side.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//拉伸布局
[ExecuteInEditMode]
public class UILayout : MonoBehaviour
{
    /// <summary>
    /// Holds the cached camera, its layer, the last pixel rect that was laid out, and the
    /// scale-lock and clip-panel settings.
    /// </summary>
    public class LayoutData
    {
        public int layer;
        public Camera currentCamera;
        public Rect pixelRect;
        public UIPanel clipPanel;
        public bool lockScale;
        public float startTime;
        public List<UIWidget> widgets = new List<UIWidget>();
        /// <summary>
        /// Reference resolution; padding values are expressed in these units and scaled by the
        /// camera's pixel size.
        /// </summary>
        public const int relativeWidth = 800;
        public const int relativeHeight = 480;
    }

    public enum Style
    {
        None,
        Horizontal,
        Vertical,
        Both
    };

    public enum Side
    {
        None,
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center
    };

    public int paddingLeft;
    public int paddingRight;
    public int paddingTop;
    public int paddingBottom;

    public Side side;
    public Style style;
    /// <summary>
    /// When set, and style is not Both, OnUpdate picks Vertical or Horizontal from the screen
    /// aspect ratio.
    /// </summary>
    public bool automatic;
    public bool animate;

    public string[] extraFields;
    public GameObject[] extraItems;

    /// <summary>
    /// When assigned from the first extra item, bounds are measured on it instead of on this
    /// transform, while scale and position are still applied to this transform.
    /// </summary>
    private Transform canvas;

    private LayoutData _layoutData = new LayoutData();
    /// <summary>
    /// The camera is looked up again whenever the stored one is null or the object's layer has
    /// changed.
    /// </summary>
    public Camera currentCamera
    {
        get
        {
            if (_layoutData.currentCamera == null || _layoutData.layer != gameObject.layer)
            {
                _layoutData.currentCamera = NGUITools.FindCameraForLayer(gameObject.layer);
                _layoutData.layer = gameObject.layer;
            }
            return _layoutData.currentCamera;
        }
    }

    /// <summary>
    /// Width of the reference area left after the left and right padding, for example 800 - 40 - 40
    /// = 720.
    /// </summary>
    public int paddingWidth
    {
        get { return LayoutData.relativeWidth - paddingLeft - paddingRight; }
    }

    public int paddingHeight
    {
        get { return LayoutData.relativeHeight - paddingTop - paddingBottom; }
    }
    
    //测试用的
    public int leftOffset = 116;
    public int rightOffset = 116;
    public int horizontalOffset = 232;
    public int verticalOffset = 232;

    public UIPanel _clipPanel
    {
        get { return _layoutData.clipPanel; }
        set { _layoutData.clipPanel = value; }
    }

    public bool _lockScale { get { return _layoutData.lockScale; } set { _layoutData.lockScale = value; } }

    public float realTime { get { return (float)((DateTime.UtcNow.Ticks / 10000000.0) % 100000); } }

    void Awake()
    {
        if (extraFields != null && extraFields.Length > 0)
        {
            // The first extra field is parsed as an integer, and "1" turns on the scale lock;
            // non-numeric text makes int.Parse throw.
            _lockScale = int.Parse(extraFields[0]) == 1;
        }

        if (extraItems != null && extraItems.Length > 0)
        {
            // 设置加边布局对象
            canvas = extraItems[0].transform;
        }

        if (base.enabled)
        {
            UIPanel clipPanel = base.GetComponent<UIPanel>();
            if (clipPanel != null && clipPanel.clipping != UIDrawCall.Clipping.None)
            {
                _clipPanel = clipPanel;
            }
            else if (_lockScale)
            {
                // With the scale lock on, the panel is stored even if it is null or does not clip.
                _clipPanel = clipPanel;
            }

            if (NGUITools.FindInParents<UIRoot>(gameObject) != null)
            {
                // A non-animated object lays out directly; the direct path does not store the
                // pixel rect, so the next LateUpdate lays out again.
                OnUpdate(!animate);
            }
        }
    }

    void LateUpdate()
    {
        OnUpdate(false);
    }

    void OnGUI()
    {
    }

    // 横行拉伸 [满屏下有边]
    public void OnUpdate(bool directly = false)
    {
        if (currentCamera != null && currentCamera.pixelHeight != 0 )
        {
            UILabel label = GetComponent<UILabel>();
            // A label without a font is skipped.
            if (label != null && label.font == null) {
                return;
            }

            // Storing the pixel rect only on non-direct calls keeps later LateUpdate calls
            // comparing against the last non-direct layout.
            if (directly || _layoutData.pixelRect != currentCamera.pixelRect)
            {
                // 计算相对（不包含自身缩放旋转）的Bounds，这里应该写死
                var bounds = NGUIMath.CalculateRelativeWidgetBounds(currentCamera.transform, (canvas == null ? transform : canvas), true, true);
                // Empty bounds stop here because OnUpdateSize divides by the bounds size.
                if (bounds.size == Vector3.zero) {
                    return;
                }

                // Example: a 1920×960 camera has aspect 2.0, above 800/480 ≈ 1.67, so style
                // becomes Vertical and the layout fits the height; narrower screens become
                // Horizontal.
                if (automatic && style != Style.Both) {
                    float aspectRatio = currentCamera.pixelWidth * 1f / currentCamera.pixelHeight;
                    float referenceRatio = LayoutData.relativeWidth * 1f / LayoutData.relativeHeight;
                    style = aspectRatio > referenceRatio ? Style.Vertical : Style.Horizontal;
                }
                

                // Size comes before position because OnUpdatePosition measures the bounds after
                // rescaling.
                OnUpdateSize();
                OnUpdatePosition();

                if (!directly)
                {
                    _layoutData.pixelRect = currentCamera.pixelRect;
                }
            }
        }
    }

    //计算相对缩放
    public void OnUpdateSize()
    {
        if (style != Style.None)
        {
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(currentCamera.transform, (canvas == null ? transform : canvas), true, true);

            Vector2 relativePixels;
            // The padded reference area mapped to camera pixels; with no padding on a 1600×960
            // camera this is 1600×960.
            relativePixels.x = paddingWidth * currentCamera.pixelWidth * 1f / LayoutData.relativeWidth;
            relativePixels.y = paddingHeight * currentCamera.pixelHeight * 1f / LayoutData.relativeHeight;

            float neededWidth = relativePixels.x;
            float neededHeight = relativePixels.y;
            // Horizontal keeps the full width and derives the height from the padded aspect;
            // Vertical keeps the height. On 1920×960 with no padding, Vertical gives width 960 ×
            // 800 / 480 = 1600.
            if (style == Style.Horizontal)
            {
                neededHeight = neededWidth * paddingHeight / paddingWidth;
            }
            else if (style == Style.Vertical)
            {
                neededWidth = neededHeight * paddingWidth / paddingHeight;
            }

            // Multiplying the current scale by needed/measured size makes the camera-space bounds
            // match the needed size.
            Vector3 localScale = transform.localScale;
            localScale.x *= neededWidth / bounds.size.x;
            localScale.y *= neededHeight / bounds.size.y;
            transform.localScale = localScale;

            bool __isClip = false;
            // Includes inactive children. A clipping panel on this object gets its clip size set
            // to the pixel area; clipping on any child panel triggers the uniform-scale step
            // below.
            foreach (UIPanel clipPanel in gameObject.GetComponentsInChildren<UIPanel>(true))
            {
                if (clipPanel.clipping != UIDrawCall.Clipping.None)
                {
                    if (clipPanel.gameObject == gameObject)
                    {
                        clipPanel.clipRange = new Vector4(clipPanel.clipRange.x, clipPanel.clipRange.y, relativePixels.x, relativePixels.y);
                    }

                    __isClip = true;
                }
            }

            // Scales y and z so the world scale on those axes equals the x world scale, giving
            // uniform scaling.
            if (__isClip || _lockScale)
            {
                localScale.y *= transform.lossyScale.x / transform.lossyScale.y;
                localScale.z *= transform.lossyScale.x / transform.lossyScale.z;

                transform.localScale = localScale;
            }

            // Applied once if any RenderShow exists in the hierarchy; the loop breaks after the
            // first.
            foreach (RenderShow show in gameObject.GetComponentsInChildren<RenderShow>(true))
            {
                localScale.y *= transform.lossyScale.x / transform.lossyScale.y;
                localScale.z *= transform.lossyScale.x / transform.lossyScale.z;

                transform.localScale = localScale;

                break;
            }
        }
    }

    /// <summary>
    /// Screen coordinates are rounded to whole pixels before conversion to world space, with depth
    /// 0.
    /// </summary>
    Vector3 ScreenToWorldPoint(float x, float y)
    {
        Vector3 screenPoint = Vector3.zero;
        screenPoint.x = Mathf.RoundToInt(x);
        screenPoint.y = Mathf.RoundToInt(y);
        return currentCamera.ScreenToWorldPoint(screenPoint);
    }

    //计算相对摆放
    public void OnUpdatePosition()
    {
        if (side != Side.None)
        {
            // World-space bounds, so they can be compared directly with world points from
            // ScreenToWorldPoint.
            Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(canvas == null ? transform : canvas, true, true);

            Vector2 relativePixels;
            relativePixels.x = currentCamera.pixelWidth * 1f / LayoutData.relativeWidth;
            relativePixels.y = currentCamera.pixelHeight * 1f / LayoutData.relativeHeight;

            Vector3 relativePosition = transform.position;
            //left
            if (side == Side.Left || side == Side.TopLeft || side == Side.BottomLeft)
            {
                // Example: a 1600-pixel-wide camera gives 2 pixels per reference unit, so
                // paddingLeft 10 puts the left edge of the bounds at screen x 20.
                var p = ScreenToWorldPoint(paddingLeft * relativePixels.x , 0f);
                relativePosition.x += p.x - bounds.min.x;
            }
            //right
            else if (side == Side.Right || side == Side.TopRight || side == Side.BottomRight)
            {
                var p = ScreenToWorldPoint(currentCamera.pixelWidth - paddingRight * relativePixels.x, 0f);
                relativePosition.x += p.x - bounds.max.x;
            }
            //center
            else
            {
                // Centered between the paddings: with width 1600, paddingLeft 20 and paddingRight
                // 0, the center lands at (1600 + 40) / 2 = 820.
                var p = ScreenToWorldPoint((currentCamera.pixelWidth + (paddingLeft -paddingRight) * relativePixels.x) * 0.5f, 0f);
                relativePosition.x += p.x  - bounds.center.x;
            }

            //top
            if (side == Side.Top || side == Side.TopLeft || side == Side.TopRight)
            {
                var p = ScreenToWorldPoint(0f, currentCamera.pixelHeight - paddingTop * relativePixels.y);
                relativePosition.y += p.y - bounds.max.y;
            }
            //bottom
            else if (side == Side.Bottom || side == Side.BottomLeft || side == Side.BottomRight)
            {
                var p = ScreenToWorldPoint(0f, paddingBottom * relativePixels.y);               
                relativePosition.y += p.y - bounds.min.y;
            }
            //center
            else
            {
                var p = ScreenToWorldPoint(0f, (currentCamera.pixelHeight +(paddingBottom-paddingTop) * relativePixels.y) * 0.5f);              
                relativePosition.y += p.y - bounds.center.y;
            }

            // The local z is saved and restored so only x and y follow the screen layout.
            float offsetZ = transform.localPosition.z;
            transform.position = relativePosition;
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, offsetZ);
        }
    }

    private bool IsIphoneX()
    {
        return Screen.width == 2436 && Screen.height == 1125;
    }
}
