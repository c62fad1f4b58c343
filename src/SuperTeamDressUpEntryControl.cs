/*
 * Drives the dress-up entry screen, which lists a player's team roles by slot. Opening it resets
 * the backpack avatar data, makes sure the slot map exists and asks the server for the saved
 * roles. Get, save, delete and commit replies redraw the roles and the two buttons. Deleting
 * records the slot and sends a request, and committing asks for confirmation first and closes the
 * view on success.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuperTeamDressUpEntryControl : SuperTeamDressUpBaseControl<SuperTeamDressUpEntryView>
{
    public SuperTeamDressUpEntryControl()
        : base()
    {
    }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        AddCreateViewEvent(GameEvent.SUPERTEAMDRESSUPENTRY_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SUPERTEAMDRESSUPENTRY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SUPERTEAMDRESSUPENTRY_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SUPERTEAMDRESSUP_MEMBER_SAVE_AVATAR_MOTION_ACK, MemberSaveAvatarMotionAck);
        AddSingleViewEvent(GameEvent.SUPERTEAMDRESSUP_MEMBER_DEL_AVATAR_MOTION_ACK, OnMemberDelAvatarMotionAck);
        AddSingleViewEvent(GameEvent.SUPERTEAMDRESSUP_MEMBER_GET_AVATAR_MOTION_ACK, OnMemberGetAvatarMotionAck);
        AddSingleViewEvent(GameEvent.SUPERTEAMDRESSUPENTRY_ITEM_DELETE, OnItemDelete);
        AddSingleViewEvent(GameEvent.SUPERTEAMDRESSUP_MEMBER_COMIT_AVATAR_MOTION_CLICK, OnMemberComitAvatarMotionClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMDRESSUP_MEMBER_COMIT_AVATAR_MOTION_ACK, OnMemberComitAvatarMotionAck);
        AddSingleViewEvent(GameEvent.SUPERTEAMDRESSUP_ENTRY_HELP_CLICK, OnHelpClick);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_LINKRENDERSHOW, LinkRenderShow);
        AddSingleViewEvent(GameEvent.SUPERTEAMSHOWLEADER_PLAYMOTIONCLICK, PlayMotionClick);
    }

    protected override void OnCreateView(params object[] objs)
    {

    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_AVATAR_DATA);
            // InitData creates the map only when it is null, so slots from an earlier opening
            // remain.
            DataShortcut.M_SuperTeamDressUpData.InitData();
            SuperGroupMessage.OnSGMemberGetAvatarActionReq();
        }
        else
        {
            LogManager.instance.DebugLogError("SuperTeamDressUpEntry View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {
    }

    void MemberSaveAvatarMotionAck(params object[] objs)
    {
        int nRet = (int)objs[0];
        // Only success redraws; this control shows no dialog on failure.
        if (nRet == 0)
        {
            RefreshItemList();
            RefreshBtn();
        }
    }

    void OnItemDelete(params object[] objs)
    {
        // The slot is stored on the shared data before the request is sent with it.
        DataShortcut.M_SuperTeamDressUpData.M_SelectSlot = (byte)objs[0];
        SuperGroupMessage.OnSGMemberDelAvatarActionReq(DataShortcut.M_SuperTeamDressUpData.M_SelectSlot);
    }

    //消息回调
    void OnMemberDelAvatarMotionAck(params object[] objs)
    {
        int nRet = (int)objs[0];
        if (nRet == 0)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["SUPERTEAMDRESSUP_DELETE_SUCCESS"], -250f);
            RefreshItemList();
            RefreshBtn();
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    void OnMemberGetAvatarMotionAck(params object[] objs)
    {
        int nRet = (int)objs[0];
        if (nRet == 0) 
        {
            RefreshItemList();
            RefreshBtn();
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    void RefreshBtn()
    {
        SuperTeamDressUpData data = DataShortcut.M_SuperTeamDressUpData;
        // Before any role exists and before commit, only the tween button is on. Once roles exist,
        // only the commit button is on, and after commit both are off.
        bool tweenBtnEnable = !data.HasAvatar() && !data.IsCommit();
        bool commitBtnEnable = data.HasAvatar() && !data.IsCommit();
        acn.RefreshTweenBtn(tweenBtnEnable);
        acn.RefreshCommitBtn(commitBtnEnable);
    }

    void OnMemberComitAvatarMotionClick(params object[] objs)
    {
        string message = UserMgr.getInstance.languageReader["SUPERTEAM_MEMBER_COMMIT"];
        // STATE_CHOOSE asks for confirmation, and the commit request goes out only from
        // OnConfirmCallBack.
        GameMainControl.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, message, NoticeDlgState.STATE_CHOOSE, OnConfirmCallBack);
    }

    void OnConfirmCallBack()
    {
        SuperGroupMessage.OnSGMemberComitAvatarActionReq();
    }

    void OnMemberComitAvatarMotionAck(params object[] objs)
    {
        int nRet = (int)objs[0];
        if (nRet == 0)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["SUPERTEAMDRESSUP_MEMBERCOMIT_SUCCESS"], -250f);
            RefreshItemList();
            acn.CloseView();
        }
        else
        {
            MSGErrorCodeDialog(nRet);
        }
    }

    void OnHelpClick(params object[] objs)
    {
        string message = UserMgr.getInstance.languageReader["SUPERTEAM_SHOP_HELP_CONTENT1"];
        GameMainControl.instance.GetTipsSystem().ShowTips(string.Empty, message);
    }

    void PlayMotionClick(params object[] objs)
    {
        // objs[0] is the slot and objs[1] the motion item code.
        int slot = (int)objs[0];
        int itemCode = (int)objs[1];
        acn.PlayMotion(slot, itemCode);
    }

    void LinkRenderShow(params object[] objs)
    {
        // objs[0] is the render target and objs[1] the slot it belongs to.
        RenderShow renderShow = (RenderShow)objs[0];
        int slot = (int)objs[1];
        acn.LinkRender(renderShow, slot);
    }

    protected override void RefreshItemList()
    {
        List<int> slots = DataShortcut.M_SuperTeamDressUpData.GetDressUpList();

        for (int i = 0; i < slots.Count; i++)
        {
            // Slots without a role, such as gaps or the extra empty slot from GetDressUpList, get
            // no role created.
            SuperTeamAvatarMotionInfo info = DataShortcut.M_SuperTeamDressUpData.GetDressUpInfo(slots[i]);
            if (info != null)
            {
                acn.CreateRole(info.M_AvatarInfo, slots[i]);
            }
        }
        // The base call fetches the slot list again and hands it to the view once the roles exist.
        base.RefreshItemList();
    }
}
