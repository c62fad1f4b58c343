/*
 * Paging view for the gift ranking panel with three tabs (send, receive and icebox). Each tab is a
 * checkbox whose state change recolours its label and raises an event for the controller. OnEnable
 * announces the view with itself and shows the rank list. OnDisable announces the close, re-checks
 * m_CheckBoxStart, hides the red dot and deactivates the object. The controller drives the view
 * back through SetRankListDataCollection, OnResourceHandler, SetRankTitle, SetCheckboxSend and the
 * panel toggles.
 */
using UnityEngine;

public class FriendsGiftRankView : PagingView
{
    public enum DataViewType
    {
        rankInfoList,
        iceBoxList,
        iceBoxSingle,
        Last,
    }

    #region Editor Fields
    [SerializeField]
    UICheckbox m_SendBox;

    [SerializeField]
    UICheckbox m_ReceiveBox;

    [SerializeField]
    UICheckbox m_IceBox;

    [SerializeField]
    UILabel m_SendLabel;

    [SerializeField]
    UILabel m_ReceiveLabel;

    [SerializeField]
    UILabel m_IceBoxLabel;

    [SerializeField]
    UIExtendDataView m_GiftRankDataView;

    [SerializeField]
    GameObject m_RankList;

    [SerializeField]
    GameObject m_IceBoxSingle;

    [SerializeField]
    UICheckbox m_CheckBoxStart;

    [SerializeField]
    GameObject m_DotSprite;
    #endregion

    /// <summary>
    /// Unselected and selected label colours, written as 0–255 channel values divided by 255; for
    /// example, 235/255 is about 0.92.
    /// </summary>
    Color _ColorNoClick = new Color(127 / 255.0f, 134 / 255.0f, 134 / 255.0f);
    Color _ColorClick = new Color(15 / 255.0f, 115 / 255.0f, 235 / 255.0f);
    #region Unity Messages
    protected override void OnAwake()
    {
        base.OnAwake();
        // The handlers are added once in OnAwake and not removed anywhere here, so they stay
        // attached for the object's lifetime.
        m_SendBox.onStateChange += this.OnCheckSendBox;
        m_ReceiveBox.onStateChange += this.OnCheckReceiveBox;
        m_IceBox.onStateChange += this.OnCheckIceBox;
    }

    void OnEnable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSGIFTRANK_VIEW_OPEN, this);
        SetDataViewActive(false);
    }

    void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSGIFTRANK_VIEW_CLOSE);
        m_CheckBoxStart.isChecked = true;
        SetDotActive(false);
        gameObject.SetActive(false);
    }
    #endregion

    #region Upper Level methods.

    public void SetRankListDataCollection(FriendsGiftRankCollection friendsGiftRankCollection)
    {
        // m_DataView is inherited from PagingView. The collection object is shared with the data
        // layer, so later changes made there show up here.
        m_DataView.DataCollection = friendsGiftRankCollection;
    }

    private void OnCheckSendBox(bool state)
    {
        m_SendLabel.color = state ? _ColorClick : _ColorNoClick;
        // Only the checked transition raises the event; unchecking just greys the label.
        if (state)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSGIFTRANK_VIEW_OPEN_RANKLIST, GiftRankListType.Send);
            SetObj(GiftRankListType.Send);
        }
    }

    private void OnCheckReceiveBox(bool state)
    {
        m_ReceiveLabel.color = state ? _ColorClick : _ColorNoClick;
        if (state)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSGIFTRANK_VIEW_OPEN_RANKLIST, GiftRankListType.Receive);
            SetObj(GiftRankListType.Receive);
        }
    }

    private void OnCheckIceBox(bool state)
    {
        m_IceBoxLabel.color = state ? _ColorClick : _ColorNoClick;
        if (state)
        {
            // The icebox tab raises its own event without a type argument and hides the red dot.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSGIFTRANK_VIEW_OPEN_ICEBOX);
            SetDotActive(false);
            SetObj(GiftRankListType.IceBox);
        }
    }

    public void SetRankTitle(string sendTxt, string receiveTxt, string iceboxTxt)
    {
        m_SendLabel.text = sendTxt;
        m_ReceiveLabel.text = receiveTxt;
        m_IceBoxLabel.text = iceboxTxt;
    }

    protected override void OnItemClick(int cellindex, int index, string msg)
    {
        // Only clicks tagged "photo" are forwarded, with the collection index, which the
        // controller turns into a member id.
        if (msg == "photo")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSGIFTRANK_GIFTRANK_CLICK, index);
        }
    }
    #endregion

    public void OnResourceHandler(System.Func<int, int> hander)
    {
        m_GiftRankDataView.OnResourceHandler = hander;
    }

    public void CloseIceBoxSingle()
    {
        m_RankList.SetActive(true);
        m_IceBoxSingle.SetActive(false);
    }

    /// <summary>
    /// true shows the single icebox panel in place of the rank list, and false does the reverse.
    /// </summary>
    public void SetDataViewActive(bool iceState)
    {
        m_RankList.SetActive(!iceState);
        m_IceBoxSingle.SetActive(iceState);
    }

    /// <summary>
    /// A type without a case leaves every checkbox unchanged.
    /// </summary>
    public void SetCheckboxSend(GiftRankListType type)
    {
        switch (type)
        {
            case GiftRankListType.Send:
                {
                    m_SendBox.isChecked = true;
                    break;
                }
            case GiftRankListType.Receive:
                {
                    m_ReceiveBox.isChecked = true;
                    break;
                }
            case GiftRankListType.IceBox:
                {
                    m_IceBox.isChecked = true;
                    break;
                }
        }
    }

    public void CloseIceBoxPanel()
    {
        // Reports whether the single icebox panel was visible, so the controller can go back one
        // level or close the panel.
        bool temp = m_IceBoxSingle.activeInHierarchy;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSGIFTRANK_GIFT_CLOSEICEBOXSINGLE, temp);
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    public void SetDotActive(bool state)
    {
        m_DotSprite.SetActive(state);
    }
}
