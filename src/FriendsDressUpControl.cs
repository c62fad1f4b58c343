/*
 * Controller for the dressup shop view. A category click lists shop items of that type for the
 * player's gender, and clicking a cell toggles the selection and previews the item by its small
 * type. Buy and use requests go out, and their acknowledgements refresh money, cells and the
 * stored dressup. The shop selection lives in DataShortcut.M_ShopData.m_ItemCodeSelected, where -1
 * means none. After a use acknowledgement the stored player info is written first and the preview
 * is then rebuilt from it.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendsDressUpControl : BaseViewControl<FriendsDressUpView>
{
    /// <summary>
    /// Values start at 1 and match an item's smallType; PreviewCode and OnUseItemAck cast smallType
    /// to this enum, so any other value falls through their switches without action.
    /// </summary>
    private enum SmallType
    {
        DyType=1,
        CommentType,
        FloatType,
        HeadType,
        SkinType
    }

    private FriendsDressUpType m_FriendsDressUpType;

    /// <summary>
    /// Index 0 is empty so that indices 1 to 5 line up with the type values used in OnTypeBtnClick;
    /// as a field initializer it reads the language texts once, when the control is constructed.
    /// </summary>
    private string[] friendsDressUpName =new string[]{string.Empty,
                                                      UserMgr.getInstance.languageReader[LanguageKey.FRIENDSDRESSUP_DYNAMIC], 
                                                      UserMgr.getInstance.languageReader[LanguageKey.FRIENDSDRESSUP_COMMMENT],  
                                                      UserMgr.getInstance.languageReader[LanguageKey.FRIENDSDRESSUP_FLOATAGE], 
                                                      UserMgr.getInstance.languageReader[LanguageKey.FRIENDSDRESSUP_HEAD], 
                                                      UserMgr.getInstance.languageReader[LanguageKey.FRIENDSDRESSUP_HOMEPAGE] };
   
    public FriendsDressUpControl()
    {
    }
    
    /// <summary>
    /// 初始化
    /// </summary>
    protected override void OnInit()
    {
    }

    /// <summary>
    /// 添加事件处理
    /// </summary>
    protected override void AddEvent()
    {
        this.AddCreateViewEvent(GameEvent.FRIENDSDRESSUP_VIEW_CREATE);
        this.AddOpenViewEvent(GameEvent.FRIENDSDRESSUP_VIEW_OPEN);
        this.AddCloseViewEvent(GameEvent.FRIENDSDRESSUP_VIEW_CLOSE);
        this.AddSingleViewEvent(GameEvent.FRIENDSDRESSUP_TYPEBTN_CLICK, this.OnTypeBtnClick);

        //商店
        this.AddSingleViewEvent(GameEvent.SHOP_LISTCELLCONTENT_CLICK, this.OnShopListCellClick);
        this.AddSingleViewEvent(GameEvent.SHOP_SHBUYITEM_ACK, this.OnBuyItemAck);
        this.AddSingleViewEvent(GameEvent.SHOP_BUYNOW_CLICK, this.OnListBuyClick);

        //使用
        this.AddSingleViewEvent(GameEvent.DRESSUP_USE_CLICK, this.OnUseItemReq);
        // Using an item goes out as a backpack double-click request, and its result comes back on
        // BACKPACK_DBLCLICK_ACK.
        this.AddSingleViewEvent(GameEvent.BACKPACK_DBLCLICK_ACK, this.OnUseItemAck);

        //关闭预览
        this.AddSingleViewEvent(GameEvent.FRIENDSDRESSUP_PREVIEW_CLOSE, this.OnClosePreview);
 }

    /// <summary>
    /// 创建
    /// </summary>
    /// <param name="objs"></param>
    protected override void OnCreateView(params object[] objs)
    {
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="objs"></param>
    protected override void OnInitView(params object[] objs)
    {
        if(this.acn == null)
        {
            Singleton<LogManager>.instance.DebugLogError("FriendsDressUp View Missing!");
            return;
        }
        OnRefreshMoney();
        // Clears any selection left from an earlier visit, so no cell starts highlighted.
        DataShortcut.M_ShopData.m_ItemCodeSelected = -1;
        SetData();
    }

    /// <summary>
    /// 点击商品
    /// </summary>
    /// <param name="objs"></param>
    private void OnShopListCellClick(params object[] objs)
    {
        int itemCode = (int)objs[0];
        // e.g. with 5 selected, clicking 5 sets -1 and clicking 8 sets 8; the preview below runs
        // with the clicked code either way.
        DataShortcut.M_ShopData.m_ItemCodeSelected = DataShortcut.M_ShopData.m_ItemCodeSelected == itemCode ? -1 : itemCode;
        acn.RefreshCell();
        PreviewCode(itemCode);
    }

    /// <summary>
    /// 设置头像昵称珠
    /// </summary>
    private void SetData() 
    {
        BlogUser myInfo =   DataShortcut.M_FriendsBlogUserData.GetMyInfomation();
        // The sample content uses the player's nickname and head image, with the current local
        // time as its timestamp.
        acn.SetContent(myInfo.NickName, myInfo.HeadImg, System.DateTime.Now.ToString());
    }

    /// <summary>
    /// 预览物品
    /// </summary>
    /// <param name="itemCode"></param>
    private void PreviewCode(int itemCode)
    {
        // The item's smallType picks the preview: blog and comment styles appear on the sample
        // dynamic, float and skin go out as events, and head frames update in place.
        int smallType = Singleton<ItemInformationManager>.instance[itemCode].smallType;
        switch((SmallType)smallType)
        {
            case SmallType.DyType:
                acn.UpdateDy(itemCode);
                acn.OpenDy(true);
                acn.OpenComment(false);
                SetData();
                break;
            case SmallType.CommentType:
                acn.UpdateCom(itemCode);
                acn.OpenComment(true);
                // A comment style is previewed inside a dynamic, so both sample parts are opened.
                acn.OpenDy(true);
                SetData();
                break;
            case SmallType.FloatType:
                acn.OpenDy(false);
                acn.OpenComment(false);
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSDRESSUP_PREVIEW_FLOAT, itemCode);
                break;
            case SmallType.HeadType:
                acn.OpenDy(false);
                acn.OpenComment(false);
                acn.UpdateHeadFrame(itemCode);
                break;
            case SmallType.SkinType:
                acn.OpenDy(false);
                acn.OpenComment(false);
                acn.UpdateSkin(itemCode);
                // Passes false here; OnClosePreview raises the same event with true after
                // restoring the stored skin.
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSDRESSUP_PREVIEW_SKIN,false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 关闭预览
    /// </summary>
    /// <param name="objs"></param>
    private void OnClosePreview(params object[] objs)
    {
            // Restores skin, head frame and float from the stored player info and closes both
            // sample parts; blog and comment styles need no restore because their sample is simply
            // hidden.
            BlogUser myInfo = DataShortcut.M_FriendsBlogUserData.GetMyInfomation();
            acn.UpdateSkin(myInfo.SkinDressup);
            acn.UpdateHeadFrame(myInfo.HeadDressup);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSDRESSUP_PREVIEW_SKIN, true);
            acn.OpenDy(false);
            acn.OpenComment(false);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSDRESSUP_PREVIEW_FLOAT, myInfo.FloatDressup);
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected override void OnUpdate()
    {
        
    }

    /// <summary>
    /// 重置
    /// </summary>
    public override void Reset() 
    {
        // Unlike OnClosePreview, this restores only the skin and head frame.
        BlogUser myInfo = DataShortcut.M_FriendsBlogUserData.GetMyInfomation();
        acn.UpdateSkin(myInfo.SkinDressup);
        acn.UpdateHeadFrame(myInfo.HeadDressup);
    }

    /// <summary>
    /// 点击分类按钮
    /// </summary>
    /// <param name="objs"></param>
    private void OnTypeBtnClick(params object[] objs)
    {
        int type = (int)objs[0];
        // The same int is both the index into friendsDressUpName and, through the enum, the
        // smallType matched in SortByType; e.g. 4 gives the head label and the items whose
        // smallType is 4.
        m_FriendsDressUpType = (FriendsDressUpType)((int)objs[0]);
        acn.RefreshItems(SortByType(m_FriendsDressUpType),friendsDressUpName[type]);
    }

    /// <summary>
    /// 根据道具类型分类
    /// </summary>
    /// <param name="dressUpType"></param>
    /// <returns></returns>
    private List<int> SortByType(FriendsDressUpType dressUpType)
    {
        // The shop type is set before codes are read; OnListBuyClick later passes
        // M_ShopData.M_ShopType to the buy panel.
        DataShortcut.M_ShopData.SetShopType(ShopType.FriendsDressUp);
        List<int> itemList = new List<int>();
        List<int> itemCodeList = DataShortcut.M_ShopData.GetItemCodesByShop(ShopType.FriendsDressUp);
        Gender gender = DataShortcut.GetMyDatail().M_Gender;
        for (int i = 0; i < itemCodeList.Count; i++)
        {
            ItemInformationManager.ItemInformation iteminfo =Singleton<ItemInformationManager>.instance[itemCodeList[i]];
            if(iteminfo.smallType == (int)dressUpType)
            {
                // Keeps items of the player's gender plus those marked _NONE; e.g. a male player
                // gets male and ungendered items but no female ones.
                if(iteminfo.M_Gender == gender || iteminfo.M_Gender==Gender._NONE)
                {
                    itemList.Add(itemCodeList[i]);
                }
            }
        }

        return itemList;
    }

    /// <summary>
    /// 刷新预览
    /// </summary>
    /// <param name="itemCode"></param>
    /// <param name="isClickCell"></param>
    private void OnRefreshPreview(int itemCode,bool isClickCell)
    {
       
    }

    /// <summary>
    /// 购买物品
    /// </summary>
    /// <param name="objs"></param>
    private void OnBuyItemAck(params object[] objs)
    {
        // Money and cells refresh before the result is checked, so a failed purchase still redraws
        // them.
        OnRefreshMoney();
        acn.RefreshCell();

        int result = (int)objs[0];
        if(result == 0)
        {
            int productId = (int)objs[1];
            int itemCode = Singleton<ShopInformationManager>.instance[productId].itemCode;
            acn.RefreshCell();
        }
    }
    

    /// <summary>
    /// 点击购买按钮
    /// </summary>
    /// <param name="objs"></param>
    private void OnListBuyClick(params object[] objs)
    {
        // The selection is cleared before the buy panel opens, so the next cell refresh shows no
        // highlighted item.
        DataShortcut.M_ShopData.m_ItemCodeSelected = -1;
        int productId = (int)objs[0];
        SingletonBehaviour<GameMainControl>.instance
                .GetPanelBuySystem().ShowPanelBuyFriends(productId, DataShortcut.M_ShopData.M_ShopType, 1, "Dialog1", null);
    }

    /// <summary>
    /// 刷新货币
    /// </summary>
    private void OnRefreshMoney()
    {
        UserDetail userInfo = DataShortcut.GetMyDetail();
       acn.InitMoney(userInfo.M_GoldCash, userInfo.M_DiamondCash);
    }

	/// <summary>
	/// 使用物品请求
	/// </summary>
	/// <param name="objs"></param>
	private void OnUseItemReq(params object[] objs)
	{
        BackPackMessage.HODblClickReq((int)objs[0], 1);
    }

    /// <summary>
    /// 使用物品返回
    /// </summary>
    /// <param name="objs"></param>
    private void OnUseItemAck(params object[] objs)
    {
      int result =(int)objs[0];
      // Codes -15 and -16 each show their own notice and return before any cell refresh or stored
      // state change.
      if(result == -15)
      {
          PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["DRESSUPNOBODY"], "Notice");
          return;
      }
      else if (result == -16)
      {
          PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["DRESSUPNOBODY2"], "Notice");
          return;
      }
      acn.RefreshCell();
      int itemcode =(int)objs[1];
      BlogUser myInfo = DataShortcut.M_FriendsBlogUserData.GetMyInfomation();
      // objs[2] must be a boxed byte; a boxed int there would make this unboxing cast throw.
      byte usestate = (byte)objs[2];
      int smallType = Singleton<ItemInformationManager>.instance[itemcode].smallType;
      // A use state of 0 means the item was removed; the stored dressup takes the fallback code.
      if (usestate == 0)
      {
          // Comment and skin get fixed nonzero codes here, and the other three types get 0.
          switch ((SmallType)smallType)
          {
              case SmallType.CommentType:
                  itemcode = 930000;
                  myInfo.CommentDressup = itemcode;
                  break;
              case SmallType.DyType:
                  itemcode = 0;
                  myInfo.BlogDressup = itemcode;
                  break;
              case SmallType.FloatType:
                  itemcode = 0;
                  myInfo.FloatDressup = itemcode;
                  break;
              case SmallType.HeadType:
                  itemcode = 0;
                  myInfo.HeadDressup = itemcode;
                  break;
              case SmallType.SkinType:
                  itemcode = 960000;
                  myInfo.SkinDressup = itemcode;
                  break;
          }
      }
      else
      {
          // A smallType outside the enum matches no case and leaves the stored info untouched.
          switch ((SmallType)smallType)
          {
              case SmallType.DyType:
                  // An equip writes the new item into the player's stored blog dressup.
                  myInfo.BlogDressup = itemcode;
                  break;
              case SmallType.CommentType:
                  myInfo.CommentDressup = itemcode;
                  break;
              case SmallType.FloatType:
                  myInfo.FloatDressup = itemcode;
                  break;
              case SmallType.HeadType:
                  myInfo.HeadDressup = itemcode;
                  break;
              case SmallType.SkinType:
                  myInfo.SkinDressup = itemcode;
                  break;
          }
      }
      // This runs after the stored info is written, so the skin, head frame and float it reapplies
      // are the ones just changed.
      OnClosePreview();

    }
}
