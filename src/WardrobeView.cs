/*
 * Wardrobe panel. On Awake it announces itself with the open event and subscribes to list clicks,
 * and on destroy it undoes both. Each cell's click message is turned into a controller event that
 * carries the data index. Unlock first shows a confirm dialog with that slot's cost and keeps the
 * index in unlockIndex until CommitUnlock fires.
 */
using UnityEngine;

public class WardrobeView : BaseView 
{
	[SerializeField]	
	private UIBaseDataView m_wardrobeList;
	
	/// <summary>
	/// Keeps the index between the unlock dialog and its confirm callback. A later Unlock click
	/// overwrites it.
	/// </summary>
	private int unlockIndex;
	
	void Awake ()
	{
		Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.WARDROBE_VIEW_OPEN, this);
		m_wardrobeList.ItemClicked += OnItemClick;
	}
	
	void OnDestroy ()
	{
		Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.WARDROBE_VIEW_CLOSE);
		m_wardrobeList.ItemClicked -= OnItemClick;
	}
	
	public void OnRefreshDataview(WardrobeCollection collection)
	{
		m_wardrobeList.DataCollection = collection;
	}
	
	private void OnItemClick(int cellIndex, int dataIndex, string message)
	{
		if(message == "Unlock")
		{
			unlockIndex = dataIndex;
			string notice = string.Format(UserMgr.getInstance.languageReader[LanguageKey.WARDROBE_UNLOCK_NOTICE],DataShortcut.M_WardrobeData.GetUnlockCost(dataIndex));
			SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(
				string.Empty, notice, CommitUnlock,null,false,
				UserMgr.getInstance.languageReader[LanguageKey.SCENE_NEW_DANCER_PANELNOTICE_OK],
                UserMgr.getInstance.languageReader[LanguageKey.SCENE_NEW_DANCER_PANELNOTICE_CANCEL]);
		}
		else if(message == "Rename")
		{
			Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.WARDROBE_ON_RENAME_CLICK, new object[]{dataIndex});
		}
		else if(message == "Apply")
		{
			Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.WARDROBE_ON_APPLY_CLICK, new object[]{dataIndex});
		}
		else if(message == "CancelRename")
		{
			Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.WARDROBE_ON_RENAME_CANCEL, new object[]{dataIndex});
		}
		else if(message.Contains("newname_"))
		{
			// "newname_" is eight characters long, so "newname_Home" yields "Home".
			Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.WARDROBE_ON_RENAME_COMMIT, new object[]{dataIndex, message.Substring(8)});
		}
	}

    private void CommitUnlock()
	{
		Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.WARDROBE_ON_UNLOCK_CLICK , new object[]{unlockIndex});
	}
}
