/*
 * Drives the fly chip upgrade screen by registering handlers for the FLYCHIPUP game events. When
 * the view initialises, it fills FlyChipUpData from bag data, then passes selection, upgrade and
 * popup events between that data and the view held in acn. Discount settings are loaded before any
 * bag item is added, because AddBagList prices each item from them. The list is sorted only once
 * FLYCHIPUP_INIT_LIST supplies a prop type. An upgrade click sends a request for the selected
 * item, and FLYCHIPUP_UP_ACK applies the acknowledged chip count, upgraded item and diamond cash.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// FileName:FlyChipUpControl.cs
/// Description:飞行翅膀升级界面的控制类
/// </summary>
public class FlyChipUpControl : BaseViewControl<FlyChipUpView>
{
    private FlyChipUpData m_data = DataShortcut.M_FlyChipUpData;
    private BagData bagData = DataShortcut.M_BagData;

    public FlyChipUpControl()
    {
    }

    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.FLYCHIPUP_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FLYCHIPUP_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FLYCHIPUP_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.FLYCHIPUP_INIT_LIST, OnInitList);
        AddSingleViewEvent(GameEvent.FLYCHIPUP_UP_ONCLICK, OnUpClick);
        AddSingleViewEvent(GameEvent.FLYCHIPUP_REFRESH_UP_BTN, OnRrefreshBtn);
        AddSingleViewEvent(GameEvent.FLYCHIPUP_UPDATE_CURINFO, OnUpdateCurInfo);
        AddSingleViewEvent(GameEvent.FLYCHIPUP_REFRESH_VIEW, OnRefreshUI);
        AddSingleViewEvent(GameEvent.FLYCHIPUP_UP_ACK, OnUpAck);
        AddSingleViewEvent(GameEvent.FLYCHIPUP_ClEAR_CURINFO, OnClearCurInfo);
        AddSingleViewEvent(GameEvent.FLYCHIPUP_SHOW_POPUP, OnShowPopup);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        // Without acn, no data is loaded and only an error is logged.
        if (acn != null)
        {
            InitData();
            OnRefreshUI();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FlyChipUp View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {
        m_data.ClearData();
    }

    //数据初始化
    private void InitData()
    {
        // Must run before AddData, because AddBagList looks up each item's discount in the data
        // stored here.
        InitDiscountData();
        m_data.SetFlyChipCount(bagData.GetItemTimes((int)ItemCode.FlyChip));
        AddData((int)SmallType.WING); //翅膀
        AddData((int)SmallType.RIDER); //坐骑
    }

    //添加原料数据
    private void AddData(int smallType)
    {
        List<int> ItemCodes = bagData.GetItemcodesByType((int)BigType.EQUIPPART, smallType);
        foreach (int itemCode in ItemCodes)
        {
            BagInformation info = bagData.GetBagInfoByItemcode(itemCode);
            m_data.AddBagList(info);
        }
    }

    //初始化打折数据
    public void InitDiscountData()
    {
        int discount = Singleton<GlobalManager>.instance.M_Discount;
        string[] itemCodes = Singleton<GlobalManager>.instance.M_DiscountItemCodes;
        // Each configured code string must be a decimal integer; otherwise int.Parse throws and no
        // discount is stored.
        int[] iItemCodes = new int[itemCodes.Length];
        for (int i = 0; i < itemCodes.Length; i++)
        {
            iItemCodes[i] = int.Parse(itemCodes[i]);
        }
        m_data.SetDiscount(discount, iItemCodes);
    }

    //初始化原料列表
    private void OnInitList(params object[] objs)
    {
        // objs[0] is an int that is cast to PropType. Setting it also re-sorts the displayed list.
        m_data.SetCurPropType((PropType)((int)objs[0]));
    }

    //升级翅膀按钮点击事件
    private void OnUpClick(params object[] objs)
    {
        acn.OnCloseConfigClick();
        // Expects an entry to be selected, because GetCurInfo returns null after ClearCurInfo.
        BackPackMessage.FLIGHT_LICENSE_UPGRADE_REQ(m_data.GetCurInfo().M_ItemCode);
    }

    //刷新升级按钮
    private void OnRrefreshBtn(params object[] objs)
    {
        acn.UpButtonSwitch((bool)objs[0]);
    }

    //更新当前信息
    private void OnUpdateCurInfo(params object[] objs)
    {
        // objs[0] is a one-based row index. Rows not marked CanUp are ignored, which leaves any
        // earlier selection in place.
        FlyChipListModelnfo info = m_data.GetInfoByIndex((int)objs[0]);
        if (info.M_SignType != SignType.CanUp)
        {
            return;
        }
        m_data.SetCurInfo(info);
    }

    //刷新UI
    private void OnRefreshUI(params object[] objs)
    {
        acn.OnShowUpList(true);
    }

    //升级选择界面回包
    private void OnUpAck(params object[] objs)
    {
        // objs holds the chip count, the upgraded item code and the diamond cash, in that order.
        // The sign is updated before sorting so the upgraded item leaves the CanUp group.
        // ClearCurInfo also raises the button-refresh event with false.
        m_data.SetFlyChipCount((int)objs[0]);
        m_data.UpdateSignByItemCode((int)objs[1]);
        DataShortcut.GetMyDatail().SetDiamondCash((int)objs[2]);
        m_data.ClearCurInfo();
        m_data.SortCurList();
        acn.RefreshList();
    }

    //清除当期选中信息
    private void OnClearCurInfo(params object[] objs)
    {
        m_data.ClearCurInfo();
    }

    /// <summary>
    /// 界面弹出
    /// </summary>
    /// <param name="objs">Objects.</param>
    private void OnShowPopup(params object[] objs)
    {
        int index = (int)objs[0];//打开界面的标识
        // Only index 0 opens a view; any other value does nothing.
        if (index == 0)
        {
            acn.ShowConfigUI();
        }
    }
}
