/*
 * Drives the ladder rank panel from game events. Opening binds the view, tab clicks request a rank
 * list, and each list change finds the local player's entry for the my-rank strip and then selects
 * the first entry. An entry can be selected at refresh or by a cell click that carries its data
 * index. Selecting one stores it and fires a user detail request tagged with this controller. The
 * matching acknowledgement reads role info for that entry, plus the partner's in couple games, and
 * passes both to the view.
 */
using UnityEngine;

public class LadderRankControl : BaseViewControl<LadderRankView>
{
    LadderRankView viewInstance { get { return acn; } }
    /// <summary>
    /// Entry whose avatar is shown. It is set when an entry is selected and read again when the
    /// detail acknowledgement arrives.
    /// </summary>
    LadderRankModelNode m_SelectedRankCellData = null;
    public LadderRankControl()
    {

    }
    #region override

    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.LADDER_RANK_OPEN);
        AddCloseViewEvent(GameEvent.LADDER_RANK_CLOSE);
        AddSingleViewEvent(GameEvent.LADDER_RANK_CLICK_CLOSE, OnClickClose);
        AddSingleViewEvent(GameEvent.LADDER_RANK_CLICK_UP, ViewClickUP);
        AddSingleViewEvent(GameEvent.LADDER_RANK_CLICK_DOWN, ViewClickDown);
        AddSingleViewEvent(GameEvent.LADDER_RANK_LIST_CHANGE, Refresh);
        AddSingleViewEvent(GameEvent.LADDER_RANK_DATAVIEW_CELL_CLICKED, OnSwitchAvatar);
        AddSingleViewEvent(GameEvent.GET_USER_DETAIL_ACK, OnUserDetailAck);
    }

    public override void Reset()
    {
        // Clearing the selection makes a later avatar request return without firing.
        m_SelectedRankCellData = null;
    }

    protected override void OnInitView(params object[] objs)
    {
        if (null != viewInstance)
        {
            viewInstance.CheckBoxShow(true);
            // The down tab is only offered when the season info reports a preview season.
            if (DataShortcut.M_LadderData.M_CurSeasonInfo.HasPreviewSeason())
            {
                viewInstance.SetDownBtnState(true);
            }
            else
            {
                viewInstance.SetDownBtnState(false);
            }
            Refresh();
        }
    }

    void ClickRankCloseBtn(params object[] objs)
    {
        viewInstance.gameObject.SetActive(false);
    }

    protected override void OnUpdate()
    {

    }
    #endregion
    #region command
    protected void OpenView(params object[] objs)
    {
        if (viewInstance)
        {
            viewInstance.OpenView();
        }
    }

    protected void SignUp(params object[] objs)
    {
    }
    #endregion

    #region Event Response

    void ViewClickUP(params object[] objs)
    {
        LadderMessage.LM_RANKLIST_REQ(0);
    }

    void ViewClickDown(params object[] objs)
    {
           LadderMessage.LM_RANKLIST_REQ(1);
    }

    void Refresh(params object[] objs)
    {
        {
            {
                UserDetail meDetailData = DataShortcut.GetMyDatail();
                string myNickName = meDetailData.M_NickName;
                int dataCount = Singleton<LadderRankModel>.instance.count;
                LadderRankModelNode meData = null;
                // A player matches on either the main nickname or the couple partner's nickname.
                // meData is reset to null on each miss, so it is non-null only after a break on a
                // match, and it stays null for an empty list.
                for (int listIndex = 0; listIndex < dataCount; listIndex++)
                {
                    meData = Singleton<LadderRankModel>.instance.GetDataValueAt(listIndex);
                    if (myNickName == meData.nick || myNickName == meData.coupleNick)
                    {
                        break;
                    }
                    else
                    {
                        meData = null;
                    }
                }
                viewInstance.ShowMyRank(meData);
            }
        }
        // Index 0 is boxed into the params array, so each refresh shows the first entry's avatar.
        OnSwitchAvatar(0);
    }
    void OnSwitchAvatar(params object[] objs)
    {
        // The argument is the data index sent by the view.
        int cellIndex = (int)objs[0];
        m_SelectedRankCellData = Singleton<LadderRankModel>.instance.GetDataValueAt(cellIndex);
        RequestSelectedRankViewCellAvatar();
    }

    void RequestSelectedRankViewCellAvatar()
    {
        if (m_SelectedRankCellData == null)
        {
            return;
        }
        string nickName = m_SelectedRankCellData.nick;
        UserDetailTaskData taskData = new UserDetailTaskData();
        // Passing this as the requester lets OnUserDetailAck tell its own reply apart from
        // acknowledgements meant for others.
        taskData.SetInfo(Singleton<ServerManager>.instance.M_MyGSCode, nickName, this,m_SelectedRankCellData.M_isCoupleGame, false);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL, taskData);
    }

    void OnUserDetailAck(params object[] objs)
    {
        // GET_USER_DETAIL_ACK is shared, so replies whose second argument is not this controller
        // are ignored.
        if (this != objs[1])
        {
            return;
        }
        string nickName = m_SelectedRankCellData.nick;
        string nickNameCouple = m_SelectedRankCellData.coupleNick;
        RoleInfo roleInfo = DataShortcut.M_UserData.GetRoleInfoByNickName(nickName);
        RoleInfo roleInfoCouple = null;
        // Couple role info is only looked up for couple games. Otherwise the view receives null
        // for the second avatar.
        if (m_SelectedRankCellData.M_isCoupleGame)
        {
            roleInfoCouple = DataShortcut.M_UserData.GetRoleInfoByNickName(nickNameCouple);
        }
        viewInstance.ShowAvatar(roleInfo, roleInfoCouple);
    }

    void OnClickClose(params object[] objs)
    {
        viewInstance.gameObject.SetActive(false);
    }
    #endregion
}
