/*
 * Runs a wishing panel against the server. Start loads five localized tips into resultMap and
 * requests the wish info; the info reply fills InfoData and refreshes the remaining-count tip. The
 * single and batch buttons check the remaining count, a pending-request flag and the diamond
 * balance, then send a prize request with type byte 1 or 2. The prize reply re-requests the info,
 * parses the per-wish items into result, adjusts local gold and diamonds and shows a prompt.
 * Update then drains result one item per frame, plays crit effects and finally shifts the three
 * newest results into the Record rows, row 01 holding the newest.
 */
using UnityEngine;
using System.Collections.Generic;

public class XuYuanLogic : EventBehaviour
{
    /// <summary>
    /// Wish counters and costs from the info reply; the fields are read in exactly their
    /// declaration order.
    /// </summary>
    private class InfoData
    {
        public int hasXuYuan; //已许愿次数
        public int allXuYuan; //总许愿次数
        public int oneXuYuanDiamond; //单次许愿钻石
        public int oneXuYuanCoin; //单次许愿游戏币
        public int moreXuYuanCount; //一键许愿次数
        public int moreXuYuanDiamond; //一键许愿钻石
        public int moreXuYuanCoin; //一键许愿游戏币
        public string to_String() 
        {
            return "hasXuYuan: " + this.hasXuYuan + "---allXuYuan: " + this.allXuYuan+ "---moreXuYuanCount: " +this.moreXuYuanCount;
        }

    }
    private class ItemModel
    {
        public int diamond;
        public int coin;
        public int baoji;
    }

    /// <summary>
    /// Clear resets only allCoin and itemList; xuYuanType and xuYuanCount are popped only on ret 0,
    /// so after a failure they keep the values of the previous successful reply.
    /// </summary>
    private class ResultData
    {
        public int ret; //0成功，1今日次数已投完，2钻石不足，3信息错误
        public byte xuYuanType; //1单次许愿，2：一键许愿
        public int xuYuanCount; // 许愿次数
        public int allCoin; //获得总游戏币
        public List<ItemModel> itemList = new List<ItemModel>();
        public void Clear() 
        {
            this.allCoin = 0;
            this.itemList.Clear();
        }
    }
	public GameObject Root;
    public GameObject LianXuDlg;
    #region

    public UILabel BottomLabel;
    public UILabel CenterLabel;
    public UILabel TopLabel;
    public GameObject Mask;
    public GameObject Record01;
    public GameObject BaoJi01;
    public TweenRoll Number01;
    public UILabel CoinValueLabel01;
    public UILabel DiamondValueLabel01;
    public GameObject Record02;
    public GameObject BaoJi02;
    public TweenRoll Number02;
    public UILabel CoinValueLabel02;
    public UILabel DiamondValueLabel02;
    public GameObject Record03;
    public GameObject BaoJi03;
    public TweenRoll Number03;
    public UILabel CoinValueLabel03;
    public UILabel DiamondValueLabel03;

    /// <summary>
    /// Filled with the single-wish diamond cost through the PRAY_COST format.
    /// </summary>
    public string PrayCost;

    private InfoData info = new InfoData(); //许愿信息
    private ResultData result = new ResultData(); //许愿结果

    #endregion
	public GameObject XuYuanChi;
    public UILabel TopTips;
    public GameObject BaoJi;


    /// <summary>
    /// Keys 1 to 3 hold the tips for a nonzero ret, and resultMap[2] is also reused for the local
    /// diamond check. Keys 4 and 5 are the prefix and suffix around the coin total.
    /// </summary>
    private Dictionary<int, string> resultMap = new Dictionary<int, string>();
    #region

    void Start() 
    {
        this.resultMap[1] = UserMgr.getInstance.languageReader[LanguageKey.XU_YUAN_LOGIC_START_TIP1];
        this.resultMap[2] = UserMgr.getInstance.languageReader[LanguageKey.XU_YUAN_LOGIC_START_TIP2];
        this.resultMap[3] = UserMgr.getInstance.languageReader[LanguageKey.XU_YUAN_LOGIC_START_TIP3];
        this.resultMap[4] = UserMgr.getInstance.languageReader[LanguageKey.XU_YUAN_LOGIC_START_TIP4];
        this.resultMap[5] = UserMgr.getInstance.languageReader[LanguageKey.XU_YUAN_LOGIC_START_TIP5];

        // The reply is handled by Msg_LOTTERY_GET_PRAY_INFO_ACK.
        Singleton<ClientSocket>.instance.SendMessage((ushort)MessageId.MSG_LOTTERY, (ushort)MsgSubType.MSG_LOTTERY_GET_PRAY_INFO, new object[0]);
    }

