/// <summary>
/// Connects wardrobe view events to server requests and local slot state. On view init, it binds
/// the player's collection to the view and requests the suit list. Unlock, apply and rename-commit
/// send requests with the data index cast to a byte slot. Rename click and cancel only switch the
/// slot's state locally and accept the change. Results arrive through the WardrobeMessage handlers,
/// not here.
/// </summary>
public class WardrobeControl : BaseViewControl<WardrobeView>
{
    protected override void OnInit ()
    {
    }
    
    protected override void AddEvent ()
    {
        // create view
        AddCreateViewEvent (GameEvent.WARDROBE_VIEW_CREATE);
        AddOpenViewEvent (GameEvent.WARDROBE_VIEW_OPEN);
        AddCloseViewEvent (GameEvent.WARDROBE_VIEW_CLOSE);
		
		AddSingleViewEvent(GameEvent.WARDROBE_ON_UNLOCK_CLICK, OnUnlockClick);
		AddSingleViewEvent(GameEvent.WARDROBE_ON_APPLY_CLICK, OnApplyClick);
		AddSingleViewEvent(GameEvent.WARDROBE_ON_RENAME_CLICK, OnRenameClick);
		AddSingleViewEvent(GameEvent.WARDROBE_ON_RENAME_COMMIT, OnRenameCommit);
		AddSingleViewEvent(GameEvent.WARDROBE_ON_RENAME_CANCEL, OnRenameCancel);
    }
    
    protected override void OnCreateView (params object[] objs)
    {
    }
    
    protected override void OnInitView (params object[] objs)
    {
		if (acn != null)
		{
			// Binds the existing collection before requesting. OnSuitListAck later clears and
			// refills the same collection object.
			acn.OnRefreshDataview(DataShortcut.M_WardrobeData.GetMyWardrobeCollection());
			WardrobeMessage.OnSuitListReq();
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("Wardrobe View Missing!");
		}
    }
    
    protected override void OnUpdate ()
    {
    }
    
    public override void Reset ()
    {
    }
	
	private void SuitListAck(params object[] objs)
	{
		
	}
	
	private void OnUnlockClick(params object[] objs)
	{
		int index = (int)objs[0];
		WardrobeMessage.OnSuitSlotUnlockReq((byte)index);
	}
	
	private void OnApplyClick(params object[] objs)
	{
		// While the bag's wardrobe-use limit is set, a prompt is shown and no request is sent.
		if(DataShortcut.M_BagData.M_WardrobeUseLimit)
		{
			PromptDlg.getInstance.initSimple(LanguageKey.E_SC_NOT_USE_SUIT ,-250f);
			return;
		}
		
		// objs[0] is the data index sent by WardrobeView.
		int index = (int)objs[0];
		WardrobeMessage.OnSuitUseReq((byte)index);
	}
	
	private void OnRenameClick(params object[] objs)
	{
		int index = (int)objs[0];
		DataShortcut.M_WardrobeData.GetMyWardrobeCollection().OpenRenamePanel(index);
		DataShortcut.M_WardrobeData.AcceptMyWardrobeChange();
	}
	
	private void OnRenameCommit(params object[] objs)
	{
		int index = (int)objs[0];
		string newname = (string)objs[1];
		// The rename state closes locally before the request. The displayed name changes only when
		// OnSuitModifynameAck succeeds.
		DataShortcut.M_WardrobeData.GetMyWardrobeCollection().CloseRenamePanel(index);
		DataShortcut.M_WardrobeData.AcceptMyWardrobeChange();
		WardrobeMessage.OnSuitModifynameReq((byte)index, newname);
	}
	
	private void OnRenameCancel(params object[] objs)
	{
		int index = (int)objs[0];
		DataShortcut.M_WardrobeData.GetMyWardrobeCollection().CloseRenamePanel(index);
		DataShortcut.M_WardrobeData.AcceptMyWardrobeChange();
	}
}
