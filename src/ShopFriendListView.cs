/*
 * A friend-picker popup. While enabled, it wires its close, cancel and confirm buttons and the
 * list's item clicks. It announces opening (passing itself) and closing through the game event
 * hub. Clicking a row only records that row's data index. Confirm raises the close-click event
 * first, then the confirm event carrying the nickname looked up in the social data at that index.
 * The list contents are supplied through InitDataView.
 */
using UnityEngine;

public class ShopFriendListView : BaseView
{
    [SerializeField]
    private UIDataView dataViewFriendList;
    [SerializeField]
    private UIEventListener m_BtnClose;
    [SerializeField]
    private UIEventListener m_BtnCancle;
    [SerializeField]
    private UIEventListener m_BtnConfirm;

    private int listIndex = -1;

    private void OnEnable()
    {
        // Reset on every enable so a row picked during an earlier opening cannot be confirmed; -1
        // means nothing picked, and confirm then does nothing.
        listIndex = -1;
        m_BtnClose.onClick += OnCloseClick;
        m_BtnCancle.onClick += OnCloseClick;
        m_BtnConfirm.onClick += OnConfirmClick;
        dataViewFriendList.ItemClicked += OnFriendListCellClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_FRIENDLISTVIEW_OPEN, this);
    }

    private void OnDisable()
    {
        m_BtnClose.onClick -= OnCloseClick;
        m_BtnCancle.onClick -= OnCloseClick;
        m_BtnConfirm.onClick -= OnConfirmClick;
        dataViewFriendList.ItemClicked -= OnFriendListCellClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_FRIENDLISTVIEW_CLOSE);
    }

    public void InitDataView(SocialDataCollection dataCollection)
    {
        dataViewFriendList.DataCollection = dataCollection;
    }

    private void OnCloseClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_FRIENDLISTCLOSE_CLICK);
    }

    private void OnFriendListCellClick(int cellIndex, int dataIndex, string message)
    {
        listIndex = dataIndex;
    }

    private void OnConfirmClick(GameObject obj)
    {
        if (listIndex != -1)
        {
            OnCloseClick(null);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_FRIENDLISTCONFIRM_CLICK, (DataShortcut.M_SocialData.GetAttentionFriendInfoByIndex(listIndex)).nickName);
        }
    }
}
