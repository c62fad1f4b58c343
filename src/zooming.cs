/*
 * Adds pinch zoom and drag-to-page behaviour to a photo preview built on a draggable panel that
 * centres on a child. Update switches from Normal to Zooming when two or more touches appear while
 * the panel is not being dragged. It disables the panel and records the centred photo's scale.
 * LateUpdate then scales the photo with two fingers and pans it with one, clamping it against
 * limits measured from an 800 by 480 frame. Dragging far enough past a horizontal limit resets the
 * photo, springs the panel one 800-unit page over and returns to Normal.
 */
using UnityEngine;

public class Zooming : MonoBehaviour
{
    /// <summary>
    /// Overshoot distance at which damping reaches zero. m_dampFactor = 1 - |limit - tracked
    /// position| / 266, so an overshoot of 133 gives 0.5.
    /// </summary>
    [SerializeField]
    const float m_criticalVal = 266f;

    [SerializeField]
    UIDraggablePanel m_draggablePanel;

    [SerializeField]
    UICenterOnChild m_centerOnChild;

    /// <summary>
    /// Vertical limits are minus and plus half of how far the scaled height exceeds 480.
    /// </summary>
    [SerializeField]
    private float m_topOffset;

    [SerializeField]
    private float m_bottomOffet;

    /// <summary>
    /// Horizontal limits use the same rule with 800. For a width of 1200 they are -200 and 200; for
    /// a width of 600 they swap to 100 and -100.
    /// </summary>
    [SerializeField]
    private float m_leftOffset;

    [SerializeField]
    private float m_rightOffset;

    /// <summary>
    /// The photo's localScale is cached here and used as its size in frame units.
    /// </summary>
    [SerializeField]
    private float m_picHeight;

    [SerializeField]
    private float m_picWidth;

    /// <summary>
    /// Scale captured when zooming begins. It is restored on snap-back and on page change, and caps
    /// zoom at three times this value.
    /// </summary>
    [SerializeField]
    private float m_originSizeX;
    [SerializeField]
    private float m_originSizeY;

    /// <summary>
    /// The negated x of the panel's local position, which serves as the photo's home x. Every
    /// horizontal limit is measured from it.
    /// </summary>
    [SerializeField]
    private float m_picPosX;

    [SerializeField]
    private float m_picPosY;

    /// <summary>
    /// Set by OnDrag and cleared in OnDragFinished, so a pinch cannot start Zooming while the panel
    /// is mid-swipe.
    /// </summary>
    [SerializeField]
    private bool m_IsDraggingPanel = false;

    /// <summary>
    /// Running positions tracked while the photo is pushed past a wide photo's limits. They are
    /// reset to the limits whenever the scale changes and after a bounce-back tween.
    /// </summary>
    [SerializeField]
    private float m_tempLeftOffset;

    [SerializeField]
    private float m_tempRightOffset;

    /// <summary>
    /// Copies used only when the photo is narrower than 800.
    /// </summary>
    [SerializeField]
    private float m_tempLeftOffset2;

    [SerializeField]
    private float m_tempRightOffset2;

    [SerializeField]
    private float m_dampFactor;

    [SerializeField]
    private float m_deltaMag = 1f;


    /// <summary>
    /// Time of the last single-touch Began. It stays -1 until the first one.
    /// </summary>
    [SerializeField]
    private float m_touchTime = -1f;


    [SerializeField]
    private Vector2 m_dragPos = new Vector2(0f, 0f);

    FriendsBlogPhotoPreviewView m_photoView;
    Touch touchZero = new Touch();
    Touch touchOne = new Touch();
    Vector2 touchZeroPrev = new Vector2();
    Vector2 touchOnePrev = new Vector2();
    /// <summary>
    /// These defaults are overwritten in OnEnable.
    /// </summary>
    float m_motionFactor = 3.5f;
    float m_scaleFactor = 1.07f;

    ZoomingMode m_mode;

    [SerializeField]
    public ZoomingMode M_Mode
    {
        get { return m_mode; }
        set { m_mode = value; }
    }

    public enum ZoomingMode
    {
        Normal,
        Zooming
    } 

    public void OnEnable()
    {
        m_centerOnChild.onFinished += OnDragFinished;
        m_draggablePanel.onDrag += OnDrag;
        // Both factors grow with screen width relative to 800. At 1600 pixels wide, the motion
        // factor is 7 and the scale factor is 1.09.
        m_motionFactor = 3.5f * (Screen.width / 800f);
        m_scaleFactor = 1.07f + 0.01f * (Screen.width / 800f);
    }

