/*
 * Gift-sending panel view. It announces itself to the controller through the open event on Awake
 * and the close event on OnDestroy. Grid selections, typed counts and send clicks become game
 * events rather than direct controller calls. The controller pushes data back through the public
 * setters for receiver name, item list, price, weight, count, message, diamonds and send-button
 * state.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendsGiftSendView : BaseView
{
    [SerializeField]
    private UILabel m_ShowNameBottom;       //送礼对象名称
    [SerializeField]
    private UILabel m_Messge;               //赠送留语
    [SerializeField]
    private UILabel m_BuyNum;               //赠送数量
    [SerializeField]
    private UILabel m_Price;                //赠送价格
    [SerializeField]
    private UILabel m_FeedingWeight;        //体重
    [SerializeField]
    private UIResourceGrid m_FriendsGiftGrid;
    [SerializeField]
    private GridIntContents m_FriendsGridIntItem;

    [SerializeField]
    private UIInput m_Input;
    [SerializeField]
    private UILabel m_MessageInput;

    [SerializeField]
    private UILabel m_DiamondLabel;

    [SerializeField]
    private GameObject m_SendButton;
    [SerializeField]
    private GameObject m_SendButtonGray;

    private void Awake()
    {
        // Passes itself so the controller can hold this view. This runs before the grid and input
        // handlers are hooked.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.FRIENDSGIFT_VIEW_OPEN, this);

        m_FriendsGiftGrid.ItemSelected += OnSelect;
        m_Input.onInputChanged += OnNumChange;
    }

    private void OnDestroy()
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.FRIENDSGIFT_VIEW_CLOSE);

        // Unhooking mirrors Awake, so the grid and input stop calling into a destroyed view.
        m_FriendsGiftGrid.ItemSelected -= OnSelect;
        m_Input.onInputChanged -= OnNumChange;
    }

    private void OnSelect(object obj, Transform trans)
    {
        // Only clicks on the child named ButtonCell count as a selection. For these, obj must be a
        // boxed int item code.
        if (trans.name.Equals("ButtonCell"))
        {
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.SHOP_LISTCELLCONTENT_CLICK, (int)obj);
            Debug.LogError((int)obj);
        }
    }


    //设置送礼对象名称
    public void SetReceiverName(string name)
    {
        m_ShowNameBottom.text = name;
    }

    //刷新物品列表
    public void RefreshItems(List<int> items)
    {
        // The grid is reset before its contents are swapped. refreshCount then takes the list
        // size, so the grid builds one cell per item code.
        m_FriendsGridIntItem.resourceGrid.Reset();
        m_FriendsGridIntItem.intContents = items;
        m_FriendsGridIntItem.resourceGrid.refreshCount = items.Count;
    }

    public void SetBuyInfo(int price, int weight, int count, string message)
    {
        m_Price.text = price.ToString();
        m_BuyNum.text = count.ToString();
        m_Messge.text = message;
        // Weight is shown as a number with a g suffix, so 450 becomes 450g.
        m_FeedingWeight.text = weight + "g";
    }

    public void RefreshCell()
    {
        m_FriendsGiftGrid.RefreshCells();
    }


    //修改购买数量 发送消息
    public void BuyCountChange(int count)
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.FRIENDSGIFT_VIEW_CHANGEBUYCOUNT, count);
    }

    //点击赠送
    public void OnSendClick()
    {
        string message = m_MessageInput.text;
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.FRIENDSGIFT_VIEW_SENDCLICK, message);
    }


    private void OnNumChange(string num)
    {
        int count = 0;
        // Non-numeric text, such as an empty field, is ignored and sends no event.
        if (int.TryParse(num, out count))
        {
            // Zero is forced to 1 in both the count and the field text. Negative numbers pass
            // through unchanged.
            if (count == 0)
            {
                count = 1;
                m_Input.text = "1";
            }
            Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.FRIENDSGIFT_VIEW_CHANGEBUYCOUNT, count);
        }
    }

    //点击关闭
    public void ClosePanel()
    {
        this.gameObject.SetActive(false);
    }

    public void SetDiamondCount(int count)
    {
        m_DiamondLabel.text = count.ToString();
    }

    public void SetSendState(bool state)
    {
        m_SendButton.SetActive(state);
        // The normal and grey buttons are always shown as opposites.
        m_SendButtonGray.SetActive(!state);
    }

}
