/*
 * The settings list view that turns each row button into a GameEvent for
 * FriendsBlogSettingControl. OnEnable fires the open event with this view as its argument, and
 * OnDisable fires the close event and also deactivates its own GameObject.
 */
using System;

public class FriendsBlogSettingView : PagingView
{
	private void OnEnable()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSETTING_VIEW_OPEN, new object[]
		{
			this
		});
	}

	private void OnDisable()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSETTING_VIEW_CLOSE, new object[0]);
		base.gameObject.SetActive(false);
	}

	private void OnCloseClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSETTING_CLOSE_CLICK, new object[0]);
	}

	protected override void OnItemClick(int cellIndex, int dataIndex, string msg)
	{
		// Unknown messages are ignored. The Msg and Comment buttons send only the clicked type,
		// and the controller combines it with the current value.
		switch (msg)
		{
		case "DelBtn":
			// dataIndex counts the switch row at 0, so the controller's index lookups use the same
			// numbering as the settings collection.
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSETTING_FORBIDDEN_DEL_CLICK, new object[]
			{
				dataIndex
			});
			break;
		case "MsgAllBtn":
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSETTING_MSG_CLICK, new object[]
			{
				FriendsBlogSettingType.All
			});
			break;
		case "MsgAttentionBtn":
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSETTING_MSG_CLICK, new object[]
			{
				FriendsBlogSettingType.Attention
			});
			break;
		case "MsgFansBtn":
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSETTING_MSG_CLICK, new object[]
			{
				FriendsBlogSettingType.Fans
			});
			break;
		case "CommentAllBtn":
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSETTING_COMMENT_CLICK, new object[]
			{
				FriendsBlogSettingType.All
			});
			break;
		case "CommentAttentionBtn":
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSETTING_COMMENT_CLICK, new object[]
			{
				FriendsBlogSettingType.Attention
			});
			break;
		case "CommentFansBtn":
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSETTING_COMMENT_CLICK, new object[]
			{
				FriendsBlogSettingType.Fans
			});
			break;
		case "ClearCache":
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSETTING_FORBIDDEN_CLEANCACHE_CLICK, new object[0]);
			break;
		case "SwitchPlayer":
			// Opens the selected member's home page through the controller, which turns the row
			// index into a member id.
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGSETTING_FORBIDDEN_ITEM_CLICK, new object[]
			{
				dataIndex
			});
			break;
		}
	}

	/// <summary>
	/// The cast requires m_DataView to be a UIExtendDataView. The handler maps a row index to a
	/// resource index through GetResouceIndex.
	/// </summary>
	public void OnResourceHandler(Func<int, int> hander)
	{
		((UIExtendDataView)this.m_DataView).OnResourceHandler = hander;
	}
}