    /// <summary>
    /// Removes the handlers added in OnEnable, so each enable leaves exactly one subscription.
    /// </summary>
    public void OnDisable()
    {
        m_centerOnChild.onFinished -= OnDragFinished;
        m_draggablePanel.onDrag -= OnDrag;
    }

    void Awake()
    {
        // Components on the same object replace any inspector references. The photo view is looked
        // up in the parents.
        m_draggablePanel = GetComponent<UIDraggablePanel>();
        m_centerOnChild = GetComponent<UICenterOnChild>();
        m_photoView = GetComponentInParent<FriendsBlogPhotoPreviewView>();
    }

    void Start()
    {
        // Runs after Awake has fetched m_centerOnChild, capturing the initial home position.
        m_picPosX = -m_centerOnChild.transform.localPosition.x;
        m_picPosY = m_centerOnChild.transform.localPosition.y;
    }

    void Update()
    {
        if (M_Mode == ZoomingMode.Normal && Input.touchCount > 1 && !m_IsDraggingPanel)//调整放大缩小为0mode==1,回复本来状态mode==0
        {
            M_Mode = ZoomingMode.Zooming;
            m_draggablePanel.enabled = false;
            // Scale before the first pinch frame, used for snap-back and for the three-times cap.
            m_originSizeX = m_centerOnChild.centeredObject.transform.localScale.x;
            m_originSizeY = m_centerOnChild.centeredObject.transform.localScale.y;
        }
    }

