/*
 * Tints every UIWidget under this object with one color and ties interaction and visibility to
 * that color's alpha. UpdateColorDirectly, run at Start and whenever refresh is set, snapshots
 * each widget's original color and the colliders; Update then calls UpdateColor whenever color
 * changes. UpdateColor recomputes each widget's color from its snapshot using changeColorMode and,
 * when enabled, steps through three alpha levels that turn colliders, tweens and children on or
 * off. colorNewMode assigns preset colors and can disable colliders directly.
 */
using UnityEngine;

[AddComponentMenu("UI/Panel Color")]
/// <summary>
/// Panel Color.
/// </summary>
public class UIPanelColor : MonoBehaviour
{
    /// <summary>
    /// The alpha level last acted on; UpdateColor compares the new alpha against it to decide which
    /// toggles to make.
    /// </summary>
    private enum ColorLevel
    {
        Zero,
        Part,
        Full
    }

    private class ColorData
    {
        public bool refresh = false;
    }

    /// <summary>
    /// How a widget's snapshot color combines with the panel color: clamp each channel to the panel
    /// color, multiply by it, or replace it.
    /// </summary>
    public enum ChangeColorMode
    {
        ClampColor,
        MultColor,
        SourceColor,
    }

    public enum ColorMode
    {
        None = 0,          //留用
        White,          //白亮
        Middle,         //暗色
        Black,          //死色
    }

    public ColorMode colorMode = ColorMode.None;

    public string[] extraFields;
    public GameObject[] extraItems;


    /// <summary>
    /// 颜色
    /// </summary>
    public Color color = Color.white;
    /// <summary>
    /// 消除碰撞检查
    /// </summary>
    public bool isUseCollider = true;
    /// <summary>
    /// 变暗时关闭碰撞检查
    /// </summary>
    public bool isGreyCollider = true;
    /// <summary>
    /// 改变颜色的模式
    /// </summary>
    public ChangeColorMode changeColorMode = ChangeColorMode.SourceColor;

    /// <summary>
    ///碰撞器
    /// </summary>
    private Collider[] mColliders;
    /// <summary>
    /// 小部件组
    /// </summary>
    private UIWidget[] mWidgets;
    /// <summary>
    /// 小部件颜色组
    /// </summary>
    private Color[] mColors;
    /// <summary>
    /// Gets the last known color, or assigns it.
    /// </summary>
    private Color mLastColor = Color.white;
    /// <summary>
    /// 颜色等级
    /// </summary>
    private ColorLevel mLevel = ColorLevel.Full;

    private ColorData data = new ColorData();

    /// <summary>
    /// Setting this makes the next Update re-snapshot widgets and colliders, for example after
    /// children have been added.
    /// </summary>
    public bool refresh
    {
        get
        {
            return data.refresh;
        }

        set
        {
            data.refresh = value;
        }
    }

    public ColorMode colorNewMode
    {
        get
        {
            return colorMode;
        }
        set
        {
            // Assigning the same mode does nothing. Only Middle turns colliders off here, gathering
            // them first if UpdateColorDirectly has not run yet.
            if (colorMode != value)
            {
                colorMode = value;
                if (colorMode == ColorMode.Middle)
                {
                    // None changes nothing besides the stored mode.
                    color = Color.grey;
                    if (isGreyCollider)
                    {
                        if (mColliders == null) mColliders = transform.GetComponentsInChildren<Collider>(true);
                        for (int i = 0, imax = mColliders.Length; i < imax; i++)
                        {
                            mColliders[i].enabled = false;
                        }
                    }
                }
                else if (colorMode == ColorMode.Black)
                {
                    color = Color.black;
                }
                else if (colorMode == ColorMode.White)
                {
                    color = Color.white;
                }
            }
        }
    }

    void Start()
    {
        UpdateColorDirectly();
    }

    void Update()
    {
        // A pending refresh takes priority; a color change in the same frame is applied through
        // the refresh.
        if (refresh)
        {
            UpdateColorDirectly();
            refresh = false;
        }
        else if (mLastColor != color)
        {
            mLastColor = color;
            UpdateColor();
        }
    }

    /// <summary>
    /// 直接更新颜色效果
    /// </summary>
    public void UpdateColorDirectly()
    {
        // Original colors are restored before re-collecting so the new snapshot stores untinted
        // values, not the tint already applied.
        if (mWidgets != null && mColors != null)
        {
            for (int i = 0, imax = Mathf.Min(mWidgets.Length, mColors.Length); i < imax; i++)
            {
                if (mWidgets[i] != null) mWidgets[i].color = mColors[i];
            }
        }
        // Includes inactive children, so hidden widgets are tinted and hidden colliders are
        // toggled too.
        mColliders = transform.GetComponentsInChildren<Collider>(true);
        mWidgets = transform.GetComponentsInChildren<UIWidget>(true);

        if (mWidgets.Length == 0)
        {
            Singleton<LogManager>.instance.DebugLogError("Expected to find widgets to work with");
            // Disabling the component stops Update, so UpdateColor never runs without widgets.
            enabled = false;
            return;
        }

        mColors = new Color[mWidgets.Length];
        for (int i = 0, imax = mWidgets.Length; i < imax; i++)
        {
            mColors[i] = mWidgets[i].color;
        }

        mLastColor = color;
        // The starting level comes from the current alpha, so a component that starts transparent
        // begins at Zero.
        mLevel = GetColorlevel02(mLastColor.a);
        UpdateColor();
    }

