/*
 * Shows a popup of actions on another player's name. ForwardData stores the nickname. A click on
 * one of the handleGroup objects closes the popup, and once the popup parent finishes unloading,
 * the matching operation runs with that nickname. Operations go out through the public callbacks,
 * game events, a socket message or the clipboard.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PopupClose))]
public class ChatDetails : ForwardDataBehaviour
{
	/// <summary>
	/// Order must match handleGroup, since the list index of the clicked object is cast straight to
	/// an Operation.
	/// </summary>
	private enum Operation
	{
		WatchPlayer,
		AddFriend,
		SendFlower,
		PrivateChat,
		CopyName,
		AddFamily,
		ChaseRoom,
		CourtShip
	}

	/// <summary>
	/// Set by the owner; WatchPlayer, PrivateChat and SendFlower call these with the stored
	/// nickname.
	/// </summary>
	public Action<string> onPrivateChat;

	public Action<string> onFlowerSend;

	public Action<string> onPlayerWatch;

	[SerializeField]
	private GameObject canvas;

	[SerializeField]
	private List<GameObject> handleGroup;

	[HideInInspector]
	public string nickname;

	private PopupClose popupClose;

	private void Awake()
	{
		this.popupClose = base.GetComponent<PopupClose>();
		// As NGUI's generic event handler, this object receives copies of all UI events, so
		// OnClick sees clicks anywhere, not only on its own widgets.
		UICamera.genericEventHandler = base.gameObject;
	}

	public override void ForwardData(string what)
	{
		this.nickname = what;
	}

	private void OnClick()
	{
		// Clicks on the canvas are ignored. Any other click closes the popup, but only handleGroup
		// entries queue an operation. For example, index 3 runs PrivateChat.
		GameObject pressed = UICamera.currentTouch.pressed;
		if (pressed != this.canvas)
		{
			int operationIndex = this.handleGroup.IndexOf(pressed);
			if (operationIndex != -1)
			{
				// The operation waits until the popup has unloaded; Operate then clears this
				// callback so a later close does not repeat it.
				this.popupClose.popupParent.UnloadFinished = delegate
				{
					this.Operate((ChatDetails.Operation)operationIndex);
				};
			}
			this.popupClose.Close();
		}
	}

	private void Operate(ChatDetails.Operation operation)
	{
		switch (operation)
		{
		case ChatDetails.Operation.WatchPlayer:
			this.onPlayerWatch(this.nickname);
			break;
		case ChatDetails.Operation.AddFriend:
			this.AddFriend();
			break;
		case ChatDetails.Operation.SendFlower:
			this.onFlowerSend(this.nickname);
			break;
		case ChatDetails.Operation.PrivateChat:
			this.onPrivateChat(this.nickname);
			break;
		case ChatDetails.Operation.CopyName:
			this.CopyName();
			break;
		case ChatDetails.Operation.AddFamily:
			this.AddFamily();
			break;
		case ChatDetails.Operation.ChaseRoom:
			this.ChaseRoom();
			break;
		case ChatDetails.Operation.CourtShip:
			this.CourtShip();
			break;
		}
		this.popupClose.popupParent.UnloadFinished = null;
	}

	private void CourtShip()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_ON_MARRYBUTTONCLICK, new object[]
		{
			this.nickname
		});
	}

	private void ChaseRoom()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHASEROOM_ONCLICK_GOROOM, new object[]
		{
			this.nickname
		});
	}

	private void AddFriend()
	{
		// Sends a friend request carrying the nickname over the client socket.
		Singleton<ClientSocket>.instance.SendMessage(700, 23, new object[]
		{
			this.nickname
		});
	}

	private void AddFamily()
	{
	}

	private void CopyName()
	{
		CommonUtil.CopyToClipBoard(this.nickname);
		PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_LOBBY_COPY_NAME_TIP], -250f);
	}
}
