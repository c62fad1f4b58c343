/*
 * Builds a paged, horizontally dragged grid of emoji for the selected pack, and keeps a saved list
 * of recently chosen emoji. On Awake it wires the panel callbacks and reads the equipped packs
 * from the bag, sorted with the most recently used first and with fixed codes placed in front. It
 * then loads the recent list from file and renders the pack used last. RefreshEmojiPack creates
 * one NGUIHTML item per emoji, waits for any sprite atlases still loading, and then
 * OnAllEmojiLoadFinished removes the previous pack's items, lays the new ones out page by page,
 * sizes the drag canvas and rebuilds the page dots. When a drag ends, the panel springs to the
 * nearest page; clicking an emoji raises an event, updates the recent list and closes the popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;


/// <summary>
/// 聊天表情面板
/// </summary>
public class ChatEmojiBoard : MonoBehaviour, IDataCollection
{
    /// <summary>
    /// Always queues every selection and applies them one after another once the current page is
    /// finished; BaseOnLast (the default branch) rebuilds at once, and the stale-build check in
    /// RefreshEmojiPack discards any build that was overtaken before its atlases loaded.
    /// </summary>
    public enum SwitchMethod
    {
        Always,
        BaseOnLast,
    }
    /// <summary>
    /// SpringAndMomentum moves the snap target against the panel's remaining momentum before the
    /// nearest page is picked; Spring uses only the position where the drag ended.
    /// </summary>
    public enum RecenterEffect
    {
        Spring,
        SpringAndMomentum,
    }

    /// <summary>
    /// Name of the child looked up under the emoji panel when emojiDragCanvas is not assigned in
    /// the inspector.
    /// </summary>
    private const string DEFAULT_CANVAS_NODE = "Canvas";

    private Action dataChanged;

    /// <summary>
    ///     广播数据变化。
    /// </summary>
    public Action DataChanged
    {
        get { return dataChanged; }
        set { dataChanged = value; }
    }

    /// <summary>
    /// 面板。
    /// 承载下方拖拽画布，导致位置偏移和缩放比例问题。
    /// 
    /// </summary>
    [SerializeField]
    private UIExtendDataView packDataView;

    /// <summary>
    /// 可拖拽面板。
    /// 承载表情内容。
    /// </summary>
    [SerializeField]
    private UIDraggablePanel emojiDraggalbePanel;

    /// <summary>
    /// 表情背景。
    /// 用作拖拽。
    /// </summary>
    [SerializeField]
    private UISprite emojiDragCanvas;

    /// <summary>
    /// Template dot cloned once per page; its measured width plus scrollDotPadding gives the
    /// spacing between dots.
    /// </summary>
    [SerializeField]
    private UICheckbox emojiScrollDot;

    [SerializeField]
    private int scrollDotPadding;

    [SerializeField]
    private SwitchMethod switchMethod = SwitchMethod.BaseOnLast;

    [SerializeField]
    private RecenterEffect recenterEffect = RecenterEffect.SpringAndMomentum;

    /// <summary>
    /// When false, OnDragFinished moves the snap target a quarter of the clip width against the
    /// drag direction, so a short swipe can still reach the next page.
    /// </summary>
    [SerializeField]
    private bool recenterIngoreTouchDelta = true;


    /// <summary>
    /// Index into m_PackCodes of the selected pack; writing selectIndex changes it without
    /// rebuilding the grid.
    /// </summary>
    private int m_PackCodeIndex;
    /// <summary>
    /// Pack whose grid is currently laid out. It is set only after that pack's atlases have loaded,
    /// and OnDestroy stores it in ChatManager when it is positive.
    /// </summary>
    private int m_PackCode;
    private List<int> m_EmojiPack;

    /// <summary>
    /// true表示正忙，false表示空闲
    /// </summary>
    private bool m_PackPageChanging;

    private List<UISprite> m_Sprites;
    private List<UISprite> m_SpritesMoving;

    /// <summary>
    /// m_NGUIHtmls holds the items of the newest build; m_NGUIHtmlsMoving holds the previous pack's
    /// items, which stay visible until the new pack is ready.
    /// </summary>
    private List<NGUIHTML> m_NGUIHtmls;
    private List<NGUIHTML> m_NGUIHtmlsMoving;

    /// <summary>
    /// One dot per page, in page order, so a page index is also a dot index.
    /// </summary>
    private List<UICheckbox> m_ScrollDots;
    private float m_dotSize;

    private UIPanel m_EmojiPanel;
    private PopupClose m_PopupClose;

    /// <summary>
    /// Pack codes in display order; the packDataView data index and m_PackCodeIndex both index into
    /// this list.
    /// </summary>
    private List<int> m_PackCodes = new List<int>();
    /// <summary>
    /// Pending pack indices, used only in SwitchMethod.Always.
    /// </summary>
    private Queue<int> m_PackQueue = new Queue<int>();


    public int count
    {
        get { return m_PackCodes.Count; }
    }

    public int capacity
    {
        get { return count; }
    }

    public int selectIndex
    {
        get { return m_PackCodeIndex; }
        set { m_PackCodeIndex = value; }
    }

    /// <summary>
    /// Returns false: the pack list is built completely in OnInitData and nothing more is loaded
    /// here.
    /// </summary>
    public bool FillData()
    {
        return false;
    }

    public object GetDataValueAt(int index)
    {
        return index < count ? Singleton<ChatEmojiPackModel>.instance[m_PackCodes[index]] : null;
    }

    /// <summary>
    /// Counts from the end. With 5 packs, lastIndex 0 gives index 4, lastIndex 4 gives index 0, and
    /// lastIndex 5 gives -1, which returns null.
    /// </summary>
    public object GetLastDataValueAt(int lastIndex)
    {
        int index = count - lastIndex - 1;
        return index < 0 ? null : GetDataValueAt(index);
    }

    #region unity method

    /// <summary>
    /// Components must be wired before the data, because OnInitData ends in RefreshEmojiPack, which
    /// needs m_EmojiPanel and emojiDragCanvas.
    /// </summary>
    void Awake()
    {
        OnInitComponent();
        OnInitData();
    }

    /// <summary>
    /// Stores the displayed pack so the next board opens on it through the lookup in OnInitData; 0
    /// means no pack finished loading.
    /// </summary>
    void OnDestroy()
    {
        if (m_PackCode > 0)
        {
            Singleton<ChatManager>.instance.usingEmojiPack = m_PackCode;
        }
    }

    #endregion

    #region init

    /// <summary>
    /// Resolves the clipping panel and drag canvas, hooks the drag and scroll callbacks, and
    /// measures the dot template.
    /// </summary>
    private void OnInitComponent()
    {
        m_EmojiPanel = emojiDraggalbePanel.panel;
        if (m_EmojiPanel == null)
        {
            m_EmojiPanel = emojiDraggalbePanel.GetComponent<UIPanel>();
        }
        emojiDraggalbePanel.onDragFinished = OnDragFinished;
        emojiDraggalbePanel.onHorizontalScrollChange = OnHorizontalScrollChange;

        if (emojiDragCanvas == null)
        {
            emojiDragCanvas = m_EmojiPanel.cachedTransform.FindChild(DEFAULT_CANVAS_NODE).GetComponent<UISprite>();
        }
        // A TopLeft pivot makes the canvas localPosition its top-left corner, which the layout
        // uses as the origin for every slot. The collider lets a drag that starts on empty space
        // move the panel.
        emojiDragCanvas.autoMakePixelPerfect = false;
        emojiDragCanvas.pivot = UIWidget.Pivot.TopLeft;
        NGUITools.AddWidgetCollider(emojiDragCanvas.gameObject);
        
        m_PopupClose = GetComponent<PopupClose>();

        packDataView.ItemSelected += HandleEmojiPackSelected;
        if (emojiScrollDot != null)
        {
            // The dot width is measured once here and reused for every rebuild of the dots.
            Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(emojiScrollDot.transform);
            m_dotSize = bound.size.x;
        }
    }

    private void OnInitData()
    {
        BagData bagData = DataShortcut.M_BagData;

        // Only items whose equipped flag is exactly 1 become selectable packs.
        List<int> packCodes = bagData.GetItemcodesByType(18, 5);
        foreach (int code in packCodes)
        {
            BagInformation bagInfoData = bagData.GetBagInfoByItemcode(code);
            if(bagInfoData.GetEquiped() == 1)
                 m_PackCodes.Add(code);
        }

        // The comparison is negated, so packs with a larger M_UseTime, the most recently used,
        // come first.
        m_PackCodes.Sort((x, y) =>
        {
            BagInformation xb = bagData.GetBagInfoByItemcode(x);
            BagInformation yb = bagData.GetBagInfoByItemcode(y);
            return -xb.M_UseTime.CompareTo(yb.M_UseTime);
        });
        // Fixed codes go ahead of the sorted packs: 740001 at index 0, 740000 at index 1, and
        // 740002 at index 2 for members only.
        m_PackCodes.Insert(0, 740001);
        m_PackCodes.Insert(1, 740000);

        if (DataShortcut.GetMyDetail().M_Membership > 0)//自己是vip
        {
            m_PackCodes.Insert(2, 740002);
        }

        // The saved recent list is loaded into ChatEmojiModel before the first pack is rendered.
        OnInitOftenEmoji();

        // Opens on the pack used last; if that code is not in the list, index 0 is used.
        int selectCode = Singleton<ChatManager>.instance.usingEmojiPack;
        int selectIndex = m_PackCodes.IndexOf(selectCode);
        m_PackCodeIndex = selectIndex == -1 ? 0 : selectIndex;

        RefreshEmojiPack(m_PackCodeIndex);
    }

    void OnInitOftenEmoji()
    {
        // The file holds codes joined by '|'. Empty entries are dropped, and each code is appended
        // at the current end of the model's list, so file order is kept; int.Parse throws on an
        // entry that is not a number. If the file is missing, an empty one is created.
        if (File.Exists(VersionConfig.GetMyOftenEmojiFileName()))
        {
            string codeString = WebFileUtil.ReadStringFromFile(VersionConfig.GetMyOftenEmojiFileName());
            string[] codeArray = codeString.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (codeArray.Length > 0 || codeArray != null)
            {
                for (int i = 0; i < codeArray.Length; i++)
                {
                    Singleton<ChatEmojiModel>.instance.AddOftenEmojiCode(int.Parse(codeArray[i]), Singleton<ChatEmojiModel>.instance.GetOftenEmojiCodes().Count);
                }
            }
        }
        else
        {
            WebFileUtil.SavaStringToFile(string.Empty, VersionConfig.GetMyOftenEmojiFileName());
        }
    }

    /// <summary>
    /// dataIndex is an index into m_PackCodes, not a pack code.
    /// </summary>
    private void HandleEmojiPackSelected(int cellIndex, int dataIndex, string message)
    {
        switch (switchMethod)
        {
            case SwitchMethod.Always:
                m_PackQueue.Enqueue(dataIndex);
                RefreshEmojiPack();
                break;

            default:
                RefreshEmojiPack(dataIndex);
                break;
        }
    }

    /// <summary>
    /// Takes one queued index only while no rebuild is running. OnAllEmojiLoadFinished calls this
    /// again when it finishes, so the queue drains one pack at a time.
    /// </summary>
    private void RefreshEmojiPack()
    {
        if (!m_PackPageChanging && m_PackQueue.Count > 0)
        {
            int packCodeIndex = m_PackQueue.Dequeue();

            RefreshEmojiPack(packCodeIndex);
        }
    }

    /// <summary>
    /// Sets the busy flag, which only OnAllEmojiLoadFinished clears, then builds a fresh item set
    /// for the pack at packCodeIndex.
    /// </summary>
    private void RefreshEmojiPack(int packCodeIndex)
    {
        m_PackPageChanging = true;

        int packCode = m_PackCodes[packCodeIndex];
        List<int> emojiPack = Singleton<ChatEmojiModel>.instance.GetEmojiPack(packCode);

        // If old items are still waiting for removal, an earlier build never finished; that
        // unfinished build is destroyed and the older visible items stay. Otherwise the current
        // items become the ones to remove later.
        if (m_NGUIHtmlsMoving != null && m_NGUIHtmlsMoving.Count > 0)
        {
            MoveNGUIHtmls(m_NGUIHtmls);
        }
        else
        {
            m_NGUIHtmlsMoving = m_NGUIHtmls;
        }
        // The identity of this new list also works as the token checked in onAtlasLoadFinished.
        m_NGUIHtmls = new List<NGUIHTML>();

        ChatEmojiPackInfo emojiPackInfo = Singleton<ChatEmojiPackModel>.instance[packCode];

        int softSize = emojiPackInfo.uiSize;

        Vector3 initPosition;
        {
            Vector3 dragCanvasPosition = emojiDragCanvas.cachedTransform.localPosition;
            // New items wait at this position until OnAllEmojiLoadFinished gives them their grid
            // slots.
            initPosition = new Vector3(dragCanvasPosition.x, 9999);
        }

        List<UISprite> loadingSprites = new List<UISprite>();

        for (int i = 0; i < emojiPack.Count; i++)
        {
            int emojiId = emojiPack[i];

            ChatEmojiInfo emojiInfo = Singleton<ChatEmojiModel>.instance[emojiId];

            // Image markup: the source is the icon folder, then the icon name with stopFrame,
            // drawn as a square softSize wide; a centred name paragraph is added when hasName is
            // set.
            string html = "<img src='" + emojiInfo.icon + "/" + emojiInfo.icon + emojiInfo.stopFrame + "' width=" + softSize + " height=" + softSize + ">";
            if (emojiInfo.hasName)
            {
                html += "<p ALIGN='CENTER'><font size=" + ChatManager.emoji_name_font_size + " color=#323447>" + emojiInfo.name + "</font></p>";
            }

            NGUIHTML nguiHtml = NGUITools.AddChild<NGUIHTML>(emojiDraggalbePanel.gameObject);
            nguiHtml.maxLineWidth = softSize;
            nguiHtml.html = html;
            nguiHtml.transform.localPosition = initPosition;

            // A child sprite with no atlas yet is still loading, and layout must wait for it.
            UISprite uiSprite = nguiHtml.GetComponentInChildren<UISprite>();
            if (uiSprite != null && uiSprite.atlas == null)
            {
                loadingSprites.Add(uiSprite);
            }

            m_NGUIHtmls.Add(nguiHtml);
        }

        // If a later RefreshEmojiPack has replaced m_NGUIHtmls before these atlases finish, the
        // callback returns without committing m_PackCode or m_EmojiPack, so only the newest pack
        // is laid out.
        List<NGUIHTML> builtHtmls = m_NGUIHtmls;
        Action onAtlasLoadFinished = delegate
        {
            if (builtHtmls != m_NGUIHtmls)
            {
                return;
            }
            m_PackCode = packCode;
            m_EmojiPack = emojiPack;
            OnAllEmojiLoadFinished();
        };
        // With nothing to wait for, the layout runs synchronously inside this call.
        if (loadingSprites.Count == 0)
        {
            onAtlasLoadFinished();
        }
        else
        {
            foreach (UISprite uiSprite in loadingSprites)
            {
                // Each load event removes its sprite, and the layout runs once when the last one
                // is gone. A null sprite or a waitingLoad of 0 clears the whole list so the layout
                // is not blocked, and the guard on an empty list stops a second run.
                uiSprite.AtlasLoadFinished += delegate(UISprite loadingSprite)
                {
                    if (loadingSprites.Count == 0)
                    {
                        // 上面处理过，加强健壮
                        return;
                    }

                    // waitingLoad==0，switch new language or other situation.
                    if (loadingSprite == null || SingletonBehaviour<AssetUpdate>.instance.waitingLoad == 0)
                    {
                        loadingSprites.Clear();
                    }
                    else
                    {
                        loadingSprites.Remove(loadingSprite);
                    }

                    if (loadingSprites.Count == 0)
                    {
                        onAtlasLoadFinished();
                    }
                };
            }
        }

    }

    /// <summary>
    /// Replaces the old pack with the committed one: computes the slot sizes from the clip and the
    /// pack's grid, places each item, sizes the drag canvas to all pages, and rebuilds the dots.
    /// </summary>
    void OnAllEmojiLoadFinished()
    {
        // The old pack is destroyed only now, so the panel is never empty while new atlases load.
        MoveNGUIHtmls(m_NGUIHtmlsMoving);

        // The first emoji's hasName decides the name height for the whole pack.
        int nameHeight = 0;
        if (m_EmojiPack.Count > 0)
        {
            int emojiId = m_EmojiPack[0];
            ChatEmojiInfo emojiInfo = Singleton<ChatEmojiModel>.instance[emojiId];
            if (emojiInfo.hasName)
            {
                nameHeight = ChatManager.emoji_name_font_size;
            }
        }

        ChatEmojiPackInfo emojiPackInfo = Singleton<ChatEmojiPackModel>.instance[m_PackCode];

        int clipWidth = (int)m_EmojiPanel.clipRange.z;
        int clipHeight = (int)m_EmojiPanel.clipRange.w;

        int hClipWidth = clipWidth >> 1;
        int hClipHeight = clipHeight >> 1;

        int maxWidth = emojiPackInfo.width;
        int maxHeight = emojiPackInfo.height;

        int softSize = emojiPackInfo.uiSize;

        // Example: a clip of 400 by 200, a 8 by 4 grid, uiSize 40 and a name font of 10 give slots
        // of 50 by 50. Padding is 10 across and 0 down, so the half paddings are 5 and 0.
        int xSlotSize = clipWidth / maxWidth;
        int ySlotSize = clipHeight / maxHeight;

        int xSlotPadding = xSlotSize - softSize;
        int ySlotPadding = ySlotSize - softSize - nameHeight;

        int hxSlotPadding = xSlotPadding >> 1;
        int hySlotPadding = ySlotPadding >> 1;

        // The page count rounds up: 33 emojis with a pageSize of 32 give 2 pages, 32 give 1, and 0
        // give 1, because -1 / 32 truncates to 0.
        int pageSize = maxHeight * maxWidth;
        int pageCount = ((m_EmojiPack.Count - 1) / pageSize) + 1;

        Transform dragCanvasTransform = emojiDragCanvas.cachedTransform;
        Vector3 panelPosition = m_EmojiPanel.cachedTransform.localPosition;
        // The canvas top-left is placed at the clip's top-left after removing the panel's offset,
        // and its x scale spans every page, which gives the draggable area and the range
        // OnDragFinished scans.
        dragCanvasTransform.localPosition = new Vector3(-hClipWidth - panelPosition.x, hClipHeight, dragCanvasTransform.localPosition.z);
        dragCanvasTransform.localScale = new Vector3(clipWidth * pageCount, clipHeight);

        // Pages sit side by side because the column adds page times maxWidth. Example with an 8 by
        // 4 grid and slot 50: item 35 is on page 1, inner index 3, row 0, column 11, so x =
        // canvas.x + 5 + 550.
        for (int overIndex = 0; overIndex < m_NGUIHtmls.Count; overIndex++)
        {
            int currentPageIndex = overIndex / pageSize;
            int currentPageOffset = currentPageIndex * pageSize;
            int currentPageInnerIndex = overIndex - currentPageOffset;
            int slotRow = currentPageInnerIndex / maxWidth;
            int newCodeOffset = currentPageInnerIndex % maxWidth + currentPageIndex * maxWidth;

            int emojiId = m_EmojiPack[overIndex];
            NGUIHTML emojiHtml = m_NGUIHtmls[overIndex];
            GameObject emojiGameObject = emojiHtml.gameObject;
            // The collider and UIDragPanelContents let a drag that starts on an emoji scroll the
            // panel; the click handler captures this item's emojiId.
            NGUITools.AddWidgetCollider(emojiGameObject);
            
            emojiGameObject.AddComponent<UIDragPanelContents>();

            UIEventListener uiEvent = emojiGameObject.AddComponent<UIEventListener>();
            uiEvent.onClick += delegate(GameObject _)
            {
                OnEmojiClick(emojiId);
            };

            Transform emojiTransform = emojiHtml.transform;
            Vector3 emojiLocalPosition = emojiTransform.localPosition;
            emojiLocalPosition.x = emojiDragCanvas.cachedTransform.localPosition.x + hxSlotPadding + newCodeOffset * xSlotSize;
            emojiLocalPosition.y = emojiDragCanvas.cachedTransform.localPosition.y - (hySlotPadding + slotRow * ySlotSize);
            emojiTransform.localPosition = emojiLocalPosition;
        }

        // Moves the first pageCount existing dots, destroys the extra ones and clones the template
        // for missing ones. The dots are centred on 0: 3 pages with a 20 offset give x of -20, 0
        // and 20.
        if (emojiScrollDot != null)
        {
            List<UICheckbox> oldScrollDots = m_ScrollDots == null ? new List<UICheckbox>() : m_ScrollDots;
            m_ScrollDots = new List<UICheckbox>();
            float dotOffset = m_dotSize + scrollDotPadding;

            float offsetX = -dotOffset * (pageCount - 1) * 0.5f;
            for (int i = 0; i < Mathf.Max(oldScrollDots.Count, pageCount); i++)
            {
                if (i < oldScrollDots.Count)
                {
                    UICheckbox scrollDot = oldScrollDots[i];
                    if (i < pageCount)
                    {
                        scrollDot.transform.localPosition = new Vector3(i * dotOffset + offsetX, 0);
                        m_ScrollDots.Add(scrollDot);
                    }
                    else
                    {
                        GameObject.Destroy(scrollDot.gameObject);
                    }
                }
                else
                {
                    UICheckbox scrollDot = GameObject.Instantiate(emojiScrollDot);
                    scrollDot.transform.SetParent(emojiScrollDot.radioButtonRoot, false);
                    scrollDot.transform.localPosition = new Vector3(i * dotOffset + offsetX, 0);
                    m_ScrollDots.Add(scrollDot);
                }
            }
            if (m_ScrollDots.Count > 0)
            {
                m_ScrollDots[0].SetState(true);
            }
        }

        // The flag is cleared before the next queued selection is taken, or RefreshEmojiPack would
        // skip it.
        m_PackPageChanging = false;
        RefreshEmojiPack();
    }

    #endregion

    /// <summary>
    /// Destroys each item's GameObject and empties the list in place, so any other field that
    /// refers to the same list sees it empty too.
    /// </summary>
    private void MoveNGUIHtmls(List<NGUIHTML> nguiHtmls)
    {
        if (nguiHtmls != null)
        {
            foreach (NGUIHTML html in nguiHtmls)
            {
                GameObject.Destroy(html.gameObject);
            }
            nguiHtmls.Clear();
        }
    }

    private void MoveSprites(List<UISprite> sprites)
    {
        if (sprites != null)
        {
            foreach (UISprite html in sprites)
            {
                GameObject.Destroy(html.gameObject);
            }
            sprites.Clear();
        }
    }

    #region hanlder

    /// <summary>
    /// Snaps to a page. It takes the current view point (panel position plus clip offset),
    /// optionally biases it by drag direction and momentum, then scans the page centres from half a
    /// clip width in, stepping one clip width, for the nearest in world space. The panel springs by
    /// the difference to that centre.
    /// </summary>
    void OnDragFinished()
    {
        Vector4 finalClipRange = m_EmojiPanel.clipRange;
        Transform panelTransform = m_EmojiPanel.cachedTransform;

        Vector3 origin = panelTransform.localPosition;
        origin.x += finalClipRange.x;
        origin.y -= finalClipRange.y;
        Vector3 target = origin;
        // Example: with a clip width of 400 and a drag toward negative x, the sign is -1 and the
        // target moves +100, which favours the page to the right.
        if (!recenterIngoreTouchDelta)
        {
            target.x -= UICamera.currentTouch == null ? 0 : Mathf.Sign(UICamera.currentTouch.totalDelta.x) * finalClipRange.z / 4;
        }
        target = panelTransform.parent.TransformPoint(target);
        if (recenterEffect == RecenterEffect.SpringAndMomentum)
        {
            target -= emojiDraggalbePanel.currentMomentum * (emojiDraggalbePanel.momentumAmount * 0.1f);
        }
        // Momentum is cleared so the panel's own drift does not fight the spring.
        emojiDraggalbePanel.currentMomentum = Vector3.zero;

        origin = panelTransform.parent.TransformPoint(origin);

        float minMagnitude = float.MaxValue;
        Vector3? nearstPoint = null;
        Transform canvasTransform = emojiDragCanvas.cachedTransform;
        Vector3 canvasLocalPosition = canvasTransform.localPosition;
        Vector3 pointLocalPosition = canvasLocalPosition;
        pointLocalPosition.x += (finalClipRange.z / 2);
        // Every candidate shares y 0, so the y distance is the same for all of them and only x
        // decides the nearest page.
        pointLocalPosition.y = 0;
        while (pointLocalPosition.x < canvasLocalPosition.x + canvasTransform.localScale.x)
        {
            Vector3 currentPoint = canvasTransform.parent.TransformPoint(pointLocalPosition);
            float magnitude = Vector3.SqrMagnitude(currentPoint - target);
            if (magnitude < minMagnitude)
            {
                minMagnitude = magnitude;
                nearstPoint = currentPoint;
            }
            pointLocalPosition.x += finalClipRange.z;
        }

        if (nearstPoint.HasValue)
        {
            Vector3 seedPositionInPanel = panelTransform.InverseTransformPoint(nearstPoint.Value);
            Vector3 originPositionInPanel = panelTransform.InverseTransformPoint(origin);
            Vector3 offset = seedPositionInPanel - originPositionInPanel;
            // No offset is applied on an axis the panel cannot scroll, which it marks with a scale
            // of 0.
            if (emojiDraggalbePanel.scale.x == 0)
            {
                offset.x = 0;
            }
            if (emojiDraggalbePanel.scale.y == 0)
            {
                offset.y = 0;
            }
            if (emojiDraggalbePanel.scale.z == 0)
            {
                offset.z = 0;
            }
            SpringPanel.Begin(emojiDraggalbePanel.gameObject, panelTransform.localPosition - offset, 8f);
        }
    }

    /// <summary>
    /// Turns the scroll fraction into a page index. A 1200-wide canvas with 400 per page and a
    /// scrollValue of 0.5 gives 600, then 599 / 400 = 1, which selects the second dot.
    /// </summary>
    void OnHorizontalScrollChange(float scrollValue)
    {
        int localOffset = (int)(emojiDragCanvas.cachedTransform.localScale.x * scrollValue);
        int dotIdx = (localOffset - 1) / (int)m_EmojiPanel.clipRange.z;
        if (m_ScrollDots != null)
        {
            m_ScrollDots[dotIdx].SetState(true);
        }
    }

    /// <summary>
    /// Raises the add-pack event with the popup's parent.
    /// </summary>
    void OnAddPackClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHAT_EMOJI_PACK_ADD, m_PopupClose.popupParent);
    }

    /// <summary>
    /// Raises the choose event first, then saves the recent list, then closes the popup.
    /// </summary>
    void OnEmojiClick(int emojiId)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHAT_EMOJI_CHOOSE, emojiId, m_PopupClose.popupParent);

        UpdateOftenEmoji(emojiId);
        Close();
    }

    /// <summary>
    /// Keeps a most-recent-first list. Choosing the current first entry does nothing and saves
    /// nothing. An entry already present is moved to the front; a new one is inserted at the front,
    /// dropping the last entry when the list is at M_OftenEmojiPackLength. With a limit of 3,
    /// [5,9,3] plus 7 gives [7,5,9], and plus 3 gives [3,5,9]. The result is written to the file
    /// read by OnInitOftenEmoji.
    /// </summary>
    void UpdateOftenEmoji(int emojiId)
    {
        if (Singleton<ChatEmojiModel>.instance.GetOftenEmojiCodes().Count > 0)//第一个相同则不重新设置
        {
            if (Singleton<ChatEmojiModel>.instance.GetOftenEmojiCodes()[0] == emojiId)
            {
                return;
            }
        }
        if (Singleton<ChatEmojiModel>.instance.GetOftenEmojiCodes().Contains(emojiId))
        {//已经包含相同表情，移动除第一位
            Singleton<ChatEmojiModel>.instance.GetOftenEmojiCodes().Remove(emojiId);
        }
        else if (Singleton<ChatEmojiModel>.instance.GetOftenEmojiCodes().Count >= Singleton<GlobalManager>.instance.M_OftenEmojiPackLength)
        {//没有包含，达到最大数量，移除最后一位
            Singleton<ChatEmojiModel>.instance.GetOftenEmojiCodes().RemoveAt(Singleton<ChatEmojiModel>.instance.GetOftenEmojiCodes().Count - 1);
        }
        Singleton<ChatEmojiModel>.instance.GetOftenEmojiCodes().Insert(0, emojiId);

        string emojiIdCodeStr = Singleton<ChatEmojiModel>.instance.GetOftenEmojiCodeString();


        WebFileUtil.SavaStringToFile(emojiIdCodeStr, VersionConfig.GetMyOftenEmojiFileName());
    }
    
    /// <summary>
    /// Closes only when a PopupClose sits on the same GameObject.
    /// </summary>
    private void Close()
    {
        if (m_PopupClose != null)
        {
            m_PopupClose.Close();
        }
    }

    #endregion
}
