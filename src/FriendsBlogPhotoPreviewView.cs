/*
 * Shows a dragged, horizontal carousel of friend-blog photos by recycling a fixed pool of photo
 * widgets over a longer list of photo names. InitPhotos chooses which photo the first widget shows
 * and where the strip starts, so that the chosen photo sits at x = 0, then loads each widget
 * through SetImg. While the panel is dragged, RefreshPages advances the current index and moves
 * the widget furthest behind to the far end with a new photo. OnFinished resyncs the indices once
 * centering settles. m_DataWidgetIndexMapping ties each widget to its data index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

public class FriendsBlogPhotoPreviewView : BaseView
{

    [SerializeField]
    private UICenterOnChild m_CenterOnGrid;
    [SerializeField]
    private UIPhoto[] m_Photos;
    /// <summary>
    /// Loading markers, one per photo widget, kept at the same x as their photo and one unit in
    /// front (z = -1).
    /// </summary>
    [SerializeField]
    private Transform[] m_loading;
    [SerializeField]
    private UILabel m_LblPage;
    [SerializeField]
    private UISprite m_LeftSprite;
    [SerializeField]
    private UISprite m_RightSprite;
    [SerializeField]
    private float m_CellWidth = 800f;
    [SerializeField]
    private float m_CellHeight = 480f;
    private UIPanel m_curPanel = null;
    private bool m_IsDragging = false;
    /// <summary>
    /// Set in InitPhotos to pool size / 2 + 1, so 3 for 5 widgets; it bounds how far the current
    /// photo sits from the strip's first widget and which widget gets recycled.
    /// </summary>
    private int m_HalfCount = 0;
    private int m_CurPhotoIndex = 0;
    private int m_CurWidgetIndex = 0;
    private List<string> m_PhotoNames;  
    private bool m_IsDragLeft = false;

    /// <summary>
    /// Number of widgets that actually hold a photo; all widget-index wrapping is done modulo this
    /// value.
    /// </summary>
    private int m_ValidCount = 0;
    private List<int> m_DataWidgetIndexMapping;


    /// <summary>
    /// One-based position of the current photo, matching the page label.
    /// </summary>
    public int M_CurPhotoIndex
    {
        get
        {
            return m_CurPhotoIndex + 1;
        }
    }

    public int M_PhotoCount
    {
        get
        {
            return m_PhotoNames.Count;
        }
    }

    void Awake()
    {
        // The OPEN event hands this view to its listeners, which the preview controller uses as
        // its view; every photo tap is routed to close.
        m_CenterOnGrid.DraggablePanel.onDrag += OnDrag;
        m_CenterOnGrid.onFinished += OnFinished;
        m_curPanel = m_CenterOnGrid.DraggablePanel.panel;

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGPREVIEW_VIEW_OPEN, this);
        foreach (UIPhoto photo in m_Photos)
        {
            UIEventListener.Get(photo.gameObject).onClick = close;
        }
    }


    void close(GameObject go)
    {
        // A tap while zoomed or with more than one finger down is ignored, so pinching does not
        // close the preview.
        if (go.GetComponentInParent<Zooming>().M_Mode == Zooming.ZoomingMode.Zooming || Input.touchCount > 1)
        {
            return;
        }
        GetComponent<PopupClose>().Close();
    }

    void OnDestroy()
    {
        m_CenterOnGrid.DraggablePanel.onDrag -= OnDrag;
        m_CenterOnGrid.onFinished -= OnFinished;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGPREVIEW_VIEW_CLOSE);
    }


    public void InitPhotos(string photoUrl, int photoIndex, List<string> photosDataValue)
    {
        m_PhotoNames = photosDataValue;
        m_CurPhotoIndex = photoIndex;
        m_HalfCount = m_Photos.Length / 2 + 1;


        int photoWidgetCount = m_Photos.Length;
        int photoDataCount = m_PhotoNames.Count;
        m_ValidCount = photoWidgetCount;
        m_DataWidgetIndexMapping = new List<int>();
        for (int i = 0; i < m_ValidCount; i++)
        {
            m_DataWidgetIndexMapping.Add(0);
        }

        // position is the x of widget 0 and startIndex is the data index it shows; widget i sits
        // at position + i * m_CellWidth.
        int position = 0,
            startIndex = photoIndex;

        // Trace with 5 widgets, cell width 800 and 10 photos: index 2 gives position -1600 and
        // start 0; index 5 gives -1600 and start 3 (photos 3..7); index 8 gives leftCount 3,
        // position -2400 and start 5 (photos 5..9). In each case the chosen photo lands at x = 0.
        if (photoIndex <= 0)
        {

        }
        else if (photoIndex <= m_HalfCount - 1)
        {
            position = -photoIndex * (int)m_CellWidth;
            startIndex = 0;
        }
        else if (photoIndex + m_HalfCount < photoDataCount)
        {
            position = -(m_HalfCount - 1) * (int)m_CellWidth;
            startIndex = photoIndex - m_HalfCount + 1;
        }
        else
        {
            // Near the end of the list the window shifts left so it stays full; leftCount is how
            // many widgets precede the current one, and with too few earlier photos the window
            // starts at 0 instead.
            int leftCount = m_HalfCount - 1 + photoIndex + m_HalfCount - photoDataCount;
            if (photoIndex - leftCount >= 0)
            {
                position = -(leftCount) * (int)m_CellWidth;
                startIndex = photoIndex - leftCount;
            }
            else
            {
                position = -photoIndex * (int)m_CellWidth;
                startIndex = 0;
            }
        }

        for (int i = 0; i < m_Photos.Length; i++)
        {
            m_Photos[i].M_DownFilePath = photoUrl;

            // Widgets with no photo to show are shrunk to zero scale and dropped from
            // m_ValidCount.
            if (i + startIndex < m_PhotoNames.Count)
            {
                SetImg(i, startIndex + i, m_loading[i].gameObject);

                //设置Grid位置
                m_Photos[i].cachedTransform.localScale = new Vector3(m_CellWidth, m_CellHeight, 1f);
                m_Photos[i].cachedTransform.localPosition = new Vector3(position + i * m_CellWidth, 0f, 0f);
                m_loading[i].localPosition = new Vector3(position + i * m_CellWidth, 0f, -1f);
            }
            else
            {
                //设置Grid位置
                m_Photos[i].cachedTransform.localScale = Vector3.zero;
                m_Photos[i].cachedTransform.localPosition = Vector3.zero;
                m_loading[i].localPosition = new Vector3(0f, 0f, -1f);
                m_ValidCount--;
            }
            if (i + startIndex == m_CurPhotoIndex)
            {
                m_CurWidgetIndex = i;
            }
        }

        m_LblPage.text = (m_CurPhotoIndex + 1) + "/" + m_PhotoNames.Count;
        m_LeftSprite.opaque = false;
        m_RightSprite.opaque = false;
    }


    /// <summary>
    /// Sizes a loaded photo in three steps. It sets the photo to its pixel size, then scales it by
    /// the factor that fits its bounds within the screen. If it is still wider than a cell it
    /// shrinks again, keeping the aspect ratio, so a fitted 1000 x 600 with cell width 800 becomes
    /// 800 x 480.
    /// </summary>
    private void FinishLoadFullTexture(UIPhoto photoTexture)
    {
        int textureWidth = photoTexture.mainTexture.width;
        int textureHeight = photoTexture.mainTexture.height;


        Transform photoTransform = photoTexture.transform;
        // Walks up to the nearest UIRoot ancestor, or to the topmost transform if none has one, so
        // the bounds are measured in that space.
        Transform parentTransform = photoTransform;
        //get the UIRoot which contains the photo
        while (parentTransform.parent != null)
        {
            parentTransform = parentTransform.parent;
            if (parentTransform.GetComponent<UIRoot>() != null)
            {
                break;
            }
        }

        photoTransform.localScale = new Vector3(textureWidth, textureHeight, photoTransform.localScale.z);
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(parentTransform, photoTransform, true, false);
        float scale = Mathf.Min(Screen.width / bounds.size.x, Screen.height / bounds.size.y);

        float currentWidth = textureWidth * scale;
        float currentHeight = textureHeight * scale;

        if (currentWidth > m_CellWidth)
        {
            float compareScale = m_CellWidth / currentWidth;
            currentWidth = currentWidth * compareScale;
            currentHeight = currentHeight * compareScale;
        }

        photoTransform.localScale = new Vector3(currentWidth, currentHeight, photoTransform.localScale.z);
        Singleton<LogManager>.instance.DebugLog("local scale" + photoTransform.localScale);
    }


    bool OnDrag(Vector3 delta)
    {
        m_IsDragging = true;
        RefreshPages();
        return true;
    }

    /// <summary>
    /// If the centered widget differs from the tracked one, its mapped data index becomes current
    /// and the widget index moves by the same difference. For example, with widget 1 showing photo
    /// 1 and the centered widget showing photo 3, the difference is 2 and the new widget index is
    /// 3.
    /// </summary>
    private void OnFinished()
    {
        RefreshPages();

        m_IsDragging = false;
        if (m_CenterOnGrid.centeredObject != m_Photos[m_CurWidgetIndex].gameObject)
        {
            for (int i = 0; i < m_Photos.Length; i++)
            {
                if (m_Photos[i].gameObject == m_CenterOnGrid.centeredObject)
                {
                    int diff = m_DataWidgetIndexMapping[i] - m_CurPhotoIndex;
                    m_CurPhotoIndex = m_DataWidgetIndexMapping[i];
                    m_CurWidgetIndex = (m_CurWidgetIndex + diff + m_ValidCount) % (m_ValidCount);
                    m_LblPage.text = (m_CurPhotoIndex + 1) + "/" + m_PhotoNames.Count;
                    break;
                }
            }
        }
    }


    private void Update()
    {

    }

    /// <summary>
    /// Does nothing unless a drag is in progress; the panel is looked up again if Awake could not
    /// get it.
    /// </summary>
    void RefreshPages()
    {
        if (m_curPanel == null)
        {
            m_curPanel = m_CenterOnGrid.DraggablePanel.panel;
        }
        if (m_curPanel == null)
        {
            return;
        }

        if (m_IsDragging == true)
        {
            // With 5 widgets removeCount is 2 and m_HalfCount is 3.
            int removeCount = m_Photos.Length - m_HalfCount;
            int validCount = m_ValidCount;
            int datacount = m_PhotoNames.Count;
            if (m_CenterOnGrid.DraggablePanel.IsDragLeft() == true)
            {
                m_IsDragLeft = true;
                if (m_Photos[m_CurWidgetIndex].cachedTransform.localPosition.x + m_CellWidth * 0.8f < m_curPanel.clipRange.x)
                {
                    if (m_CurPhotoIndex + 1 < datacount)
                    {
                        m_CurWidgetIndex = (m_CurWidgetIndex + 1) % (validCount);
                        m_CurPhotoIndex++;
                    }
                    // Recycles only when photos exist m_HalfCount behind and removeCount ahead.
                    // Trace with 5 widgets over 10 photos, starting at photo 0: reaching photo 3
                    // in widget 3 picks widget (3 - 3 + 5) % 5 = 0, which showed photo 0. That
                    // widget loads photo 5 and moves 5 cells right, just past widget 4.
                    if (((m_CurPhotoIndex - m_HalfCount) >= 0) && (m_CurPhotoIndex + removeCount) < datacount)
                    {
                        int removeorderIndex = (m_CurWidgetIndex - m_HalfCount + validCount) % (validCount);
                        SetImg(removeorderIndex, m_CurPhotoIndex + removeCount, m_loading[removeorderIndex].gameObject);
                        m_Photos[removeorderIndex].cachedTransform.localPosition += new Vector3(m_CellWidth * validCount, 0f);
                        m_loading[removeorderIndex].localPosition += new Vector3(m_CellWidth * validCount, 0f);
                    }
                }

            }
            else
            {
                m_IsDragLeft = false;
                if (m_Photos[m_CurWidgetIndex].cachedTransform.localPosition.x > m_curPanel.clipRange.x + m_curPanel.clipRange.w)
                {
                    if (m_CurPhotoIndex > 0)
                    {
                        m_CurWidgetIndex = (m_CurWidgetIndex - 1 + validCount) % (validCount);
                        m_CurPhotoIndex--;
                    }
                    // Mirror of the left-drag case: the widget m_HalfCount ahead takes photo
                    // current - removeCount and moves validCount cells left.
                    if (((m_CurPhotoIndex + m_HalfCount) < datacount) && (m_CurPhotoIndex - removeCount) >= 0)
                    {
                        int removeorderIndex = (m_CurWidgetIndex + m_HalfCount + validCount) % (validCount);
                        SetImg(removeorderIndex, m_CurPhotoIndex - removeCount, m_loading[removeorderIndex].gameObject);
                        m_Photos[removeorderIndex].cachedTransform.localPosition -= new Vector3(m_CellWidth * validCount, 0f);
                        m_loading[removeorderIndex].localPosition -= new Vector3(m_CellWidth * validCount, 0f);
                    }
                }

            }
            m_LblPage.text = (m_CurPhotoIndex + 1) + "/" + datacount;
        }
    }

    /// <summary>
    /// The loading marker stays visible until the request ends; success fits the photo, and failure
    /// resets it to one cell's size.
    /// </summary>
    private void LoadPic(UIPhoto photo, string photoName, GameObject load)
    {
        load.SetActive(true);
        photo.SetTextureName(photoName, delegate()
        {
            FinishLoadFullTexture(photo);
            load.SetActive(false);
        }, delegate()
        {
            load.SetActive(false);
            photo.cachedTransform.localScale = new Vector3(m_CellWidth, m_CellHeight, 0f);
        }, false);
    }

    /// <summary>
    /// Records the widget-to-data mapping first, which OnFinished relies on. A full image already
    /// in the local FriendImage folder is loaded directly. Otherwise a local "_s" thumbnail is
    /// shown first and the full image is requested after it loads or fails; with neither file, the
    /// full image is requested straight away.
    /// </summary>
    private void SetImg(int photoIndex, int dataIndex, GameObject load)
    {
        UIPhoto photo = m_Photos[photoIndex];

        m_DataWidgetIndexMapping[photoIndex] = dataIndex;

        string photoName = m_PhotoNames[dataIndex];
        string FRIENDIMAGE_PATH = VersionConfig.GetBasePath() + "FriendImage/";
        string orgPhotoPath = FRIENDIMAGE_PATH + photoName;     
        string miniPhotoPath = FRIENDIMAGE_PATH + photoName + "_s";

        if (File.Exists(orgPhotoPath))
        {
            LoadPic(photo, photoName, load);
        }
        else if (File.Exists(miniPhotoPath))
        {
            photo.SetTextureName(photoName + "_s", delegate()
            {
                FinishLoadFullTexture(photo);
                LoadPic(photo, photoName, load);
            }, delegate()
            {
                LoadPic(photo, photoName, load);
            }, false);
        }
        else
        {
            LoadPic(photo, photoName, load);
        }
    }

    /// <summary>
    /// Keeps recycling widgets each frame after release until OnFinished clears m_IsDragging.
    /// </summary>
    void LateUpdate()
    {
        RefreshPages();
    }

    private void OnPhotoSaveClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGPREVIEW_SAVE_CLICK);
    }
}