    void LateUpdate()
    {
        if (M_Mode == ZoomingMode.Zooming)
        {
            if (Input.touchCount > 1)
            {
                //存储两个触摸点的信息
                touchZero = Input.GetTouch(0);
                touchOne = Input.GetTouch(1);

                // deltaPosition gives each finger's position on the previous frame, so the finger
                // spread can be compared between frames.
                touchZeroPrev = touchZero.position - touchZero.deltaPosition;
                touchOnePrev = touchOne.position - touchOne.deltaPosition;
                float curMag = (touchZero.position - touchOne.position).magnitude;
                float prevMag = (touchZeroPrev - touchOnePrev).magnitude;

                // A frame with no change in spread leaves scale and limits untouched.
                if (curMag - prevMag != 0)
                {

                    // Spreading multiplies the scale by the spread ratio times m_scaleFactor, and
                    // pinching divides the ratio by it. With a factor of 1.08, fingers going from
                    // 100 to 110 apart scale by 1.188; from 110 to 100 they scale by about 0.842.
                    m_centerOnChild.centeredObject.transform.localScale *=
                       curMag - prevMag > 0 ? curMag * m_scaleFactor / prevMag : curMag / (prevMag * m_scaleFactor);


                    m_picHeight = m_centerOnChild.centeredObject.transform.localScale.y;
                    m_picWidth = m_centerOnChild.centeredObject.transform.localScale.x;


                    m_topOffset = -(m_picHeight - 480) / 2f;
                    m_bottomOffet = -m_topOffset;
                    m_leftOffset = -(m_picWidth - 800) / 2f;
                    m_rightOffset = -m_leftOffset;


                    // Tracked positions restart at the new limits, so damping starts at 1 after
                    // every scale change.
                    m_tempLeftOffset = m_leftOffset;
                    m_tempRightOffset = m_rightOffset;

                    m_tempLeftOffset2 = m_leftOffset;
                    m_tempRightOffset2 = m_rightOffset;

                    //限制放大峰值
                    if (m_picHeight > 3 * m_originSizeY || m_picWidth > 3 * m_picWidth)
                    {
                        m_centerOnChild.centeredObject.transform.localScale = new Vector3(3 * m_originSizeX, 3 * m_originSizeY);
                        m_picHeight = m_centerOnChild.centeredObject.transform.localScale.y;
                        m_picWidth = m_centerOnChild.centeredObject.transform.localScale.x;
                        m_topOffset = -(m_picHeight - 480) / 2f;
                        m_bottomOffet = -m_topOffset;
                        m_leftOffset = -(m_picWidth - 800) / 2f;
                        m_rightOffset = -m_leftOffset;


                        m_tempLeftOffset = m_leftOffset;
                        m_tempRightOffset = m_rightOffset;

                        m_tempLeftOffset2 = m_leftOffset;
                        m_tempRightOffset2 = m_rightOffset;
                    }
                }

                // When either finger lifts, a photo smaller than the frame in both dimensions
                // tweens back to its start scale and home position. OnTweenScaleFinished then
                // leaves Zooming. Otherwise, if the photo sits past the vertical limit, it is only
                // moved back to home and stays in Zooming.
                if (touchZero.phase == TouchPhase.Ended || touchOne.phase == TouchPhase.Ended)
                {
                    if (m_picWidth < 800f && m_picHeight < 480)
                    {

                        TweenScale.Begin(m_centerOnChild.centeredObject, 0.1f, new Vector3(m_originSizeX, m_originSizeY));
                        TweenPosition.Begin(m_centerOnChild.centeredObject, 0.1f, new Vector3(m_picPosX, m_picPosY, 0), false, OnTweenScaleFinished);
                    }
                    else if (Mathf.Abs(m_centerOnChild.centeredObject.transform.localPosition.y) > Mathf.Abs(m_topOffset))//上下边界问题
                    {
                        TweenPosition.Begin(m_centerOnChild.centeredObject, 0.1f, new Vector3(m_picPosX, m_picPosY, 0), false, null);
                    }
                }

            }
            else if(Input.touchCount ==1)
            {
                touchZero = Input.GetTouch(0);
                //针对图片加载不出来退出的无奈之举
                if (touchZero.phase == TouchPhase.Began)
                {
                    // A Began followed by an Ended within 0.05 seconds, with zero deltaPosition on
                    // the Ended frame, counts as a tap and closes the enclosing popup.
                    m_touchTime = Time.time;
                }
                else if (touchZero.phase == TouchPhase.Ended)
                {
                    if ((Time.time - m_touchTime) < 0.05f)
                    {
                        if (touchZero.deltaPosition.magnitude == 0)
                        {
                            transform.GetComponentInParent<PopupClose>().Close();
                        }
                    }
                }
                //拖拽
                m_centerOnChild.centeredObject.transform.localPosition += new Vector3(touchZero.deltaPosition.x * m_motionFactor, touchZero.deltaPosition.y * m_motionFactor);
                //图片高度大于480需滑动
                if (m_picHeight > 480)
                {
                    //限制四个顶点的滑动
                    if (m_centerOnChild.centeredObject.transform.localPosition.y < m_topOffset)
                    {
                        // Keeps y between m_topOffset and m_bottomOffet. This also sets z to 0.
                        m_centerOnChild.centeredObject.transform.localPosition = new Vector3(m_centerOnChild.centeredObject.transform.localPosition.x, m_topOffset, 0);
                    }
                    if (m_centerOnChild.centeredObject.transform.localPosition.y > m_bottomOffet)
                    {
                        m_centerOnChild.centeredObject.transform.localPosition = new Vector3(m_centerOnChild.centeredObject.transform.localPosition.x, m_bottomOffet, 0);
                    }
                }
                //图片宽度大于800需滑动
                if (m_picWidth > 800)
                {

                    // The photo has been pushed left past its limit. Damping shrinks as the
                    // tracked position drifts beyond m_leftOffset. With a limit of -200 and a
                    // tracked position of -400, damping is 1 - 200/266, about 0.25.
                    if (m_centerOnChild.centeredObject.transform.localPosition.x < m_leftOffset + m_picPosX)
                    {
                        m_dampFactor = 1 - Mathf.Abs((m_leftOffset - m_tempLeftOffset) / m_criticalVal);

                        // Damping falls to 0.1 after about 239 units of overshoot. If the current
                        // photo index is not M_PhotoCount, the photo resets instantly and the
                        // panel springs 800 to the left. Recenter runs when the spring finishes,
                        // and the panel is re-enabled.
                        if (m_dampFactor <= 0.1f && m_photoView.M_CurPhotoIndex != m_photoView.M_PhotoCount)
                        {
                            TweenScale.Begin(m_centerOnChild.centeredObject, 0f, new Vector3(m_originSizeX, m_originSizeY));
                            TweenPosition.Begin(m_centerOnChild.centeredObject, 0f, new Vector3(m_picPosX, 0, 0), false, null);
                            Vector3 targetPos = transform.localPosition - new Vector3(800, 0, 0);
                            SpringPanel.Begin(this.gameObject, targetPos, 8).onFinished = delegate () {
                                m_centerOnChild.Recenter();
                            };
                            m_draggablePanel.enabled = true;
                            M_Mode = ZoomingMode.Normal;

                        }
                        else if (touchZero.phase == TouchPhase.Ended)//边界问题
                        {
                            Singleton<LogManager>.instance.DebugLogWarning("Lift my finger while i'm dragging!");
                            // Because the right limit is minus the left limit, this target equals
                            // the left limit plus home. The callback restarts tracking at the
                            // limit.
                            TweenPosition.Begin(m_centerOnChild.centeredObject, 0.1f, new Vector3(-m_rightOffset + m_picPosX, m_centerOnChild.centeredObject.transform.localPosition.y, 0), false, delegate (UITweener x) {
                                m_tempLeftOffset = m_leftOffset;
                            });
                        }
                        else
                        {
                            // Accumulates damped motion: a delta of -10 at factor 7 with damping
                            // 0.5 moves the tracked position by -35. The photo's x is then set
                            // from it, replacing the raw pan above.
                            m_tempLeftOffset += (touchZero.deltaPosition.x * m_motionFactor) * m_dampFactor;
                            m_centerOnChild.centeredObject.transform.localPosition = new Vector3(m_tempLeftOffset + m_picPosX, m_centerOnChild.centeredObject.transform.localPosition.y, 0);
                        }
                    }
                    // Mirror of the left case, with a 0.15 threshold. It requires an index other
                    // than 1 and springs the panel 800 to the right.
                    if (m_centerOnChild.centeredObject.transform.localPosition.x > m_rightOffset + m_picPosX)
                    {
                        Singleton<LogManager>.instance.DebugLogWarning("BIG-----------Previous page------------");
                        m_dampFactor = 1 - Mathf.Abs((m_rightOffset - m_tempRightOffset) / m_criticalVal);

                        if (m_dampFactor <= 0.15f && m_photoView.M_CurPhotoIndex != 1)
                        {
                            TweenScale.Begin(m_centerOnChild.centeredObject, 0f, new Vector3(m_originSizeX, m_originSizeY));
                            TweenPosition.Begin(m_centerOnChild.centeredObject, 0f, new Vector3(m_picPosX, 0, 0), false, null);

                            Vector3 targetPos = transform.localPosition + new Vector3(800, 0, 0);
                            SpringPanel.Begin(this.gameObject, targetPos, 8).onFinished = delegate () {
                                m_centerOnChild.Recenter();
                            };
                            m_draggablePanel.enabled = true;
                            M_Mode = ZoomingMode.Normal;

                        }
                        else if (touchZero.phase == TouchPhase.Ended)//边界问题
                        {
                            Singleton<LogManager>.instance.DebugLogWarning("Lift my finger while i'm dragging!");
                            TweenPosition.Begin(m_centerOnChild.centeredObject, 0.1f, new Vector3(-m_leftOffset + m_picPosX, m_centerOnChild.centeredObject.transform.localPosition.y, 0), false, delegate (UITweener x) {
                                m_tempRightOffset = m_rightOffset;
                            });
                        }
                        else
                        {
                            m_tempRightOffset += (touchZero.deltaPosition.x * m_motionFactor) * m_dampFactor;
                            m_centerOnChild.centeredObject.transform.localPosition = new Vector3(m_tempRightOffset + m_picPosX, m_centerOnChild.centeredObject.transform.localPosition.y, 0);
                        }
                    }
                }
                else if (m_picWidth < 800)//当图片缩小到直接左右滑动
                {
                    if (m_centerOnChild.centeredObject.transform.localPosition.x > m_leftOffset + m_picPosX)
                    {
                        m_dampFactor = 1 - Mathf.Abs((m_leftOffset - m_tempLeftOffset2) / m_criticalVal);
                        // Same 0.15 threshold and index-1 check as the wide right-edge case,
                        // springing 800 to the right.
                        if (m_dampFactor <= 0.15f && m_photoView.M_CurPhotoIndex != 1)
                        {
                            TweenScale.Begin(m_centerOnChild.centeredObject, 0f, new Vector3(m_originSizeX, m_originSizeY));
                            TweenPosition.Begin(m_centerOnChild.centeredObject, 0f, new Vector3(m_picPosX, 0, 0), false, null);

                            Vector3 targetPos = transform.localPosition + new Vector3(800, 0, 0);
                            SpringPanel.Begin(this.gameObject, targetPos, 8).onFinished = delegate () {
                                m_centerOnChild.Recenter();
                            };
                            m_draggablePanel.enabled = true;
                            M_Mode = ZoomingMode.Normal;
                        }
                        else if (touchZero.phase == TouchPhase.Ended)//边界问题
                        {
                            Singleton<LogManager>.instance.DebugLogWarning("Lift my finger while i'm dragging!");
                            TweenPosition.Begin(m_centerOnChild.centeredObject, 0.1f, new Vector3(m_picPosX + m_tempLeftOffset, m_centerOnChild.centeredObject.transform.localPosition.y, 0), false, delegate (UITweener x) {
                                m_tempLeftOffset2 = m_leftOffset;
                            });
                        }
                        else
                        {
                            m_tempLeftOffset2 += (touchZero.deltaPosition.x * m_motionFactor) * m_dampFactor;
                            m_centerOnChild.centeredObject.transform.localPosition = new Vector3(m_tempLeftOffset2 + m_picPosX, m_centerOnChild.centeredObject.transform.localPosition.y, 0);
                        }
                    }
                    if (m_centerOnChild.centeredObject.transform.localPosition.x < m_rightOffset + m_picPosX)
                    {
                        Singleton<LogManager>.instance.DebugLogWarning("SMALL  next page");
                        m_dampFactor = 1 - Mathf.Abs((m_rightOffset - m_tempRightOffset2) / m_criticalVal);
                        // Requires that the index is not M_PhotoCount, then springs 800 to the
                        // left.
                        if (m_dampFactor <= 0.15f && m_photoView.M_CurPhotoIndex != m_photoView.M_PhotoCount)
                        {
                            TweenScale.Begin(m_centerOnChild.centeredObject, 0f, new Vector3(m_originSizeX, m_originSizeY));
                            TweenPosition.Begin(m_centerOnChild.centeredObject, 0f, new Vector3(m_picPosX, 0, 0), false, null);

                            Vector3 targetPos = transform.localPosition - new Vector3(800, 0, 0);
                            SpringPanel.Begin(this.gameObject, targetPos, 8).onFinished = delegate () {
                                m_centerOnChild.Recenter();
                            };
                            m_draggablePanel.enabled =true;
                            M_Mode = ZoomingMode.Normal;
                        }
                        else if (touchZero.phase == TouchPhase.Ended)//边界问题
                        {
                            Singleton<LogManager>.instance.DebugLogWarning("Lift my finger while i'm dragging!");
                            TweenPosition.Begin(m_centerOnChild.centeredObject, 0.1f, new Vector3(m_picPosX + m_tempRightOffset, m_centerOnChild.centeredObject.transform.localPosition.y, 0), false, delegate (UITweener x) {
                                m_tempRightOffset2 = m_rightOffset;
                            });
                        }
                        else
                        {
                            m_tempRightOffset2 += (touchZero.deltaPosition.x * m_motionFactor) * m_dampFactor;
                            m_centerOnChild.centeredObject.transform.localPosition =new Vector3(m_tempRightOffset2 + m_picPosX, m_centerOnChild.centeredObject.transform.localPosition.y, 0);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks a panel drag in progress and returns true.
    /// </summary>
    bool OnDrag(Vector3 v)
    {
        if (!m_IsDraggingPanel)
        {
            m_IsDraggingPanel = true;
        }
        return true;
    }

    /// <summary>
    /// Runs once centring settles on a photo. It refreshes the cached size and home position from
    /// the centring component's own transform and clears the drag flag, so a new pinch can enter
    /// Zooming.
    /// </summary>
    void OnDragFinished()
    {

        m_picWidth = m_centerOnChild.transform.localScale.x;

        m_picHeight = m_centerOnChild.transform.localScale.y;

        m_picPosX = -m_centerOnChild.transform.localPosition.x;
        m_picPosY = m_centerOnChild.transform.localPosition.y;

        m_IsDraggingPanel = false;
    }

    /// <summary>
    /// Called when the snap-back position tween ends. It caches the restored size, returns to
    /// Normal and hands dragging back to the panel.
    /// </summary>
    void OnTweenScaleFinished(UITweener tween)
    {
        m_picHeight = m_centerOnChild.centeredObject.transform.localScale.y;
        m_picWidth = m_centerOnChild.centeredObject.transform.localScale.x;

        M_Mode = ZoomingMode.Normal;
        m_draggablePanel.enabled = true;
    }
}
