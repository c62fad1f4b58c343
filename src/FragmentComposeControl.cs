/*
 * Routes fragment compose view events to handlers, sends requests through FragmentComposeMessage
 * and reads state from FragmentComposeData. Opening the view sends a Check request and shows four
 * bag counts. When REFRESH is raised after a reply, the role preview, slots, cost text and refresh
 * countdown are rebuilt, and the countdown sends another Check when it reaches zero. Selecting a
 * slot either toggles an item on the preview role or prepares conversion text, and the refresh
 * prompt picks a free, voucher or diamond cost. The compose type stored in the data decides
 * whether the confirm event sends a refresh or a convert request.
 */
using System;
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 碎片合成数据刷新类
/// </summary>
public class FragmentComposeControl : BaseViewControl<FragmentComposeView>
{
    #region Member var
    private Coroutine m_RefreshTimeCoroutine = null;   
    #endregion

    #region override OnInit()
    protected override void OnInit() { }
    #endregion

    #region override AddEvent()
    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.FRAGMENTCOMPOSE_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FRAGMENTCOMPOSE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FRAGMENTCOMPOSE_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.FRAGMENTCOMPOSE_REFRESH, Refresh);
        AddSingleViewEvent(GameEvent.FRAGMENTCOMPOSE_SELECT_PRODUCT, OnSelectProduct);
        AddSingleViewEvent(GameEvent.FRAGMENTCOMPOSE_REFRESH_NOTICE, OnRefreshPrayClick);
        AddSingleViewEvent(GameEvent.FRAGMENTCOMPOSE_CONVERT, OnConvertClick);
        AddSingleViewEvent(GameEvent.FRAGMENTCOMPOSE_REFRESHOK, OnRefreshClick);
    }
    #endregion

    #region 刷新接收到的数据
    /// <summary>
    /// Rebuilds the preview role data first, so equipment toggled in OnSelectProduct is dropped on
    /// every refresh.
    /// </summary>
    private void Refresh(params object[] objs)
    {
        FragmentComposeData fcData = DataShortcut.M_FragmentComposeData;
        fcData.InitRoleInfo();

        CreateMyPlayer();
       
        // The bottom area is shown only when all three slots hold a product.
        acn.SetBottomObjActive(fcData.M_PidCount == 3);
        acn.Refresh();
        SetConsumablesText();
        //时间计数
        acn.StopAllCoroutines();
        // Stopping all coroutines first leaves a single countdown running; M_SysRefleshTime is an
        // absolute Time.time deadline, not a duration.
        acn.StartCoroutine(IEMatchTime(fcData.M_SysRefleshTime));
    }

    private void OnRefreshClick(params object[] objs)
    {
        // Both refresh variants send the same Refresh request type, Convert sends the selected
        // product's convert request, and any other type sends nothing.
        if (DataShortcut.M_FragmentComposeData.M_FragmentCompseType == FragmentComposeType.Refresh
            || DataShortcut.M_FragmentComposeData.M_FragmentCompseType == FragmentComposeType.RefreshDiamonds)
        {
            
            FragmentComposeMessage.OnChipOpReq(FragmentComposeType.Refresh);
        }
        else if (DataShortcut.M_FragmentComposeData.M_FragmentCompseType == FragmentComposeType.Convert)
        {
          
            FragmentComposeMessage.OnChipConvertReq();
        }
    }
    protected override void OnCreateView(params object[] objs){ }
    #endregion

    #region override db_OnInit()
    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            // Asks for the current pool state; the four counts shown next are read from the bag in
            // the order of the item codes passed.
            FragmentComposeMessage.OnChipOpReq(FragmentComposeType.Check);

            //show 
            acn.RefreshFourKindsFragmentShow(DataShortcut.M_BagData.GetItemTimes(900050), DataShortcut.M_BagData.GetItemTimes(900051),
                        DataShortcut.M_BagData.GetItemTimes(900052), DataShortcut.M_BagData.GetItemTimes(900053));

        }
    }
    #endregion

    #region override OnUpdate()
    protected override void OnUpdate() { }
    #endregion


    #region override Reset()
    public override void Reset() { }
    #endregion

    #region 根据role info重新创建role 
    private void CreateMyPlayer()
    {
        RoleInfo pm = DataShortcut.M_UserData.GetMyRoleInfo(false);
        acn.CreateMyPlayer(pm);
    }
    #endregion

    #region 碎片选择事件
    /// <summary>
    /// 选择产品
    /// </summary>
    /// <param name="objs"></param>
    private void OnSelectProduct(params object[] objs)
    {
        // objs holds a bool for equip mode and the slot index; slots at or past M_PidCount were
        // reset to product -1 and are ignored.
        FragmentComposeData fcData = DataShortcut.M_FragmentComposeData;
        bool isEquip = (bool)objs[0];
        int index = (int)objs[1];

        

        if (index < fcData.M_PidCount)
        {
            
            //store
            int productId = fcData.GetProdectIDByIndex(index);
            // Stored before either branch because the convert request and OnConvertClick both use
            // M_SelectedProductID.
            fcData.SetSelectProductId(productId);
            ShopInformationManager.ShopInformation shopInfo = ShopInformationManager.instance[productId];

            if (isEquip)
            {
                int itemCode = shopInfo.itemCode;
                AvatarInfo avatarRole = fcData.M_AvatarInfoRole;
                AvatarInfo mainavatar = DataShortcut.GetMyDatail().GetAvatarInfo();
                // Clicking an item already worn removes it, passing the main avatar's equipped
                // items; otherwise the item is put on, so repeated clicks toggle it.
                if (avatarRole.IsEquip(itemCode))
                {
                    avatarRole.UnEquipItem(itemCode, mainavatar.GetEquipItemsDic());
                }
                else{
                    avatarRole.EquipItem(itemCode, 0, 0);
                }

                acn.RefreshRoleEquip(avatarRole);

            }
            else
            {
                string fragment = UserMgr.getInstance.languageReader[LanguageKey.FRAGMENTCOMPOSE_CONVERT];
                int num = 0;
              
                
               
                string itemName = string.Empty;
                int fragmentId = 0;
                FragmentComposeData fcData1 = DataShortcut.M_FragmentComposeData;
                FragmentComposeDetail info = fcData1.GetFragmentProductByIndex(index);
                // startNum and starID come from the compose table row for the slot's product, and
                // the item name comes through that product's shop item code.
                FragmentComposeInfo modelInfo = FragmentComposeModle.instance[info.GetProductId()];
                num = modelInfo.startNum;
                fragmentId = modelInfo.starID;
                itemName = ItemInformationManager.instance[ShopInformationManager.instance[info.GetProductId()].itemCode].itemName;
                // The format string receives three spaces, the count and the item name as its
                // arguments 0, 1 and 2.
                string convert = string.Format(fragment, "   ", num,
                                                    itemName);
                // Marks the pending action as Convert so that the confirm event sends a convert
                // request.
                DataShortcut.M_FragmentComposeData.SetFragmentComposeType(FragmentComposeType.Convert);
                acn.UpdateItemFragmentNumsAndKinds(convert, fragmentId);
            }

        }
    }
    #endregion

    #region 刷新点击事件
    /// <summary>
    /// 刷新
    /// </summary>
    /// <param name="objs"></param>
    private void OnRefreshPrayClick(params object[] objs)
    {
        // Checks the free count, then vouchers, then diamonds. The type is set to Refresh first
        // and only the diamond branch changes it to RefreshDiamonds; a voucher refresh always
        // shows a cost of 1.
        acn.SetActiveFalseforFragmentsIcon();
        DataShortcut.M_FragmentComposeData.SetFragmentComposeType(FragmentComposeType.Refresh);
        if (DataShortcut.M_FragmentComposeData.M_ReaminFreeCount > 0)
        {
            string FreeTips = UserMgr.getInstance.languageReader[LanguageKey.FRAGMENTCOMPOSE_FREE];
            acn.OpenFreeRefreshNotice(FreeTips);
        }
        else if (DataShortcut.M_FragmentComposeData.M_VoucherCount > 0)
        {
            string VoucherTips = UserMgr.getInstance.languageReader[LanguageKey.FRAGMENTCOMPOSE_REFRESH];
            acn.OpenRefreshNotice(VoucherTips, true, "1");
        }
        else
        {
            
            DataShortcut.M_FragmentComposeData.SetFragmentComposeType(FragmentComposeType.RefreshDiamonds);

            string DiamondTips = UserMgr.getInstance.languageReader[LanguageKey.FRAGMENTCOMPOSE_REFRESH];
            acn.OpenRefreshNotice(DiamondTips, false, DataShortcut.M_FragmentComposeData.M_CostMoney.ToString());
        }
    }
    #endregion

    #region 碎片转化
    /// <summary>
    /// 选择的产品转化成碎片 
    /// </summary>
    /// <param name="objs"></param>
    private void OnConvertClick(params object[] objs)
    {
        // The arguments come from the convert reply: the item code and its new count, which
        // replaces the bag count.
        int itemcode =  (int)objs[0];
        int times =  (int)objs[1];
        FragmentComposeData fcData = DataShortcut.M_FragmentComposeData;
       
        DataShortcut.M_BagData.GetBagInfoByItemcode(itemcode).SetTimes(times);

        acn.RefreshFourKindsFragmentShow(DataShortcut.M_BagData.GetItemTimes(900050), DataShortcut.M_BagData.GetItemTimes(900051),
                     DataShortcut.M_BagData.GetItemTimes(900052), DataShortcut.M_BagData.GetItemTimes(900053));
        //reset converted
        for (int i = 0; i < fcData.GetFragmentProductsCount(); i++)
        {
            if (fcData.GetProdectIDByIndex(i) == fcData.M_SelectedProductID)
            {
                // Passing 1 makes M_IsConverted false, since SetIsConverted maps only 0 to true;
                // the view is redrawn for each matching slot.
                fcData.SetFragmentComposeDetail(i, fcData.M_SelectedProductID,1);
                acn.Refresh();
                
            }
        }
    }
    #endregion

    #region 定时刷新消耗
    /// <summary>
    /// 定时刷新消耗
    /// </summary>
    /// <param name="endTime1"></param>
    private IEnumerator IEMatchTime(int endTime1)
    {

        string left1 = UserMgr.getInstance.languageReader[LanguageKey.SCENE_COMPOSE_CAMERA_1_LEFT_XIACISHUAXIN];
        // endTime1 is an absolute Time.time value; if it has already passed, the loop is skipped
        // and the Check request goes out at once.
        int timeLeft1 = (int)(endTime1 - Time.time);

        System.TimeSpan ts1 = new System.TimeSpan(0, 0, timeLeft1);
        string str1 = string.Empty;
        while (timeLeft1 > 0)
        {
            // Recomputed every 0.3 seconds, truncated to whole seconds and clamped at 0, so the
            // loop ends on the first pass that reaches 0.
            timeLeft1 = (int)(endTime1 - Time.time);
            if (timeLeft1 < 0)
            {
                timeLeft1 = 0;
            }
            ts1 = new System.TimeSpan(0, 0, timeLeft1);

            // TotalHours keeps hours past a day unwrapped: 3599 seconds shows 00:59:59 and 90000
            // seconds shows 25:00:00.
            str1 = FormatTime((int)ts1.TotalHours) + ":" + FormatTime(ts1.Minutes)+":"+FormatTime(ts1.Seconds);

            acn.ShowFreshTime(string.Format(left1, str1));
            yield return new WaitForSeconds(0.3f);
        }

        //刷新
        FragmentComposeMessage.OnChipOpReq(FragmentComposeType.Check);
        yield return 0;
    }
    /// <summary>
    /// format time 
    /// </summary>
    /// <param name="a"></param>
    /// <returns></returns>
    private string FormatTime(int a)
    {
        // Negative values become 0 and single digits get a leading zero: 7 gives 07, 0 gives 00,
        // and 125 stays 125.
        if (a <= 0)
        {
            a = 0;
        }
        if (a < 10)
        {
            return "0" + a.ToString();
        }
        else
            return a.ToString();
    }
    #endregion

    #region 设置消耗
    private void SetConsumablesText()
    {
        // Uses the same free, voucher, diamond order as the refresh prompt and toggles the
        // matching cost icons; the voucher text is 1 over the voucher count, such as 1/4.
        string consume = string.Empty;
        if (DataShortcut.M_FragmentComposeData.M_ReaminFreeCount > 0)
        {
            acn.SetPrayTicketObjActive(false);
            acn.SetDiamondObjActive(false);
            acn.SetFreeTextObjActive(true);
            consume = string.Format(UserMgr.getInstance.languageReader[LanguageKey.FRAGMENTCOMPOSE_FREETEXT],
                               DataShortcut.M_FragmentComposeData.M_ReaminFreeCount.ToString());
            acn.SetConsumablesView(consume);
        }
        else if (DataShortcut.M_FragmentComposeData.M_VoucherCount > 0)
        {
            acn.SetPrayTicketObjActive(true);
            acn.SetDiamondObjActive(false);
            acn.SetFreeTextObjActive(false);
            consume = "1" + "/" + DataShortcut.M_FragmentComposeData.M_VoucherCount.ToString();
            acn.SetQuanConsumablesView(consume);
        }
        else
        {
            acn.SetPrayTicketObjActive(false);
            acn.SetDiamondObjActive(true);
            acn.SetFreeTextObjActive(true);
            // The cost is preceded by one space per digit and the localized prefix text, so a cost
            // of 50 yields two spaces, the prefix, then 50.
            consume = GetDigit(DataShortcut.M_FragmentComposeData.M_CostMoney.ToString()) + UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_ASIA_139] + DataShortcut.M_FragmentComposeData.M_CostMoney.ToString();
            acn.SetConsumablesView(consume);
        }
    }
    private string GetDigit(string str)
    {
        // Returns one space for each character of str.
        string space = string.Empty;
        for (int i = 0; i < str.Length; i++)
        {
            space += " ";
        }
        return space;
    }
    #endregion
}
