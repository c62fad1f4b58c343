/*
 * Controls the role preview window. The create event carries an item code, stored here; once the
 * view raises its open event, the player's own role is built wearing that item. The create
 * argument must be a boxed int, as sent by ActivityControl.OnShowTips.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class ActivityRoleShowControl : BaseViewControl<ActivityRoleShowView>
{
    private int m_ItemCode;

    public ActivityRoleShowControl() { }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.ACTIVITYROLESHOW_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.ACTIVITYROLESHOW_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.ACTIVITYROLESHOW_VIEW_CLOSE);
    }

    protected override void OnCreateView(params object[] objs)
    {
        m_ItemCode = (int)objs[0];
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            // Looks up the role info by the player's own nickname.
            acn.CreateRole(DataShortcut.M_UserData.GetRoleInfoByNickName(DataShortcut.GetMyDetail().M_NickName), m_ItemCode);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("ActivityRoleShow View Missing!");
        }
    }

    protected override void OnUpdate() { }

    public override void Reset()
    {
    }
}
