/*
 * Runs the gift shop popup and the scrolling feed of sent gifts for a super team screen. The shop
 * side serves product rows to a data view through IDataCollection and builds each product's row
 * lazily. A click on a product goes either straight to a send event or through a confirmation
 * dialog, and the dialog swaps the popup mask's tint and click handler while it is up. Incoming
 * gifts go through AddGift: a matching gift already on screen is merged and its count raised,
 * otherwise the gift takes the first free slot or waits in a queue. When the overflow slot is
 * used, every cell shifts one slot in a shared batch and the cell pushed past slot 0 disappears.
 * Its disappearance frees a slot and pulls in the next queued gift.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuperTeamGiftView : BaseView, IDataCollection
{
    /// <summary>
    /// Row shown in the gift shop list, built once per product by GetDataValueAt and kept in the
    /// cache; ownNum can later be overwritten by UpdateCache.
    /// </summary>
    private class GiftShopData
    {
        public int itemCode;    // 道具Id
        public string itemName; // 道具名称
        public int price;       // 所需友贝数
        public int score;       // 获得信誉分
        public bool isDiscount; // 是否打折
        public float discount;  // 打折比率
        public int ownNum;      // 道具拥有数

        /// <summary>
        /// Both flags derive from ownNum, so a negative count makes both of them false.
        /// </summary>
        public bool isOwnItem { get { return ownNum > 0; } }
        public bool noOwnItem { get { return ownNum == 0; } }
    }

    /// <summary>
    /// These values index animationClips, so the serialized array must list the enter, show and
    /// increase clips in this order.
    /// </summary>
    private enum GiftSendCellAnimation
    {
        Enter,
        Show,
        Increase
    }

    private class GiftSendData     // 送礼数据
    {
        public string sender;       // 赠予者
        public string senderHead;   // 赠予者头像
        public int senderHeadFrame; // 赠予者头像框
        public string receiver;     // 接收者
        public int productId;       // 商品Id
        public float duration;      // 显示时长

        /// <summary>
        /// Two gifts merge into one feed cell when sender, receiver and product match; head, head
        /// frame and duration are not compared.
        /// </summary>
        public bool SameAs(GiftSendData other)
        {
            return sender == other.sender &&
                   receiver == other.receiver &&
                   productId == other.productId;
        }
    }

    /// <summary>
    /// Wraps one instantiated feed object. It keeps its starting name and position for Reset,
    /// places itself by slot number and cell height, and reports when its shift tween ends.
    /// </summary>
    private class GiftSendObject     // 送礼显示对象
    {
        public delegate void MoveUpFinishedDelegate();
        public MoveUpFinishedDelegate MoveUpFinished;

        private GameObject m_GameObject;    // 送礼对象
        private Transform m_CachedTransform;// 缓存的变换组件
        private Vector3 m_StartPosition;    // 送礼初始位置
        private string m_BaseName;          // 基础名字
        private string m_StartName;         // 初始名字
        /// <summary>
        /// Cell height computed in OnInitComponent, used both for slot placement and for the
        /// distance of each shift.
        /// </summary>
        private float m_Height;             // 每一格的高度
        /// <summary>
        /// x is the inspector horizontal offset; y lines slot 0 up with the bottom edge of the clip
        /// area.
        /// </summary>
        private Vector2 m_Offset;           // 偏移量

        private Animation m_Animation;      // 动画组件
        private UIPhoto m_HeadTexture;      // 头像显示
        private UISprite m_HeadFrameSprite; // 头像框
        private UILabel m_ContentLabel;     // 送礼内容
        private UILabel m_CountLabel;       // 送礼数量
        private ResourceLoad m_Avatar2D;    // 道具图标

        #region All Properties

        public GameObject gamoObject { get { return m_GameObject; } }

        #endregion // All Properties

        #region SuperTeamGiftView.GiftSendObject Functions
        /// <summary>
        /// The object must have a first child whose children are named by the GiftSend...Comp
        /// constants, each carrying the component read below.
        /// </summary>
        public GiftSendObject(GameObject gameObject,string baseName,float height,Vector2 offset)
        {
            m_GameObject = gameObject;
            m_BaseName = baseName;
            m_Height = height;
            m_Offset = offset;

            m_StartName = m_GameObject.name;
            m_CachedTransform = m_GameObject.transform;
            m_StartPosition = m_CachedTransform.localPosition;
            m_Animation = m_GameObject.GetComponent<Animation>();

            Transform container = m_CachedTransform.GetChild(0);
            UIPanelAlpha panelAlpha = container.GetComponent<UIPanelAlpha>();
            if (panelAlpha != null)
            {
                panelAlpha.inactiveWhenHide = false;
            }

            m_HeadTexture = container.FindChild(GiftSendHeadComp).GetComponent<UIPhoto>();
            m_HeadFrameSprite = container.FindChild(GiftSendHeadFrameComp).GetComponent<UISprite>();
            m_ContentLabel = container.FindChild(GiftSendContentComp).GetComponent<UILabel>();
            m_CountLabel = container.FindChild(GiftSendCountComp).GetComponent<UILabel>();
            m_Avatar2D = container.FindChild(GiftSendIconComp).GetComponent<ResourceLoad>();
        }

        /// <summary>
        /// Restores the name, local position and stopped animation the object had when it was
        /// cached, so a freed cell looks unused.
        /// </summary>
        public void Reset()
        {
            m_GameObject.name = m_StartName;
            m_CachedTransform.localPosition = m_StartPosition;
            m_Animation.Stop();
        }

        /// <summary>
        /// Only renames the object after a shift; its position has already been moved by the tween.
        /// </summary>
        public void Refresh(int giftPosition)
        {
            m_GameObject.name = m_BaseName + giftPosition;
        }

        /// <summary>
        /// The object is placed at slot times cell height plus the vertical offset: with a height
        /// of 100 and an offset y of -250, slot 2 sits at y -50. The description's placeholders are
        /// filled with sender then receiver, and the count restarts at 1.
        /// </summary>
        public void Refresh(int giftPosition,GiftSendData data)
        {
            m_GameObject.name = m_BaseName + giftPosition;
            m_CachedTransform.localPosition = new Vector3(m_Offset.x,giftPosition * m_Height + m_Offset.y);
            var info = Singleton<SuperTeamGiftModel>.instance[data.productId];
            var shopInfo = Singleton<ShopInformationManager>.instance[data.productId];
            m_HeadTexture.textureName = data.senderHead;
            m_HeadFrameSprite.spriteName = data.senderHeadFrame.ToString();
            m_ContentLabel.text = string.Format(info.description, data.sender,data.receiver);
            m_Avatar2D.resourceName = shopInfo.itemCode.ToString();
            RefreshGiftCount(1);
        }

        public void RefreshGiftCount(int giftCount)
        {
            m_CountLabel.text = "X" + giftCount;
        }

        /// <summary>
        /// Stopping the clip first makes a repeated request restart it from the beginning. When
        /// another clip is still running, the new one cross-fades in instead.
        /// </summary>
        public void PlayAnimation(string animationName)
        {
            m_Animation.Stop(animationName);
            if(m_Animation.isPlaying)
            {
                m_Animation.CrossFade(animationName);
            }
            else
            {
                m_Animation.Play(animationName);
            }
        }

        /// <summary>
        /// Moves the object one cell height toward slot 0, to lower local y, over 0.2 seconds, and
        /// raises MoveUpFinished when the tween ends.
        /// </summary>
        public void MoveUp()
        {
            var targetPosition = m_GameObject.transform.localPosition - new Vector3(0,m_Height);
            TweenPosition.Begin(m_GameObject, 0.2f, targetPosition, false, OnMoveUpFinish);
        }

        private void OnMoveUpFinish(UITweener tween)
        {
            MoveUpFinishedCallback();
        }

        private void MoveUpFinishedCallback()
        {
            if(MoveUpFinished != null)
            {
                MoveUpFinished();
            }
        }

        #endregion // SuperTeamGiftView.GiftSendObject Functions
    }

    /// <summary>
    /// Logical feed slot. It tracks its slot number (-1 when free), the shown gift and its merged
    /// count, owns the disappear timer, and takes part in shift batches together with the other
    /// cells.
    /// </summary>
    private class GiftSendCell : IDisposable
    {
        public delegate void GiftSendCellDelegate(GiftSendCell giftSendCell);
        public GiftSendCellDelegate GiftDisappearing;
        public GiftSendCellDelegate GiftDisappeared;

        /// <summary>
        /// Static, so they are shared by every cell in the process. A move batch completes only
        /// when all cells in it report back or are disposed.
        /// </summary>
        private static int m_MovingCounter;             // 正在移动中的数量
        private static List<GiftSendCell> m_MovingCells = new List<GiftSendCell>();

        private GiftSendObject m_DisplayObject; // 显示对象
        private int m_GiftCount;                // 送礼数量
        private bool m_Disposed;

        #region All Properties

        /// <summary>
        /// Slot index from 0 to countOfGiftSendView, or -1 while the cell is free or after it has
        /// been pushed out.
        /// </summary>
        public int giftPosition { get; private set; }
        /// <summary>
        /// Null while the cell is free; AddGift compares against it to find a gift to merge into.
        /// </summary>
        public GiftSendData giftSendData { get; private set; }

        #endregion // All Properties

        #region Dispose Pattern
        /// <summary>
        /// 析构
        /// </summary>
        ~GiftSendCell()
        {
            Dispose(false);
        }

        /// <summary>
        /// 清理
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// 清理
        /// </summary>
        /// <param name="disposing">是否是直接调用</param>
        private void Dispose(bool disposing)
        {
            // Runs only once. The finalizer passes false, in which case only the flag is set and
            // the timer and batch cleanup are skipped.
            if(!m_Disposed)
            {
                if (disposing)      // 直接调用清理数据
                {
                    Utility.Timers.inst.Remove(OnGiftDisappear);
                    // The cell's tween goes with the view and never reports back, so it leaves its
                    // move batch here.
                    if (m_MovingCells.Remove(this))
                    {
                        --m_MovingCounter;
                    }
                }
                
                m_Disposed = true;  // 标识清理资源
            }
        }
        #endregion

        #region SuperTeamGiftView.GiftSendCell Functions

        /// <summary>
        /// 初始化
        /// </summary>
        public GiftSendCell(GiftSendObject displayObject)
        {
            // Every cell routes its object's tween completion into the shared batch handler.
            m_DisplayObject = displayObject;
            m_DisplayObject.MoveUpFinished = HandleMoveUpFinished;
            // -1 marks a free cell; AddGift searches for this value when picking a cell.
            giftPosition = -1;
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="position"></param>
        /// <param name="data"></param>
        public void SetData(int position,GiftSendData data)
        {
            giftPosition = position;
            giftSendData = data;
            // Each new gift resets the merged count to 1 along with the display.
            m_GiftCount = 1;

            m_DisplayObject.Refresh(position,data);
        }

        /// <summary>
        /// 增加数量
        /// </summary>
        public void IncreaseGift()
        {
            // Each merge raises the count shown as "X" plus the number; for example, a third
            // identical gift shows X3.
            ++m_GiftCount;
            m_DisplayObject.RefreshGiftCount(m_GiftCount);
        }

        /// <summary>
        /// 进入
        /// </summary>
        public void Enter(string animationName,float duration = 0)
        {
            m_DisplayObject.PlayAnimation(animationName);
            // Timers are keyed by their callback, so a merged gift's next call restarts this cell's
            // one timer.
            Utility.Timers.inst.Add(giftSendData.duration, 1, OnGiftDisappear);
        }

        /// <summary>
        /// 上移
        /// </summary>
        public void MoveUp()
        {
            // Free cells stay out of the batch. Each joining cell adds one to the shared counter,
            // and the batch completes only after that many tween callbacks or disposals.
            if(giftPosition != -1)
            {
                m_MovingCells.Add(this);
                ++m_MovingCounter;
                m_DisplayObject.MoveUp();
            }
        }
        #endregion // SuperTeamGiftView.GiftSendCell Functions

        #region Callback Functions
        /// <summary>
        /// Only the callback that brings the counter to 0 acts, lowering every batch member's slot
        /// by one. With cells in slots 0 to 4 and a new one in slot 5, the counter reaches 6; after
        /// six callbacks the cells land in slots -1 to 4.
        /// </summary>
        private void HandleMoveUpFinished()
        {
            if(--m_MovingCounter == 0)
            {
                GiftSendCell cachedCell = null;
                foreach(GiftSendCell cell in m_MovingCells)
                {
                    // 没有收到完成回调来移动数值,直到这批完成为止
                    if(--cell.giftPosition == -1)
                    {
                        cachedCell = cell;
                    }
                    else
                    {
                        cell.OnGiftMoveUpFinish();
                    }
                }
                m_MovingCells.Clear();
                // The cell that fell below slot 0 is handled after Clear, so OnGiftDisappear no
                // longer finds it in the moving list and removes it at once instead of deferring.
                if(cachedCell != null)
                {
                    cachedCell.OnGiftMoveUpFinish();
                }
            }
        }

        /// <summary>
        /// 当礼物上移动画结束
        /// </summary>
        private void OnGiftMoveUpFinish()
        {
            // Reached only through a batch. A cell at -1 has been pushed out, so its pending timer
            // is dropped and it disappears now; any other cell takes the name of its new slot.
            if (giftPosition == -1)
            {
                // 礼物上滚完成(到达上滚底线)
                Utility.Timers.inst.Remove(OnGiftDisappear);
                OnGiftDisappear(null);
            }
            else
            {
                m_DisplayObject.Refresh(giftPosition);
            }
        }

        /// <summary>
        /// 当礼物消失
        /// </summary>
        private void OnGiftDisappear(object param)
        {
            // A cell whose time runs out during its batch's move waits until the batch has landed,
            // so it frees the slot it moved to.
            if (m_MovingCells.Contains(this))
            {
                // Re-arms with zero delay and checks again when the timer fires, repeating until
                // the batch has cleared the list.
                Utility.Timers.inst.Add(0, 1, OnGiftDisappear);
                return;
            }
            // Disappearing fires while the cell still holds its slot, so the view can free that
            // slot. Only then is the cell cleared and reset, and Disappeared lets the view refill
            // it from the queue.
            GiftDisappearingCallback();
            giftPosition = -1;
            giftSendData = null;
            m_DisplayObject.Reset();
            GiftDisappearedCallback();
        }
        #endregion // Callback Functions

        #region Delegate Functions
        private void GiftDisappearingCallback()
        {
            if (GiftDisappearing != null)
            {
                GiftDisappearing(this);
            }
        }

        private void GiftDisappearedCallback()
        {
            if (GiftDisappeared != null)
            {
                GiftDisappeared(this);
            }
        }
        #endregion // Delegate Functions
    }

    private System.Action dataChanged;              // 数据改变回调

    private const string GiftEffectFolder = "";     // 礼物动效目录
    private const int DefaultCountOfGift = 5;       // 默认显示礼物数量
    private const float DefaultGiftSendEnterTime = 0.9f;    // 默认送礼进入时间
    /// <summary>
    /// Also serves as the threshold that GetDataValueAt compares a divided discount against.
    /// </summary>
    private const float DefaultGiftSendFloatTime = 10;      // 默认送礼显示时间

    private const string GiftSendHeadComp = "Head";             // 送礼者头像
    private const string GiftSendHeadFrameComp = "HeadFrame";   // 送礼头像框
    private const string GiftSendContentComp = "GiftContent";   // 送礼内容
    private const string GiftSendIconComp = "Avatar2D";         // 送礼图标
    private const string GiftSendCountComp = "GiftCount";       // 送礼数量

    #region Editor Properties
    [SerializeField]
    private GameObject giftShop;                // 礼物商店
    [SerializeField]
    private GameObject sendNoticeDlg;           // 赠送通知对话框

    [SerializeField]
    private UIExtendDataView giftDataView;      // 礼物商店数据视图
    [SerializeField]
    private UIPanel giftSendPanel;              // 礼物赠送显示区域
    [SerializeField]
    private GameObject giftSendTemplate;        // 礼物赠送模板

    [SerializeField]
    private UILabel sendNoticeLabel;            // 赠送通知标签
    [SerializeField]
    private UILabel sendPriceLabel;             // 赠送价格标签

    [SerializeField]
    private int countOfGiftSendView = DefaultCountOfGift;   // 赠送显示格子数量
    [SerializeField]
    private float giftSendCellHorizontalOffest;         // 赠送显示格子横向偏移
    [SerializeField]
    private float giftSendEnterTime = DefaultGiftSendEnterTime;     // 礼物赠送进入时间
    [SerializeField]
    private float giftSendFloatTime = DefaultGiftSendFloatTime;     // 礼物赠送漂浮时间
    [SerializeField]
    private string[] animationClips;                        // 赠送动画剪辑
    [SerializeField]
    private Color giftShopMaskColor = Color.clear;              // 礼物商店遮罩颜色
    #endregion

    /// <summary>
    /// Keyed by product id. It is filled lazily by GetDataValueAt and read directly by
    /// HandleGiftClicked and UpdateCache.
    /// </summary>
    private Dictionary<int, GiftShopData> m_GiftShopDataCache   // 礼物商店数据缓存
                                = new Dictionary<int, GiftShopData>();
    /// <summary>
    /// Product ids of the gift shop in list order; count and every data index refer to this list.
    /// </summary>
    private List<int> m_GiftList = new List<int>();             // 礼物列表
    /// <summary>
    /// Set by the data view through selectIndex; HandleGiftClicked and OnGiftSend read the product
    /// at this index.
    /// </summary>
    private int m_GiftIndex = -1;                               // 礼物索引
    private EffectPlayer m_EffectPlayer = new EffectPlayer();   // 效果播放

    private Color m_PopupMaskColorCache;                        // 弹出遮罩颜色缓存

    /// <summary>
    /// Gifts that arrived while every slot was taken, shown in arrival order as slots free up.
    /// </summary>
    private Queue<GiftSendData> m_GiftSendDataQueue = new Queue<GiftSendData>();
    /// <summary>
    /// Holds countOfGiftSendView + 1 cells: one per slot, including the overflow slot.
    /// </summary>
    private List<GiftSendCell> m_GiftSendCellList = new List<GiftSendCell>();
    /// <summary>
    /// Occupancy for each slot index from 0 to countOfGiftSendView. The last index is the overflow
    /// slot, and using it triggers a shift.
    /// </summary>
    private List<bool> m_GiftSendCellPosition = new List<bool>();
    /// <summary>
    /// First free slot index, or -1 when all slots are taken, as returned by IndexOf(false). Its
    /// default of 0 matches the all-free list at start.
    /// </summary>
    private int m_EmptyGiftSendCellPosition;

    #region IDataCollection 

    // 实现接口<IDataCollection所有属性及函数>
    public System.Action DataChanged
    {
        get
        {
            return dataChanged;
        }
        set
        {
            dataChanged = value;
        }
    }

    public int count
    {
        get
        {
            return m_GiftList.Count;
        }
    }

    public int capacity
    {
        get
        {
            return count;
        }
    }

    public int selectIndex
    {
        get
        {
            return m_GiftIndex;
        }
        set
        {
             m_GiftIndex = value;
        }
    }
    

    /// <summary>
    /// Returns false; the product list is filled once in OnInitComponent.
    /// </summary>
    public bool FillData()
    {
        return false;
    }

    /// <summary>
    /// The product must already be cached by GetDataValueAt, since the dictionary indexer throws
    /// for a missing key.
    /// </summary>
    public void UpdateCache(int productId,int ownNum)
    {
        m_GiftShopDataCache[productId].ownNum = ownNum;
    }

    /// <summary>
    /// 返回指定索引的数据
    /// </summary>
    /// <param name="index">数据索引</param>
    /// <returns></returns>
    public object GetDataValueAt(int index)
    {
        // Any index at or past count yields null.
        if(index >= count)
        {
            return null;
        }

        int productId = m_GiftList[index];
        GiftShopData data = null;
        // The first request for a product builds its row from the gift model, shop info, bag count
        // and item name, then caches it for later calls.
        if(!m_GiftShopDataCache.TryGetValue(productId, out data))
        {
            var superTeamGiftInfo = Singleton<SuperTeamGiftModel>.instance[productId];
            var shopInfo = Singleton<ShopInformationManager>.instance[productId];
            data = new GiftShopData();
            data.itemCode = shopInfo.itemCode;
            data.ownNum = DataShortcut.M_BagData.GetItemTimes(shopInfo.itemCode);
            data.itemName = Singleton<ItemInformationManager>.instance[shopInfo.itemCode].itemName;
            data.score = superTeamGiftInfo.scoreEarn;
            // The shop discount is divided by 10, and the row counts as discounted only when the
            // result is below 10: a discount of 80 gives 8 and is discounted, while 100 gives 10
            // and is not.
            var discount = shopInfo.discount/10;
            data.discount = discount;
            data.isDiscount = discount >= DefaultGiftSendFloatTime ? false : true;
            data.price = shopInfo.cost;
            m_GiftShopDataCache.Add(productId, data);
        }

        return data;
    }

    /// <summary>
    /// 返回指定索引的数据
    /// </summary>
    /// <param name="lastIndex">最后的数据索引</param>
    /// <returns></returns>
    public object GetLastDataValueAt(int lastIndex)
    {
        // Counts from the end of the list: with 8 products, lastIndex 0 maps to index 7, and
        // lastIndex 8 gives -1, which returns null.
        int index = count - lastIndex - 1;
        if(index < 0)
        {
            return null;
        }

        return GetDataValueAt(index);
    }
    #endregion // IDataCollection

    #region All Properties

    /// <summary>
    /// These read animationClips by enum position, so the array needs at least three entries.
    /// </summary>
    private string giftSendCellEnterAnimation { get { return animationClips[(int)GiftSendCellAnimation.Enter]; } }
    private string giftSendCellShowAnimation { get { return animationClips[(int)GiftSendCellAnimation.Show]; } }
    private string giftSendCellIncreaseAnimation { get { return animationClips[(int)GiftSendCellAnimation.Increase]; } }

    #endregion // All Properties

    #region Unity Functions

    private void Awake()
    {
        // Data defaults are settled first because OnInitComponent divides by countOfGiftSendView
        // and builds cells from it. The open event then hands this view to its listeners.
        OnInitData();
        OnInitComponent();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMGIFT_VIEW_OPEN, this);
    }

    private void OnDestroy()
    {
        // The close event is raised before the cells are disposed and the mask handler is removed.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMGIFT_VIEW_CLOSE);
        OnDestroyComponent();
    }

    #endregion // Unity Functions

    #region Initialize Functions

    /// <summary>
    /// Non-positive inspector values fall back to the defaults here.
    /// </summary>
    private void OnInitData()
    {
        if(countOfGiftSendView <= 0)
        {
            countOfGiftSendView = DefaultCountOfGift;
        }

        if(giftSendFloatTime <= 0)
        {
            giftSendFloatTime = DefaultGiftSendFloatTime;
        }
    }

    private void OnInitComponent()
    {
        m_GiftList = Singleton<ShopInformationManager>.instance.GetProductIDByShop(ShopType.SuperTeamGift);
        giftDataView.ItemClicked += HandleGiftClicked;

        // SuperTeamGiftView.GiftSendCell Initialize
        float giftSendCellHeight = giftSendPanel.clipRange.w / countOfGiftSendView;
        // The clip height is split evenly into slots, and the start y is the clip's bottom edge: a
        // clip 500 high centred at y 0 with 5 slots gives cells 100 high starting at y -250.
        float giftSendCellStartY = giftSendPanel.clipRange.y - giftSendPanel.clipRange.w * 0.5f;
        var b = NGUIMath.CalculateRelativeWidgetBounds(giftSendTemplate.transform);
        // The vertical offset lowers the template so the bottom of its widget bounds rests on the
        // clip's bottom edge in slot 0.
        var giftSendOffset = new Vector2(giftSendCellHorizontalOffest, giftSendCellStartY - b.min.y);
        // Runs countOfGiftSendView + 1 times; the extra object fills the overflow slot at index
        // countOfGiftSendView.
        for(int i = 0; i <= countOfGiftSendView; ++i)
        {
            GameObject gameObject = Instantiate<GameObject>(giftSendTemplate);
            gameObject.name = giftSendTemplate.name + "(cache)";
            gameObject.transform.SetParent(giftSendPanel.transform, false);
            // Objects keep the (cache) name until shown, when they are renamed to the template
            // name plus the slot number.
            GiftSendObject giftSendObject = new GiftSendObject(gameObject, giftSendTemplate.name, giftSendCellHeight, giftSendOffset);
            GiftSendCell giftSendCell = new GiftSendCell(giftSendObject);
            giftSendCell.GiftDisappearing += HandleGiftSendCellDisappearing;
            giftSendCell.GiftDisappeared += HandleGiftSendCellDisappeared;
            m_GiftSendCellList.Add(giftSendCell);
            m_GiftSendCellPosition.Add(false);
        }
    }

    /// <summary>
    /// Disposing the cells drops their timers and takes them out of any shift batch. The static
    /// mask handler is removed so the mask no longer calls into this view.
    /// </summary>
    private void OnDestroyComponent()
    {
        foreach (GiftSendCell cell in m_GiftSendCellList)
        {
            cell.Dispose();
        }

        PopupMask.MaskSelected -= OnPopupMaskSelected;
    }

    #endregion

    #region Operator Functions

    /// <summary>
    /// The mask's current tint is saved so it can be restored on close. Removing the handler before
    /// adding it keeps a single subscription when the shop is opened again.
    /// </summary>
    public void OpenGiftShop()
    {
        m_PopupMaskColorCache = PopupMask.colorTint;
        PopupMask.colorTint = giftShopMaskColor;
        SetGameObjectActive(giftShop, true);
        PopupMask.MaskSelected -= OnPopupMaskSelected;
        PopupMask.MaskSelected += OnPopupMaskSelected;
    }

    /// <summary>
    /// Does nothing while the shop is inactive, so the saved tint is restored once per open.
    /// </summary>
    public void CloseGiftShop()
    {
        if(giftShop.activeSelf)
        {
            PopupMask.MaskSelected -= OnPopupMaskSelected;
            SetGameObjectActive(giftShop, false);       // 隐藏礼物商店
            PopupMask.colorTint = m_PopupMaskColorCache;// 恢复默认屏蔽遮罩颜色
        }
    }

    /// <summary>
    /// A click on the mask while the shop is shown closes the shop.
    /// </summary>
    private void OnPopupMaskSelected()
    {
        if(giftShop.activeInHierarchy)
        {
            CloseGiftShop();
        }
    }

    /// <summary>
    /// 显示对话框
    /// </summary>
    /// <param name="dialog"></param>
    private void ShowDialog(GameObject dialog)
    {
        // 检查当前礼物商店状态(是否打开)
        if(giftShop.activeInHierarchy)
        {
            // 恢复遮罩颜色
            PopupMask.colorTint = m_PopupMaskColorCache;
            // While the dialog is up, the mask shows its saved tint and a mask click no longer
            // closes the shop behind it.
            PopupMask.MaskSelected -= OnPopupMaskSelected;//  因为当前的礼物窗口还是处于打开状态
        }
        SetGameObjectActive(dialog, true);  // 显示对话框
    }

    /// <summary>
    /// 隐藏对话框
    /// </summary>
    /// <param name="dialog"></param>
    private void HideDialog(GameObject dialog)
    {
        // Reverses ShowDialog: if the shop is still open, its tint and close-on-mask handler come
        // back.
        SetGameObjectActive(dialog, false); // 隐藏对话框
        // 检查当前礼物商店
        if(giftShop.activeInHierarchy)
        {
            // 当前的礼物窗口还是处于打开状态
            PopupMask.colorTint = giftShopMaskColor;    // 设置遮罩颜色
            PopupMask.MaskSelected += OnPopupMaskSelected;
        }
    }

    #endregion

    #region EventHandle Functions

    // 当礼物被选择
    private void HandleGiftClicked(int cellIndex, int dataIndex, string message)
    {
        // The dialog appears only when the hint is not turned off and the bag has no entry for the
        // item; otherwise the gift is sent at once. The selected product's row must already be
        // cached.
        if(!DataShortcut.M_SuperTeamGiftData.consumeNotHint)   // 不再提示
        {
            int productId = m_GiftList[m_GiftIndex];
            GiftShopData giftData = m_GiftShopDataCache[productId];
            var bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(giftData.itemCode);
            if (bagInfo == null)    // 没有拥有道具
            {
                string sendPriceHintTemplate = UserMgr.getInstance.languageReader[LanguageKey.LANGUAGE_SUPER_TEAM_GIFT_SEND_NOTICE];
                sendNoticeLabel.text = string.Format(sendPriceHintTemplate, giftData.itemName);
                sendPriceLabel.text = giftData.price.ToString();
                ShowDialog(sendNoticeDlg);
                return;
            }
        }
        OnGiftSend();   // 礼物赠送
    }

    // 当赠送取消被选择
    private void OnSendCancelClick()
    {
        HideDialog(sendNoticeDlg);
    }

    // 当赠送确认被选择
    private void OnSendOKClick()
    {
        // The dialog is hidden first so the mask state is restored before the send event fires.
        HideDialog(sendNoticeDlg);
        OnGiftSend();
    }

    // 礼物赠送
    private void OnGiftSend()
    {
        // 发送赠送消息给服务器
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.SUPERTESMGIFT_VIEW_SEND_CLICK, m_GiftList[m_GiftIndex]);
    }

    // 当不再提示状态改变
    private void OnNoHintCheck(bool check)
    {
        // HandleGiftClicked checks this flag before deciding whether to show the send dialog.
        DataShortcut.M_SuperTeamGiftData.consumeNotHint = check;
    }

    #endregion // EventHandle Functions

    #region Public Functions

    /// <summary>
    /// 添加礼物
    /// </summary>
    /// <param name="sender">赠送者</param>
    /// <param name="receiver">接收者</param>
    /// <param name="productId">商品Id</param>
    public void AddGift(string sender,string sendHead,int senderHeadFrame,string receiver,int productId)
    {
        GiftSendData data = new GiftSendData();
        data.sender = sender;
        data.senderHead = sendHead;
        data.senderHeadFrame = senderHeadFrame;
        data.receiver = receiver;
        data.productId = productId;
        // Every gift takes the inspector float time as its display duration.
        data.duration = giftSendFloatTime;
        AddGift(data);

        // The effect plays on arrival, even for merged or queued gifts, so each received gift shows
        // its effect once.
        PlayGiftEffect(data.sender,data.receiver,data.productId);
    }

    private void AddGift(GiftSendData data)
    {
        // Merging is checked before the free-slot test, so a gift matching a shown one is counted
        // even when all slots are full. Gifts waiting in the queue are not matched.
        GiftSendCell cell = m_GiftSendCellList.Find((o)=>{ return (o.giftSendData != null && o.giftSendData.SameAs(data)); });
        if (cell != null) // 存在相同类型赠送内容正在显示
        {
            cell.IncreaseGift();
            cell.Enter(giftSendCellIncreaseAnimation);
        }
        else
        {
            if(m_EmptyGiftSendCellPosition == -1)  // 没有空位则推送到送礼队列
            {
                m_GiftSendDataQueue.Enqueue(data);
            }
            else
            {
                // Any cell with slot -1 is free. The slot it receives is
                // m_EmptyGiftSendCellPosition, not the cell's list index.
                cell = m_GiftSendCellList.Find((o) => { return o.giftPosition == -1; });
                GiftSendEnter(cell, data);
            }
        }
    }

    private void HandleGiftSendCellDisappearing(GiftSendCell giftSendCell)
    {
        // A cell pushed out by a shift has slot -1, and the slot it frees is the overflow slot:
        // with five slots, index 5 is cleared, so the next gift enters there again and shifts the
        // feed.
        int position = giftSendCell.giftPosition == -1 ? countOfGiftSendView : giftSendCell.giftPosition;
        m_GiftSendCellPosition[position] = false;
        m_EmptyGiftSendCellPosition = m_GiftSendCellPosition.IndexOf(false);
    }

    // 当送礼消失
    private void HandleGiftSendCellDisappeared(GiftSendCell giftSendCell)
    {
        // One queued gift is retried per freed cell, through the same merge-or-slot logic.
        if(m_GiftSendDataQueue.Count > 0)
        {
            GiftSendData data = m_GiftSendDataQueue.Dequeue();
            AddGift(data);
        }
    }

    private void GiftSendEnter(GiftSendCell giftSendCell,GiftSendData data)
    {
        giftSendCell.SetData(m_EmptyGiftSendCellPosition,data);
        // Entering the overflow slot shifts every shown cell, the new one included, by one slot.
        // Entering a lower free slot only plays the enter clip, without a shift.
        if(m_EmptyGiftSendCellPosition == countOfGiftSendView)
        {
            foreach(var item in m_GiftSendCellList)
            {
                item.MoveUp();
            }
            giftSendCell.Enter(giftSendCellShowAnimation);
        }
        else
        {
            giftSendCell.Enter(giftSendCellEnterAnimation,giftSendEnterTime);
        }

        // The slot is marked taken after the shift starts; the overflow slot is freed later by the
        // cell that was pushed out.
        m_GiftSendCellPosition[m_EmptyGiftSendCellPosition] = true;
        m_EmptyGiftSendCellPosition = m_GiftSendCellPosition.IndexOf(false);    // 最后一位就是最后一个位置(从0开始计算)
    }

    // 播放礼物动效,礼物动效内容:赠送者,接收者
    private void PlayGiftEffect(string sender,string receiver,int productId)
    {
        var info = Singleton<SuperTeamGiftModel>.instance[productId];
        // Only products whose model flag equals 1 play an effect; all others add nothing beyond
        // the feed cell.
        if (info.animationFlag == 1)   // 动画有效
        {
            string effectFullPath = GiftEffectFolder + string.Empty + info.animationName;
            float time = info.animationTime;
            // The effect text fills the model's animation content with sender then receiver, and
            // the effect is passed to PlayQueued with the model's play time.
            string animationContent = string.Format(info.animationContent,sender,receiver);
            m_EffectPlayer.PlayQueued(effectFullPath, time, (effect) =>
            {
                OnGiftEffectLoadFinish(effect.displayObject,animationContent);
            });
        }
    }

    /// <summary>
    /// 当口号被设置文本
    /// </summary>
    /// <param name="displayObject">口号显示对象</param>
    /// <param name="text">口号数据</param>
    private void OnGiftEffectLoadFinish(GameObject displayObject, string text)
    {
        // The text goes to the first UILabel found under the loaded effect; an effect without a
        // label is left unchanged.
        var content = displayObject.GetComponentInChildren<UILabel>();
        if (content != null)
        {
            content.text = text;
        }
    }
    #endregion // Public Functions
}