    /// <summary>
    /// 更新颜色
    /// </summary>
    void UpdateColor()
    {
        // Indexes into the snapshot arrays filled by UpdateColorDirectly, which Start runs before
        // the first Update.
        for (int i = 0, imax = mWidgets.Length; i < imax; i++)
        {
            var widget = mWidgets[i];
            if (widget != null)
            {
                widget.color = ColorGetByMode(mColors[i], changeColorMode, color);
            }
        }


        //主要确保一定是整体更新
        if (isUseCollider)
        {
            // Example: alpha going from 0 to 1 in one step reactivates the children and moves to
            // Part, then the Part check below re-enables colliders and ends at Full.
            if (mLevel == ColorLevel.Zero)
            {
                //打开所有子物体
                var sourceTransform = transform;
                for (int i = 0, icount = sourceTransform.childCount; i < icount; i++)
                {
                    var mTransform = sourceTransform.GetChild(i);
                    NGUITools.SetActive(mTransform.gameObject, true);
                }

                //关闭碰撞
                for (int i = 0, icount = mColliders.Length; i < icount; i++)
                {
                    mColliders[i].enabled = false;
                }

                //等级分类
                mLevel = ColorLevel.Part;
            }
            else if (mLevel == ColorLevel.Full && GetColorlevel02(color.a) != ColorLevel.Full)
            {
                //关闭部分物体的动画
                var tweenColor = GetComponentsInChildren<TweenColor>();
                for (int i = 0, imax = tweenColor.Length; i < imax; i++)
                {
                    tweenColor[i].enabled = false;
                }

                //关闭碰撞
                for (int i = 0, icount = mColliders.Length; i < icount; i++)
                {
                    mColliders[i].enabled = false;
                }

                //等级分类
                mLevel = ColorLevel.Part;
            }

            if (mLevel == ColorLevel.Part)
            {
                if (GetColorlevel02(color.a) == ColorLevel.Zero)
                {
                    //关闭所有子物体
                    var sourceTransform = transform;
                    for (int i = 0, icount = sourceTransform.childCount; i < icount; i++)
                    {
                        var mTransform = sourceTransform.GetChild(i);
                        NGUITools.SetActive(mTransform.gameObject, false);
                    }

                    //等级分类
                    mLevel = ColorLevel.Zero;
                }
                else if (GetColorlevel02(color.a) == ColorLevel.Full)
                {
                    //打开碰撞
                    for (int i = 0, icount = mColliders.Length; i < icount; i++)
                    {
                        mColliders[i].enabled = true;
                    }

                    //等级分类
                    mLevel = ColorLevel.Full;
                }
            }
        }
    }

    /// <summary>
    /// 根据模式获取颜色之
    /// </summary>
    /// <param name="color"></param>
    /// <param name="mode"></param>
    /// <returns></returns>
    Color ColorGetByMode(Color color, ChangeColorMode mode, Color mult)
    {
        float r = color.r;
        float g = color.g;
        float b = color.b;
        float a = color.a;

        switch (mode)
        {
            // Example with source (1, 0.5, 0.2, 1) and grey (0.5, 0.5, 0.5, 1): clamping gives
            // (0.5, 0.5, 0.2, 1).
            case ChangeColorMode.ClampColor:
                {
                    return new Color(Mathf.Clamp(r, 0f, mult.r), Mathf.Clamp(g, 0f, mult.g), Mathf.Clamp(b, 0f, mult.b), Mathf.Clamp(a, 0f, mult.a));
                }
            // The same example multiplied gives (0.5, 0.25, 0.1, 1).
            case ChangeColorMode.MultColor:
                {
                    return new Color(r * mult.r, g * mult.g, b * mult.b, a * mult.a);
                }
            case ChangeColorMode.SourceColor:
                {
                    return mult;
                }
            // Unlisted modes keep the source color with each channel clamped to 0..1.
            default:
                {
                    return new Color(Mathf.Clamp01(r), Mathf.Clamp01(g), Mathf.Clamp01(b), Mathf.Clamp01(a));
                }
        }
    }

    private ColorLevel GetColorlevel02(float alpha)
    {
        // The panel color's alpha is bucketed: above 0.99 is Full, below 0.01 is Zero, and
        // anything between is Part.
        if (color.a > 0.99f)
        {
            return ColorLevel.Full;
        }
        else if (color.a < 0.01f)
        {
            return ColorLevel.Zero;
        }
        else
        {
            return ColorLevel.Part;
        }
    }
}