    //许愿信息
    public void Msg_LOTTERY_GET_PRAY_INFO_ACK(Message msg)
    {
        msg.Clear();
        // The pop order has to match the InfoData field order.
        msg.Pop(ref this.info.hasXuYuan);
        msg.Pop(ref this.info.allXuYuan);
        msg.Pop(ref this.info.oneXuYuanDiamond);
        msg.Pop(ref this.info.oneXuYuanCoin);
        msg.Pop(ref this.info.moreXuYuanCount);
        msg.Pop(ref this.info.moreXuYuanDiamond);
        msg.Pop(ref this.info.moreXuYuanCoin);

        this.showXuYuanChiPanel();
    }

    //许愿信息
    void showXuYuanChiPanel() 
    {
        // The first placeholder is the remaining count. For example, with 10 wishes in total and 3
        // used, it shows 7 and 10.
        this.TopTips.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.XU_YUAN_LOGIC_SHOW_XU_YUAN_CHI_PANEL_TIP], this.info.allXuYuan - this.info.hasXuYuan, this.info.allXuYuan);
        this.PrayCost = string.Format(UserMgr.getInstance.languageReader[LanguageKey.PRAY_COST], info.oneXuYuanDiamond);
    }
    #endregion
    #region

    /// <summary>
    /// Holds the items taken out of result during the current batch; updateRecordList reads them.
    /// </summary>
    private List<ItemModel> tempItemList = new List<ItemModel>();
    /// <summary>
    /// Crit-effect clones that are waiting for their animation to finish.
    /// </summary>
    private List<GameObject> tempAnimObject = new List<GameObject>();
    private bool updateRecord = false;
    /// <summary>
    /// These two fields apply only to batch wishes. After a crit clip starts, the next item waits
    /// until 10% of that clip's length has passed.
    /// </summary>
    private Animation lastAnim;
    private float lastAnimTime = 0;
    /// <summary>
    /// The break at the end of the loop takes at most one item per frame, always the one at index
    /// 0, so items are shown in the server's order. A batch of N items takes at least N frames.
    /// </summary>
    void Update()
    {
        if (lastAnim != null)
        {
            if (result.xuYuanType == 2)
            {
                lastAnimTime += Time.deltaTime;
                // For example, a 2 second BaoJi_More clip holds the next item back for 0.2 s. A
                // crit resets the timer, but items without a crit do not.
                if (lastAnimTime < lastAnim[lastAnim.clip.name].length * 0.1)
                {
                    return;
                }
            }
        }
        for (int i = 0; i < result.itemList.Count; i++)
        {
            // Only a multiplier above 1 gets a crit effect.
            if (result.itemList[i].baoji > 1)
            {
                // The template is switched on only while it is copied and is switched off again
                // after the animation starts, so only the clone stays visible.
                BaoJi.SetActive(true);
                GameObject obj = Instantiate(BaoJi) as GameObject;
                // The clone takes the template's parent and local transform so it appears in the
                // same place.
                obj.transform.parent = BaoJi.transform.parent;
                obj.transform.localPosition = BaoJi.transform.localPosition;
                obj.transform.localEulerAngles = BaoJi.transform.localEulerAngles;
                obj.transform.localScale = BaoJi.transform.localScale;
                tempAnimObject.Add(obj);
                obj.SetActive(true);
                TweenRoll tempNumber = obj.GetComponentInChildren<TweenRoll>();
                // Setting from and to to the same value makes the roll show the multiplier without
                // counting.
                tempNumber.from = result.itemList[i].baoji;
                tempNumber.to = result.itemList[i].baoji;
                tempNumber.Reset();
                tempNumber.Play(true);
                Transform manager = obj.transform.Find("wenzi");
                // Puts the number at the right edge of the "wenzi" bounds, measured relative to
                // its parent.
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(manager.parent, manager, true, false);
                tempNumber.gameObject.transform.localPosition = new Vector3(bounds.max.x, tempNumber.gameObject.transform.localPosition.y, tempNumber.gameObject.transform.localPosition.z);
                Animation anim = obj.GetComponentInChildren<Animation>();
                if (result.xuYuanType == 1)
                {
                    anim.Play("BaoJi_One");
                }
                else
                {
                   
                    // Only a batch crit becomes the timing gate that the top of Update checks.
                    lastAnim = anim;
                    lastAnimTime = 0;
                    anim.Play("BaoJi_More");
                }
                BaoJi.SetActive(false);
            }
            tempItemList.Add(result.itemList[i]);
            result.itemList.RemoveAt(i);
            // When the last item is taken, the record rows are refreshed in the same frame.
            if (result.itemList.Count == 0)
            {
                updateRecord = true;
            }
            break;
        }
        if (updateRecord)
        {
            // Clears the gate so the next batch starts without a delay.
            lastAnim = null;
            lastAnimTime = 0;
            updateRecordList();
            tempItemList.Clear();
            updateRecord = false;
        }
        // A clone is hidden and destroyed once the Animation on its root object is no longer
        // playing.
        for (int i = 0; i < tempAnimObject.Count; i++)
        {
            Animation anim = tempAnimObject[i].GetComponent<Animation>();
            if (!anim.isPlaying)
            {
                tempAnimObject[i].SetActive(false);
                DestroyImmediate(tempAnimObject[i]);
                tempAnimObject.RemoveAt(i);
            }
        }
    }

    private void OnCancelButtonClick() 
    {
        this.LianXuDlg.SetActive(false);
        this.XuYuanChi.SetActive(true);  

    }

    private void OnFrontReturnButtonClick() 
    {
        this.LianXuDlg.SetActive(false);
        this.XuYuanChi.SetActive(true); 
    }

    /// <summary>
    /// Opens the batch dialog. The count shown is the smaller of the remaining wishes and
    /// moreXuYuanCount; for example, 3 remaining and a batch size of 5 shows 3.
    /// </summary>
    private void OnMoreXuYuanClick() 
    {
        if (this.info.hasXuYuan == this.info.allXuYuan)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PRAY_NOT_ENOUGH], -250);
            return;
        }
        this.XuYuanChi.SetActive(false);   
        this.LianXuDlg.SetActive(true);
        var tempCount  = this.info.allXuYuan - info.hasXuYuan;
        var tempCount1 = tempCount > this.info.moreXuYuanCount ? this.info.moreXuYuanCount : tempCount; 
 
        this.TopLabel.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.XU_YUAN_LOGIC_MORE_XU_YUAN_CLICK_TIP], tempCount1);
        this.CenterLabel.text = "× " +  this.info.moreXuYuanDiamond;
        this.BottomLabel.text = "× " + this.info.moreXuYuanCoin;
    }

    private void OnReturnButtonClick() 
    {
        this.Root.SetActive(false);
    }

    /// <summary>
    /// Cleared when a prize request is sent and set again when any prize reply arrives, so a second
    /// request is blocked in between.
    /// </summary>
    private bool isCanXuYuan = true;
    /// <summary>
    /// Confirms a batch wish. It checks, in this order, that wishes remain, that no request is
    /// pending and that the balance covers moreXuYuanDiamond, then restores the main panel and
    /// sends type 2.
    /// </summary>
    void OnOkButtonClick() 
    {
        if (this.info.hasXuYuan == this.info.allXuYuan)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PRAY_NOT_ENOUGH], -250);
            return;
        }

        if (!this.isCanXuYuan) 
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.XU_YUAN_LOGIC_OK_BUTTON_CLICK_TIP], -250);
            return;
        }

        if (DataShortcut.GetMyDatail().M_DiamondCash < this.info.moreXuYuanDiamond)
        {
            PromptDlg.getInstance.initSimple(resultMap[2], -250);
            return;
        }

        this.isCanXuYuan = false;

        this.LianXuDlg.SetActive(false);
        this.XuYuanChi.SetActive(true);           
        byte[] type = new byte[] { 2 }; //一键许愿
        Singleton<ClientSocket>.instance.SendMessage((ushort)MessageId.MSG_LOTTERY, (ushort)MsgSubType.MSG_LOTTERY_GET_PRAY_PRIZE, new object[] { type });
    }

    /// <summary>
    /// Single wish: the same checks as the batch confirm, but against oneXuYuanDiamond, and no
    /// dialog is switched.
    /// </summary>
    private void OnOneXuYuanClick() 
    {
        if (this.info.hasXuYuan == this.info.allXuYuan)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PRAY_NOT_ENOUGH], -250);
            return;
        }

        if (!this.isCanXuYuan) 
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.XU_YUAN_LOGIC_OK_BUTTON_CLICK_TIP], -250);
            return;
        }

        if (DataShortcut.GetMyDatail().M_DiamondCash < this.info.oneXuYuanDiamond)
        {
            PromptDlg.getInstance.initSimple(resultMap[2], -250);
            return;
        }

        this.isCanXuYuan = false;
        byte[] type = new byte[] { 1 }; //单次许愿
        Singleton<ClientSocket>.instance.SendMessage((ushort)MessageId.MSG_LOTTERY, (ushort)MsgSubType.MSG_LOTTERY_GET_PRAY_PRIZE, new object[] { type });
    }
    #endregion

    #region
    //许愿结果
    public void Msg_LOTTERY_GET_PRAY_PRIZE_ACK(Message msg) 
    {
        // Requesting the info first means TopTips and the counts refresh after every prize reply,
        // whether it succeeded or failed.
        Singleton<ClientSocket>.instance.SendMessage((ushort)MessageId.MSG_LOTTERY, (ushort)MsgSubType.MSG_LOTTERY_GET_PRAY_INFO, new object[0]);

        msg.Clear();
        this.result.Clear();
        msg.Pop(ref this.result.ret);
        if (this.result.ret == 0)
        {
            msg.Pop(ref this.result.xuYuanType);
            msg.Pop(ref this.result.xuYuanCount);
            //暴击信息
            for (int i = 0; i < this.result.xuYuanCount; i++)
            {
                ItemModel model = new ItemModel();
                msg.Pop(ref model.diamond);
                msg.Pop(ref model.coin);
                msg.Pop(ref model.baoji);
                this.result.allCoin += model.coin;
                this.result.itemList.Add(model);
            }
            this.updateUserData();            
            PromptDlg.getInstance.initSimple(resultMap[4] + this.result.allCoin + resultMap[5], -250);
            MenuMessage.RequestTaskRedPoint();
        }
        else  
            PromptDlg.getInstance.initSimple(resultMap[this.result.ret ], -250);

        // Reset on both branches so the buttons work again.
        this.isCanXuYuan = true;
    }

    //修改显示
    private void updateUserData() 
    {
        if (this.result.xuYuanType == 1)
        {
            DataShortcut.GetMyDatail().AddGoldCash(this.result.allCoin);
            DataShortcut.GetMyDatail().AddDiamondCash(-this.info.oneXuYuanDiamond);
        }
        else if (this.result.xuYuanType == 2)
        {
            DataShortcut.GetMyDatail().AddGoldCash(this.result.allCoin);
            DataShortcut.GetMyDatail().AddDiamondCash(-this.info.moreXuYuanDiamond);
        }
    }
    #endregion

    #region

    //更新最近三条记录
    void updateRecordList()
    {
        int count = tempItemList.Count;
        if (count >= 3)
        {
            ClearBaoji();
            Record01.SetActive(true);
            Record02.SetActive(true);
            Record03.SetActive(true);
            DiamondValueLabel03.text = tempItemList[count - 3].diamond + string.Empty;
            CoinValueLabel03.text = tempItemList[count - 3].coin + string.Empty;
            if (tempItemList[count - 3].baoji > 1)
            {
                Number03.from = tempItemList[count - 3].baoji;
                Number03.to = tempItemList[count - 3].baoji;
                BaoJi03.SetActive(true);
                Number03.Reset();
                Number03.Play(true);
                setNumberPosition(BaoJi03, Number03);
            }
            else
            {
                // Setting the number to 0 makes upRecordList's later "from > 1" test treat this
                // row as having no crit.
                Number03.from = 0;
                Number03.to = 0;
            }
            DiamondValueLabel02.text = tempItemList[count - 2].diamond + string.Empty;
            CoinValueLabel02.text = tempItemList[count - 2].coin + string.Empty;
            if (tempItemList[count - 2].baoji > 1)
            {
                Number02.from = tempItemList[count - 2].baoji;
                Number02.to = tempItemList[count - 2].baoji;
                BaoJi02.SetActive(true);
                Number02.Reset();
                Number02.Play(true);
                setNumberPosition(BaoJi02, Number02);
            }
            else
            {
                Number02.from = 0;
                Number02.to = 0;
            }
            DiamondValueLabel01.text = tempItemList[count - 1].diamond + string.Empty;
            CoinValueLabel01.text = tempItemList[count - 1].coin + string.Empty;
            if (tempItemList[count - 1].baoji > 1)
            {
                Number01.from = tempItemList[count - 1].baoji;
                Number01.to = tempItemList[count - 1].baoji;
                BaoJi01.SetActive(true);
                Number01.Reset();
                Number01.Play(true);
                setNumberPosition(BaoJi01, Number01);
            }
            else
            {
                Number01.from = 0;
                Number01.to = 0;
            }
        }
        else if (count == 2)
        {
            upRecordList();
            Record01.SetActive(true);
            Record02.SetActive(true);
            DiamondValueLabel02.text = tempItemList[count - 2].diamond + string.Empty;
            CoinValueLabel02.text = tempItemList[count - 2].coin + string.Empty;
            if (tempItemList[count - 2].baoji > 1)
            {
                Number02.from = tempItemList[count - 2].baoji;
                Number02.to = tempItemList[count - 2].baoji;
                BaoJi02.SetActive(true);
                Number02.Reset();
                Number02.Play(true);
                setNumberPosition(BaoJi02, Number02);
            }
            else
            {
                Number02.from = 0;
                Number02.to = 0;
            }
            DiamondValueLabel01.text = tempItemList[count - 1].diamond + string.Empty;
            CoinValueLabel01.text = tempItemList[count - 1].coin + string.Empty;
            if (tempItemList[count - 1].baoji > 1)
            {
                Number01.from = tempItemList[count - 1].baoji;
                Number01.to = tempItemList[count - 1].baoji;
                BaoJi01.SetActive(true);
                Number01.Reset();
                Number01.Play(true);
                setNumberPosition(BaoJi01, Number01);
            }
            else
            {
                Number01.from = 0;
                Number01.to = 0;
            }
        }
        else if (count == 1)
        {
            upRecordList();
            Record01.SetActive(true);
            DiamondValueLabel01.text = tempItemList[count - 1].diamond + string.Empty;
            CoinValueLabel01.text = tempItemList[count - 1].coin + string.Empty;
            if (tempItemList[count - 1].baoji > 1)
            {
                Number01.from = tempItemList[count - 1].baoji;
                Number01.to = tempItemList[count - 1].baoji;
                BaoJi01.SetActive(true);
                Number01.Reset();
                Number01.Play(true);
                setNumberPosition(BaoJi01, Number01);
            }
            else
            {
                Number01.from = 0;
                Number01.to = 0;
            }
        }
    }

    /// <summary>
    /// Moves existing rows down by tempItemList.Count. With 2, row 02 moves to row 03 and the
    /// caller overwrites rows 01 and 02. With 1, rows 02 and 01 move to rows 03 and 02. All crit
    /// markers are hidden first and shown again only for moved rows whose multiplier is above 1.
    /// </summary>
    void upRecordList()
    {
        ClearBaoji();
        int count = tempItemList.Count;
        if (count == 2)
        {
            // A row becomes visible only when its source row has text, so rows that were never
            // filled stay hidden.
            if (DiamondValueLabel02.text != string.Empty)
            {
                Record03.SetActive(true);
            }
            DiamondValueLabel03.text = DiamondValueLabel02.text;
            CoinValueLabel03.text = CoinValueLabel02.text;
            Number03.from = Number02.from;
            Number03.to = Number02.to;
            if (Number03.from > 1)
            {
                BaoJi03.SetActive(true);
                Number03.Reset();
                Number03.Play(true);
                setNumberPosition(BaoJi03, Number03);
            }
        }
        else if (count == 1)
        {
            if (DiamondValueLabel02.text != string.Empty)
            {
                Record03.SetActive(true);
            }
            if (DiamondValueLabel01.text != string.Empty)
            {
                Record02.SetActive(true);
            }
            // Row 03 is copied from row 02 before row 02 is overwritten from row 01; reversing the
            // order would copy the newer row twice.
            DiamondValueLabel03.text = DiamondValueLabel02.text;
            CoinValueLabel03.text = CoinValueLabel02.text;
            Number03.from = Number02.from;
            Number03.to = Number02.to;
            if (Number03.from > 1)
            {
                BaoJi03.SetActive(true);
                Number03.Reset();
                Number03.Play(true);
                setNumberPosition(BaoJi03, Number03);
            }
            DiamondValueLabel02.text = DiamondValueLabel01.text;
            CoinValueLabel02.text = CoinValueLabel01.text;
            Number02.from = Number01.from;
            Number02.to = Number01.to;
            if (Number02.from > 1)
            {
                BaoJi02.SetActive(true);
                Number02.Reset();
                Number02.Play(true);
                setNumberPosition(BaoJi02, Number02);
            }
        }
    }

    void setNumberPosition(GameObject _baoJiCopy, TweenRoll _baoJiNumber)
    {
        Transform manager = _baoJiCopy.transform.Find("wenzi");
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(manager.parent, manager, true, false);
        // center.x plus half of size.x is the bounds' right edge, which is the same point Update
        // uses for the clones.
        _baoJiNumber.gameObject.transform.localPosition = new Vector3(bounds.center.x + bounds.size.x / 2, _baoJiNumber.gameObject.transform.localPosition.y, _baoJiNumber.gameObject.transform.localPosition.z);
    }

    void ClearBaoji()
    {
        BaoJi01.SetActive(false);
        BaoJi02.SetActive(false);
        BaoJi03.SetActive(false);
    }
    #endregion
}
