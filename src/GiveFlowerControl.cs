/*
 * Controller for the flower-giving dialog that answers GiveFlowerView events, keeps the chosen
 * flower and the amount to send, and writes results back through acn. Five flower slots map to
 * item codes 800001 to 800005 by slot index, and their bag counts are cached in flowerGroup. The
 * recipient nickname arrives at view creation, and the view is filled on init and after every
 * selection. The stepper, keypad and send events all clamp the amount to what the bag holds, and
 * the charm total is shown as charmLv times the amount.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GiveFlowerControl : BaseViewControl<GiveFlowerView>
{
    private UserDetail m_UserDetail;
    /// <summary>
    /// Bag count per flower slot, indexed like the view's slots.
    /// </summary>
    private int[] flowerGroup = new int[5];
    /// <summary>
    /// Amount shown to send: 0 when none of the selected flower is owned, otherwise starting at 1.
    /// </summary>
    private int count = 1;
    private int countOfSelectedFlower;
    private int selectedFlowerItemCode = 800001;
    private int charmLv;
    private int index;
    private string m_NickName;

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.GIVEFLOWER_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.GIVEFLOWER_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.GIVEFLOWER_VIEW_CLOSE);
        
        AddSingleViewEvent(GameEvent.GIVEFLOWER_VIEW_JIA, OnClickJiaHao);
        AddSingleViewEvent(GameEvent.GIVEFLOWER_VIEW_JIAN, OnClickJianHao);
        AddSingleViewEvent(GameEvent.GIVEFLOWER_VIEW_FLOWERCLICK, OnFlowerClicked);
        AddSingleViewEvent(GameEvent.GIVEFLOWER_VIEW_FLOWERREFRESH, InitFlowerView);
        AddSingleViewEvent(GameEvent.GIVEFLOWER_VIEW_SETMAXVALUE, OnSetMaxValue);
        AddSingleViewEvent(GameEvent.GIVEFLOWER_VIEW_SENDFLOWER, OnClickSendFlower);
        AddSingleViewEvent(GameEvent.GIVEFLOWER_VIEW_UPDATEFLOWERCOUNTS, AfterSendFlower);
        AddSingleViewEvent(GameEvent.GIVEFLOWER_VIEW_FORMATSENDFLOWERNUMS, FormatSendFlowernums);
        AddSingleViewEvent(GameEvent.GIVEFLOWER_VIEW_DELETENUMBER, OnDeleteNumber);
        AddSingleViewEvent(GameEvent.SHOP_SHBUYITEM_ACK, AfterBuyFlower);
        AddSingleViewEvent(GameEvent.GIVEFLOWER_VIEW_OK_CLICK, OnOkClick);
    }

    protected override void OnCreateView(params object[] objs)
    {
        m_NickName = (string)objs[0];
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            InitFlowerView();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("GiveFlower View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {

    }

    private void InitFlowerView(params object[] objs)
    {
        InitFlowerView();
    }

    private void InitFlowerView() 
    {
        for (int i = 0; i < 5; i++)
        {
            int itemCode = 800001 + i;
            ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[itemCode];
            int count = DataShortcut.M_BagData.GetItemTimes(itemCode);

            acn.InitFlowerView(i, item.permissions, item.itemName, count);
            flowerGroup[i] = count;
            float itemAlpha = 0;
            string spriteName = string.Empty;
            if (item.quality == 0)
            {
                itemAlpha = 0;
            }
            else
            {
                itemAlpha = 1;
                spriteName = "Quality" + item.quality;
            }
            acn.SetFlowerInfo(i, item.itemName, itemCode.ToString(), itemAlpha, spriteName);
        }

        // Starts with the first flower; index 1 here matches the itemCode % 10 lookup in
        // OnFlowerClicked for 800001.
        charmLv = ChatManager.flower_charm_value[1];
        countOfSelectedFlower = DataShortcut.M_BagData.GetItemTimes(800001);
        count = countOfSelectedFlower == 0 ? 0 : 1;
        acn.SetGiveFlowerData(m_NickName, charmLv.ToString(), count);
        selectedFlowerItemCode = 800001;
        index = 0;
    }

    private void OnClickJiaHao(params object[] objs)
    {
        // objs[0] is the amount shown. It rises by one but never past the owned count, so with 4
        // owned, 4 stays 4.
        int input = countOfSelectedFlower == 0 ? 0 : Math.Min(countOfSelectedFlower, ((int)objs[0]) + 1);
        acn.SetSendFlowerNums(input.ToString(), (charmLv * input).ToString());
    }

    private void OnSetMaxValue(params object[] objs)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NUMBERINPUT_VIEW_SetMaxValue, new object[] { countOfSelectedFlower });
    }

    private void OnClickJianHao(params object[] objs)
    {
        // Steps down by one with a floor of 1, or shows 0 when none is owned.
        int input = countOfSelectedFlower == 0 ? 0 : Math.Max(1, ((int)objs[0]) - 1);
        acn.SetSendFlowerNums(input.ToString(), (charmLv * input).ToString());
        Debug.LogError(input.ToString());
    }

    private void OnFlowerClicked(params object[] objs)
    {

        index = (int)objs[0];
        
        // Array.IndexOf in the view yields -1 for an unknown trigger, and that value is ignored.
        if (index != -1)
        {
            selectedFlowerItemCode = 800001 + index;

            int amount = flowerGroup[index];
            // With none owned, offers a VIP shop purchase to members, shows a membership prompt to
            // others, or shows an error when the shop sells no such product. Selection still
            // proceeds below.
            if (amount == 0)
            {
                List<int> idList = DataShortcut.M_ShopData.GetProductIDsByItem(selectedFlowerItemCode, ShopType.Vip);
                if (idList.Count > 0)
                {
                    if (DataShortcut.M_UserData.M_MyDetail.M_Membership > 0)
                    {
                        SingletonBehaviour<GameMainControl>.instance.GetPanelBuySystem().ShowPanelBuy(selectedFlowerItemCode, ShopType.Vip, 1, "Dialog1", null, 0);
                    }
                    else  
                    {
                        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["BUY_FLOWER_NEED_MEMBERSHIP"], -250);
                    }
                }
                else
                {
                    PromptDlg.getInstance.initSimple(LanguageKey.CHAT_FLOWER_ERR_1, -250);
                }

            }
            // The last digit of the item code picks the charm value: 800003 % 10 gives 3 for slot
            // 2.
            charmLv = ChatManager.flower_charm_value[selectedFlowerItemCode % 10];
            
            for (int i = 0; i < 8; i++)
            {
                acn.SetFlowerSelectedObjActive(i, index);
            }
            countOfSelectedFlower = DataShortcut.M_BagData.GetItemTimes(selectedFlowerItemCode);
            count = countOfSelectedFlower == 0 ? 0 : 1;
            acn.SetGiveFlowerData(m_NickName, charmLv.ToString(), count);
        }
    }

    private void OnClickSendFlower(params object[] objs)
    {
        int number = (int)objs[0];
        // An amount of zero shows a prompt and sends nothing.
        if (number == 0)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_475, -250);
            return;
        }
        Singleton<ChatManager>.instance.OnXGSendFlowerReq(m_NickName, selectedFlowerItemCode, number);
    }

    private void AfterSendFlower(params object[] objs)
    {
        countOfSelectedFlower = DataShortcut.M_BagData.GetItemTimes(selectedFlowerItemCode);
        flowerGroup[index] = countOfSelectedFlower;
        acn.SetAfterSendFlowerCounts(index, countOfSelectedFlower);
        // objs[1] is a signed amount. Only a negative value replaces count, by its absolute size;
        // otherwise the previous count stays.
        int flowerCount = (int)objs[1];
        if (flowerCount < 0)
        {
            count = countOfSelectedFlower == 0 ? 0 : Math.Abs(flowerCount);
        }
        // Passes the charm total for count as the second argument.
        acn.SetGiveFlowerData(m_NickName, (charmLv * count).ToString(), count);
        PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_478, -250);
    }

    private void AfterBuyFlower(params object[] objs)
    {
        int shopIndex = (int)objs[1];
        ShopInformationManager.ShopInformation shopInfo = Singleton<ShopInformationManager>.instance[shopIndex];
        int itemCode = shopInfo.itemCode;
        // Only purchases of item codes 800001 to 800006 refresh this dialog; other shop buys are
        // ignored.
        if (itemCode < 800001 || itemCode > 800006)
        {
            return;
        }
        countOfSelectedFlower = DataShortcut.M_BagData.GetItemTimes(itemCode);
        // Writes the bought item's bag count into the currently selected slot.
        flowerGroup[index] = countOfSelectedFlower;
        acn.SetAfterSendFlowerCounts(index, countOfSelectedFlower);
        count = countOfSelectedFlower == 0 ? 0 : 1;
        acn.SetGiveFlowerData(m_NickName, (charmLv * count).ToString(), count);
    }

    private void FormatSendFlowernums(params object[] objs)
    {
        string input = (string)objs[1];
        string str = (string)objs[0];
        // objs[0] is the pressed digit and objs[1] the amount shown. A shown 0 is replaced by the
        // digit, and anything else has it appended: "12" and 3 give "123", and an empty amount (as
        // after the keypad opens) gives just the digit.
        if (input == "0" && str != "0")
        {
            input = str.ToString();
        }
        else if (input == "0" && str == "0")
        {
            input = "0";
        }
        else if (input != "0")
        {
            input += str.ToString();
        }

        // Clamps to the owned count. The length test runs first, so with 50 owned "123" is cut to
        // "50", and a long digit string is never parsed.
        if (input.Length > countOfSelectedFlower.ToString().Length || int.Parse(input) > countOfSelectedFlower)
        {
            input = countOfSelectedFlower.ToString();
        }

        // At least 1 is sent unless none is owned.
        int sendCount = countOfSelectedFlower == 0 ? 0 : Mathf.Max(1, int.Parse(input));
        acn.SetSendFlowerNums(sendCount.ToString(), (charmLv * sendCount).ToString());
    }

    private void OnDeleteNumber(params object[] objs)
    {
        string str = (string)objs[0];

        // Drops the last digit: "123" becomes "12", and a single digit leaves an empty string that
        // shows as 0.
        if (str.Length < 2)
        {
            str = string.Empty;
        }
        else
        {
            str = str.Substring(0, str.Length - 1);
        }

        int sendCount = str == string.Empty ? 0 : int.Parse(str);
        acn.SetSendFlowerNums(sendCount.ToString(),(charmLv * sendCount).ToString());
    }

    private void OnOkClick(params object[] objs)
    {
        string iputString = (string)objs[0];
        // Confirming 0 turns it into 1, and an empty amount becomes 1, or 0 when none is owned.
        if (iputString == "0")
        {
            iputString = "1";
        }
        if (iputString == string.Empty)
        {
            iputString = countOfSelectedFlower == 0 ? "0" : "1";
        }
        int sendCount = int.Parse(iputString);
        acn.SetSendFlowerNums(sendCount.ToString(), (charmLv * sendCount).ToString());
    }
}
