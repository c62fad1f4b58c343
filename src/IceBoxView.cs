/*
 * Lists ice box entries from a FriendsGiftRankCollection and reports opening, closing and cell
 * clicks as game events. The controller supplies the collection, a resource callback and the title
 * text through the public setters.
 */
using UnityEngine;
using System;

/// <summary>
/// 选中FriendsGiftRankView 中的IceboxCell 或者IceBox提醒cell
/// 或者 IceboxSingleView 中的PhotoCell
/// </summary>
public class IceBoxView : BaseView
{
    [SerializeField]
    private UIExtendDataView m_IceBoxDataView;
    [SerializeField]
    private UILabel m_IceBoxTitle;
    [SerializeField]
    private UILabel m_GiftNum;

    void Awake()
    {
        if (m_IceBoxDataView != null)
        {
            m_IceBoxDataView.ItemSelected += OnRankItemClick;
        }

        // Sent from Awake, so the open event fires once per instance. It pairs with the close
        // event from OnDestroy, not with enable or disable.
        Util.SendMessage(GameEvent.ICEBOX_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        Util.SendMessage(GameEvent.ICEBOX_VIEW_CLOSE);
    }

    void OnRankItemClick(int cellIndex, int index, string msg)
    {
        // Any other message is ignored. The remind cell event carries no index.
        if (msg == "iceBoxCell")
        {
            Util.SendMessage(GameEvent.FRIENDSGIFTRANK_ICEBOX_CLICK, index);
        }
        else if (msg == "iceBoxRemindCell")
        {
            Util.SendMessage(GameEvent.FRIENDSGIFTRANK_ICEBOXREMIND_CLICK);
        }
    }

    public void SetRankListDataCollection(FriendsGiftRankCollection friendsGiftRankCollection)
    {
        m_IceBoxDataView.DataCollection = friendsGiftRankCollection;
    }

    public void OnResourceHandler(Func<int,int> hander)
    {
        m_IceBoxDataView.OnResourceHandler = hander;
    }

    public void ResetView()
    {
        // Disabling then enabling makes Unity run the data view's OnDisable and then its OnEnable.
        m_IceBoxDataView.enabled = false;
        m_IceBoxDataView.enabled = true;
    }

    public void SetTitle(string title, string num = "")
    {
        m_IceBoxTitle.text = title;
        // Leaving out num clears the count label.
        m_GiftNum.text = num;
    }
}
