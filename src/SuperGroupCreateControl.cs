/*
 * Runs the group creation popup: on open it fills the cost label from GlobalManager's create cost,
 * a create click with a name sends the create request, and the create acknowledgement shows a
 * success prompt and closes the popup.
 */
using UnityEngine;

public class SuperGroupCreateControl : BaseViewControl<SuperGroupCreateView> 
{
    public SuperGroupCreateControl() {}

	protected override void OnInit() {}

	protected override void AddEvent()
	{
        AddOpenViewEvent(GameEvent.SUPERGROUPCREATE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SUPERGROUPCREATE_VIEW_CLOSE);
        
        AddSingleViewEvent(GameEvent.SUPERGROUP_CREATE_CLICK, OnCreateGroupClick);
        AddSingleViewEvent(GameEvent.SUPERGROUPCREATE_CREATE_ACK, OnCreateGroupAck);
	}
	
    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            string cost = string.Format(UserMgr.getInstance.languageReader["SUPER_GROUP_CREATE_COST"], Singleton<GlobalManager>.instance.M_SuperGroupCreateCost);
            acn.OnCreateCost(cost);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("SuperGroupCreate View Missing!");
        }
    }

	protected override void OnUpdate () {	}

	public override void Reset () {	}

    /// <summary>
    /// A null or empty name shows the enter name prompt and sends nothing.
    /// </summary>
    private void OnCreateGroupClick(params object[] objs)
    {
        string name = (string)objs[0];
        if (!string.IsNullOrEmpty(name))
            SuperGroupMessage.OnSuperGroupCreateReq(name);
        else
            PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_ENTER_NAME, -250.0f);
    }

    /// <summary>
    /// SuperGroupControl handles the same acknowledgement to build the new group's data.
    /// </summary>
    private void OnCreateGroupAck(params object[] objs)
    {
        PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_CREATE_OK, -250.0f);
        acn.OnPopupClose();
    }
}
