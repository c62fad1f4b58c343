/*
 * Runs a chat panel's input bar and its speaker and room message views, and sends typed text,
 * emoji shortcuts and stock phrases through the ChatManager singleton. Switching modes takes two
 * phases. A Changing method records the target in changeState and hides the views being left. A
 * later Changed call, through a Finish method or the finishAtOnce path, re-enables views and
 * commits chatState. While a switch is pending, changeState leads and chatState trails, so the
 * toggles read changeState to pick the next target. Awake caches child components by enum index
 * and subscribes to ChatManager and game events, and OnDestroy removes those subscriptions.
 */
using System;
using UnityEngine;

public class ChatBoard : MonoBehaviour
{
	/// <summary>
	/// Values index itemGroup, so the inspector array must hold the input, submit checkbox, speaker
	/// count label and hint sprite in slots 0 to 3 in this order.
	/// </summary>
	private enum ItemFlag
	{
		Input = 0,
		Submit = 1,
		Speakers = 2,
		Hint = 3
	}

	/// <summary>
	/// Values index popupDialogGroup, which needs at least six entries because OnInitComponent
	/// reads up to DressUp at index 5.
	/// </summary>
	private enum PopupFlag
	{
		Expression = 0,
		SpeakerDialog = 1,
		Details = 2,
		PlayerInfo = 3,
		ChatDialog = 4,
		DressUp = 5
	}

	/// <summary>
	/// Speaker and SpeakerPlus show the small or big speaker view; Room and Voice are room chat,
	/// and Voice is entered only through talkSwitch.
	/// </summary>
	private enum ChatState
	{
		Speaker,
		Room,
		Voice,
		SpeakerPlus
	}

	[SerializeField]
	private Transform[] itemGroup;

	[SerializeField]
	private Popup[] popupDialogGroup;

	[SerializeField]
	private ChatInfoView speakerViewSmall;

	[SerializeField]
	private ChatInfoView speakerViewBig;

	[SerializeField]
	private ChatInfoView roomView;

	[SerializeField]
	private UIButtonTween switchChatState;

	[SerializeField]
	private UIButtonTween switchCommonLanguage;

	[SerializeField]
	private UIPopupGrid commonLanguageGrid;

	[SerializeField]
	private UIButton commonLanguageTrigger;

	[SerializeField]
	private UICheckbox talkSwitch;

	/// <summary>
	/// Committed mode, read by SendChatContent to route messages; it changes only once a switch
	/// finishes.
	/// </summary>
	[SerializeField]
	private ChatBoard.ChatState chatState;

	/// <summary>
	/// When false, running out of speakers shows a prompt instead of opening the shop panel.
	/// </summary>
	[SerializeField]
	private bool canBuySpeakers = true;

	/// <summary>
	/// Line widths given to the input label when switching to speaker or room mode.
	/// </summary>
	[SerializeField]
	private int speakerInputWidth;

	[SerializeField]
	private int roomInputWidth;

	[SerializeField]
	private UIButtonCD buttonCDSend;

	[SerializeField]
	private bool canClickUsername = true;

	[SerializeField]
	private UICheckbox m_ZoomTriggerCheckBox;

	private UIInput input;

	private UICheckbox submitSwitch;

	private UILabel speakersLabel;

	private UISprite hint;

	private Popup popupExpression;

	private Popup popupSpeakerDialog;

	private Popup popupPlayerInfo;

	private Popup popupChatDialog;

	private Popup PopupDressUp;

	private bool commonLanguageOpen;

	/// <summary>
	/// Target of the switch in progress; it equals chatState whenever no switch is pending.
	/// </summary>
	private ChatBoard.ChatState changeState;

	private void Awake()
	{
		this.OnInitComponent();
		this.OnInitData();
	}

	private void OnInitComponent()
	{
		this.input = this.itemGroup[(int)ChatBoard.ItemFlag.Input].GetComponent<UIInput>();
		this.submitSwitch = this.itemGroup[(int)ChatBoard.ItemFlag.Submit].GetComponent<UICheckbox>();
		this.speakersLabel = this.itemGroup[(int)ChatBoard.ItemFlag.Speakers].GetComponent<UILabel>();
		this.hint = this.itemGroup[(int)ChatBoard.ItemFlag.Hint].GetComponent<UISprite>();
		this.popupExpression = this.popupDialogGroup[(int)ChatBoard.PopupFlag.Expression];
		this.popupSpeakerDialog = this.popupDialogGroup[(int)ChatBoard.PopupFlag.SpeakerDialog];
		this.popupPlayerInfo = this.popupDialogGroup[(int)ChatBoard.PopupFlag.PlayerInfo];
		this.popupChatDialog = this.popupDialogGroup[(int)ChatBoard.PopupFlag.ChatDialog];
		this.PopupDressUp = this.popupDialogGroup[(int)ChatBoard.PopupFlag.DressUp];
		this.input.onInputChanged += new Action<string>(this.OnInputChanged);
		if (this.commonLanguageGrid != null)
		{
			this.commonLanguageGrid.enabled = false;
			this.commonLanguageGrid.ItemSelected = new Action<GameObject>(this.OnCommonLanguageSelected);
		}
		if (this.talkSwitch != null)
		{
			this.talkSwitch.onStateChange = new UICheckbox.OnStateChange(this.OnRoomChatStateHasChange);
		}
		this.speakerViewSmall.ChatInfoClicked += new Action<ChatInfo, string>(this.HandleChatInfoClicked);
		this.speakerViewBig.ChatInfoClicked += new Action<ChatInfo, string>(this.HandleChatInfoClicked);
		if (this.roomView != null)
		{
			this.roomView.ChatInfoClicked += new Action<ChatInfo, string>(this.HandleChatInfoClicked);
		}
		if (this.m_ZoomTriggerCheckBox != null)
		{
			this.m_ZoomTriggerCheckBox.onStateChange += new UICheckbox.OnStateChange(this.HandleZoomTriggerChange);
		}
	}

	private void OnInitData()
	{
		// Both start equal, so the first toggle works from the inspector-chosen mode.
		this.changeState = this.chatState;
		// Static hook that other code can use to open this board's chat dialog; OnDestroy clears
		// it so the reference does not outlive the board.
		ChatManager.DefaultPopupChatDialog = this.popupChatDialog;
		Singleton<ChatManager>.instance.UnreadMessageChanged += new Action<int>(this.HandleUnreadMessageChanged);
		Singleton<ChatManager>.instance.SpeakersChanged += new Action<int>(this.HandleSpeakersChanged);
		Singleton<ChatManager>.instance.GetItem(true);
		// The hint sprite is fully visible when unread messages exist and hidden otherwise;
		// HandleUnreadMessageChanged keeps it current afterwards.
		this.hint.alpha = ((!Singleton<ChatManager>.instance.HasUnreadMessage) ? 0f : 1f);
		this.buttonCDSend.m_CDTime = ChatManager.speaker_limit_CD;
		AutoSpeakersMessage.AutoLabaListReq();
		SocialMessage.XG_FRIEND_BOTH_REQ();
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.CHAT_EMOJI_CHOOSE, new EventHandler(this.OnEmojiSelected));
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.CHAT_EMOJI_PACK_ADD, new EventHandler(this.OnEmojiPackAdd));
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.CHATNEWDIALOG_CHAT_CHANGING, new EventHandler(this.OnChatChanging));
	}

	private void OnDestroy()
	{
		ChatManager.DefaultPopupChatDialog = null;
		Singleton<ChatManager>.instance.SpeakersChanged -= new Action<int>(this.HandleSpeakersChanged);
		Singleton<ChatManager>.instance.UnreadMessageChanged -= new Action<int>(this.HandleUnreadMessageChanged);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.CHAT_EMOJI_CHOOSE, new EventHandler(this.OnEmojiSelected));
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.CHAT_EMOJI_PACK_ADD, new EventHandler(this.OnEmojiPackAdd));
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.CHATNEWDIALOG_CHAT_CHANGING, new EventHandler(this.OnChatChanging));
		if (this.m_ZoomTriggerCheckBox != null)
		{
			this.m_ZoomTriggerCheckBox.onStateChange -= new UICheckbox.OnStateChange(this.HandleZoomTriggerChange);
		}
	}

	/// <summary>
	/// Speaker modes send through OnXGDalabaReq, and a false result means the speaker could not be
	/// sent, which leads to the shop or a prompt. Room mode sends the text and clears the input.
	/// Voice sends nothing here.
	/// </summary>
	private void SendChatContent(string content)
	{
		ChatBoard.ChatState chatState = this.chatState;
		switch (chatState)
		{
		case ChatBoard.ChatState.Speaker:
		case ChatBoard.ChatState.SpeakerPlus:
			if (!Singleton<ChatManager>.instance.OnXGDalabaReq(content))
			{
				if (this.canBuySpeakers)
				{
					GameMainControl singleton = SingletonBehaviour<GameMainControl>.instance;
					singleton.GetPanelBuySystem().ShowPanelBuy(900001, ShopType.Normal, 1, "Dialog1", null, 0);
				}
				else
				{
					PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["HORN_NUM_LACK_SHOP"], -250f);
				}
			}
			break;
		case ChatBoard.ChatState.Room:
			Singleton<ChatManager>.instance.OnRMChatTReq(content);
			// Only room chat clears the input after sending; the speaker paths leave the typed
			// text in place.
			this.InputHasChange(string.Empty);
			break;
		}
	}

	/// <summary>
	/// Enables the submit toggle only while there is text to send.
	/// </summary>
	private void OnInputChanged(string inputString)
	{
		bool isEmpty = string.IsNullOrEmpty(inputString);
		this.submitSwitch.isChecked = !isEmpty;
	}

	/// <summary>
	/// Empty input is ignored. If PreloadSend refuses, a prompt is shown and nothing is sent;
	/// otherwise the text goes through ProcessInputText before routing.
	/// </summary>
	private void OnInputSubmit(GameObject submit)
	{
		if (string.IsNullOrEmpty(this.input.text))
		{
			return;
		}
		if (!Singleton<ChatManager>.instance.PreloadSend())
		{
			PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_311, -250f);
			return;
		}
		string content = Singleton<ChatManager>.instance.ProcessInputText(this.input.text);
		this.SendChatContent(content);
	}

	/// <summary>
	/// Sets the input text from code and keeps submitSwitch in step with it, checked only for
	/// non-empty text.
	/// </summary>
	private void InputHasChange(string inputString)
	{
		this.input.text = inputString;
		this.submitSwitch.isChecked = !string.IsNullOrEmpty(inputString);
	}

	private void HandleUnreadMessageChanged(int unreadMessage)
	{
		this.hint.alpha = ((unreadMessage != 0) ? 1f : 0f);
	}

	private void HandleSpeakersChanged(int speakers)
	{
		this.speakersLabel.text = speakers.ToString();
	}

	/// <summary>
	/// Runs each time the expression popup finishes opening. Group entry 1 is shown only when
	/// membership is above zero. In room mode the common-language trigger collider is turned off
	/// until OnExpressionSelected turns it back on.
	/// </summary>
	private void OnExpressionPopupFinished(GameObject popup)
	{
		UIPopupGrid popupGrid = popup.GetComponent<UIPopupGrid>();
		popupGrid.group[1].SetActive(DataShortcut.GetMyDetail().M_Membership > 0);
		popupGrid.ItemSelected += new Action<GameObject>(this.OnExpressionSelected);
		if (this.commonLanguageTrigger != null && this.chatState == ChatBoard.ChatState.Room)
		{
			this.commonLanguageTrigger.GetComponent<Collider>().enabled = false;
		}
	}

	private void OnExpressionSelected(GameObject selection)
	{
		if (selection != null)
		{
			// The shortcut is appended only if it fits. For example, with input "hi", maxChars 10
			// and selection "smile", 2 + 6 = 8 ≤ 10 gives "hi/smile".
			string shortcut = "/" + selection.name;
			if (this.input.text.Length + shortcut.Length <= this.input.maxChars)
			{
				this.InputHasChange(this.input.text + "/" + selection.name);
			}
		}
		// This runs even for a null selection, so closing the popup without a pick still restores
		// the trigger.
		if (this.commonLanguageTrigger != null && this.chatState == ChatBoard.ChatState.Room)
		{
			this.commonLanguageTrigger.GetComponent<Collider>().enabled = true;
		}
	}

	/// <summary>
	/// args[0] is the emoji id and args[1] the popup that raised it; events from other popups are
	/// ignored.
	/// </summary>
	private void OnEmojiSelected(params object[] args)
	{
		if (((Popup)args[1]) != this.popupExpression)
		{
			return;
		}
		int emojiId = (int)args[0];
		ChatEmojiInfo chatEmojiInfo = Singleton<ChatEmojiModel>.instance[emojiId];
		if (chatEmojiInfo != null)
		{
			string shortcut = "/" + chatEmojiInfo.shortcut;
			// Mixed emojis are appended to the text with the same length limit. Other emojis are
			// sent alone at once in the current mode and the input is cleared.
			if (chatEmojiInfo.pictureTextMixed)
			{
				if (this.input.text.Length + shortcut.Length <= this.input.maxChars)
				{
					this.InputHasChange(this.input.text + "/" + chatEmojiInfo.shortcut);
				}
			}
			else
			{
				this.SendChatContent(shortcut);
				this.InputHasChange(string.Empty);
			}
		}
	}

	/// <summary>
	/// args[0] is the popup that raised the event; only the board's own expression popup opens the
	/// dress-up popup.
	/// </summary>
	private void OnEmojiPackAdd(params object[] args)
	{
		if (((Popup)args[0]) != this.popupExpression)
		{
			return;
		}
		this.PopupDressUp.Open();
	}

	private void OnCommonLanguageSwitch()
	{
		this.SwitchCommonLanguage(!this.commonLanguageOpen);
	}

	/// <summary>
	/// The chosen label's processed text replaces the whole input, then the grid closes; a null
	/// selection just closes it.
	/// </summary>
	private void OnCommonLanguageSelected(GameObject selection)
	{
		if (selection != null)
		{
			UILabel phraseLabel = selection.GetComponent<UILabel>();
			this.InputHasChange(phraseLabel.processedText);
		}
		this.SwitchCommonLanguage(false);
	}

	/// <summary>
	/// While the phrase grid is open, the text input and the expression popup collider are disabled
	/// and the input is cleared. The tween is played forward for both opening and closing.
	/// </summary>
	private void SwitchCommonLanguage(bool open)
	{
		this.commonLanguageOpen = open;
		this.input.enabled = !this.commonLanguageOpen;
		this.switchCommonLanguage.Play(true);
		this.commonLanguageGrid.enabled = open;
		this.popupExpression.GetComponent<Collider>().enabled = !open;
		if (open)
		{
			this.InputHasChange(string.Empty);
		}
	}

	/// <summary>
	/// Zoom toggle: the target flips between Speaker and SpeakerPlus based on the pending target,
	/// not the committed one.
	/// </summary>
	private void OnSpeakerZoomHasChange()
	{
		if (this.changeState == ChatBoard.ChatState.Speaker)
		{
			this.OnSpeakerZoomChanging(ChatBoard.ChatState.SpeakerPlus);
		}
		else
		{
			this.OnSpeakerZoomChanging(ChatBoard.ChatState.Speaker);
		}
	}

	private void OnSpeakerZoomChangeFinish()
	{
		this.OnSpeakerZoomChanged(this.changeState);
	}

	/// <summary>
	/// Hides the view being left (the big view when going to Speaker, the small one when going to
	/// SpeakerPlus) and records only the target. OnSpeakerZoomChanged later shows the new view and
	/// commits chatState.
	/// </summary>
	private void OnSpeakerZoomChanging(ChatBoard.ChatState state)
	{
		if (this.changeState == state)
		{
			return;
		}
		switch (state)
		{
		case ChatBoard.ChatState.Speaker:
			this.speakerViewBig.enabled = false;
			break;
		case ChatBoard.ChatState.SpeakerPlus:
			this.speakerViewSmall.enabled = false;
			break;
		}
		this.changeState = state;
	}

	/// <summary>
	/// Shows the view for the target and commits it; it does not compare against chatState first.
	/// </summary>
	private void OnSpeakerZoomChanged(ChatBoard.ChatState state)
	{
		switch (state)
		{
		case ChatBoard.ChatState.Speaker:
			this.speakerViewSmall.enabled = true;
			break;
		case ChatBoard.ChatState.SpeakerPlus:
			this.speakerViewBig.enabled = true;
			break;
		}
		this.chatState = state;
	}

	/// <summary>
	/// From a Speaker target the switch goes to Room; from any other target, including Voice and
	/// SpeakerPlus, it goes back to Speaker.
	/// </summary>
	private void OnChatStateHasChange()
	{
		if (this.changeState == ChatBoard.ChatState.Speaker)
		{
			this.OnChatStateChanging(ChatBoard.ChatState.Room);
		}
		else
		{
			this.OnChatStateChanging(ChatBoard.ChatState.Speaker);
		}
	}

	private void OnChatStateChangeFinish()
	{
		this.OnChatStateChanged(this.changeState);
	}

	/// <summary>
	/// The talk checkbox is ignored while the target is Speaker. Checked moves to Voice and
	/// unchecked back to Room.
	/// </summary>
	private void OnRoomChatStateHasChange(bool check)
	{
		if (this.changeState == ChatBoard.ChatState.Speaker)
		{
			return;
		}
		if (check)
		{
			this.OnChatStateChanging(ChatBoard.ChatState.Voice);
		}
		else
		{
			this.OnChatStateChanging(ChatBoard.ChatState.Room);
		}
	}

	/// <summary>
	/// Phase one of a mode switch. Speaker and Room play the switchChatState tween and wait for
	/// OnChatStateChangeFinish. Voice, or Room coming back from Voice, skips the tween and finishes
	/// at once through finishAtOnce.
	/// </summary>
	private void OnChatStateChanging(ChatBoard.ChatState state)
	{
		if (this.changeState == state)
		{
			return;
		}
		this.changeState = state;
		bool finishAtOnce = false;
		switch (state)
		{
		case ChatBoard.ChatState.Speaker:
			// Speaker mode disables the phrase trigger and talk switch, uses the speaker width and
			// hint text, hides the room and small views, and plays the tween forward. The big view
			// appears in OnChatStateChanged.
			this.commonLanguageTrigger.isEnabled = false;
			this.talkSwitch.isEnabled = false;
			this.input.label.lineWidth = this.speakerInputWidth;
			this.input.DefaultText = UserMgr.getInstance.languageReader[LanguageKey.SCENE_CHATINPUT_INPUT2];
			this.roomView.enabled = false;
			this.speakerViewSmall.enabled = false;
			this.switchChatState.Play(true);
			this.buttonCDSend.enabled = true;
			break;
		case ChatBoard.ChatState.Room:
			this.commonLanguageTrigger.isEnabled = true;
			this.talkSwitch.isEnabled = true;
			this.input.label.lineWidth = this.roomInputWidth;
			this.input.DefaultText = UserMgr.getInstance.languageReader[LanguageKey.SCENE_CHATINPUT_INPUT1];
			// Coming from Voice, the room views never went away, so no tween is needed. From other
			// modes, the big view is hidden and the tween plays backwards.
			if (this.chatState != ChatBoard.ChatState.Voice)
			{
				this.speakerViewBig.enabled = false;
				this.switchChatState.Play(false);
			}
			else
			{
				finishAtOnce = true;
			}
			this.buttonCDSend.enabled = false;
			break;
		case ChatBoard.ChatState.Voice:
			finishAtOnce = true;
			break;
		}
		// Every real switch clears the input and unchecks submit.
		this.InputHasChange(string.Empty);
		if (finishAtOnce)
		{
			this.OnChatStateChanged(this.changeState);
		}
	}

	/// <summary>
	/// Commits a switch; it returns if chatState already equals the target. Room coming from Voice
	/// skips re-enabling views because they stayed visible. For example, Voice then Room: chatState
	/// is Voice, so Changing finishes at once and this call only sets chatState to Room.
	/// </summary>
	private void OnChatStateChanged(ChatBoard.ChatState state)
	{
		if (this.chatState == state)
		{
			return;
		}
		switch (state)
		{
		case ChatBoard.ChatState.Speaker:
			this.speakerViewBig.enabled = true;
			break;
		case ChatBoard.ChatState.Room:
			if (this.chatState != ChatBoard.ChatState.Voice)
			{
				this.roomView.enabled = true;
				this.speakerViewSmall.enabled = true;
			}
			break;
		}
		this.chatState = state;
	}

	/// <summary>
	/// Forwards clicks only for non-system messages from another player, not carrying the system
	/// chat title, and only when canClickUsername is set. The event carries the message, the tag
	/// "role" and that flag.
	/// </summary>
	private void HandleChatInfoClicked(ChatInfo chatInfo, string message)
	{
		if (chatInfo.chatInfoType != ChatInfoType.SYSTEM && chatInfo.nickname != DataShortcut.GetMyDatail().M_NickName)
		{
			if (this.canClickUsername)
			{
				if (chatInfo.nickname != ChatManager.system_chat_title)
				{
					Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHATNEWDIALOG_CHAT_INFO_ITEM_CLICK, new object[]
					{
						chatInfo,
						"role",
						this.canClickUsername
					});
				}
			}
		}
	}

	/// <summary>
	/// Holding the press records voice. Releasing ends the recording as a room message for the
	/// player's own server code.
	/// </summary>
	private void OnPress(bool pressed)
	{
		if (pressed)
		{
			Singleton<ChatManager>.instance.OnRecordStart();
		}
		else
		{
			Singleton<ChatManager>.instance.OnRecordEnd(ChatInfoType.ROOM, Singleton<ServerManager>.instance.M_MyGSCode, 0, null);
		}
	}

	/// <summary>
	/// The zoom checkbox reuses OnChatChanging, passing its checked state as the flag.
	/// </summary>
	private void HandleZoomTriggerChange(bool check)
	{
		this.OnChatChanging(new object[]
		{
			check
		});
	}

	/// <summary>
	/// objs[0] must be a bool. When it is true, another view takes over and these views are hidden.
	/// When it is false, they are shown, unless a zoom checkbox exists and is checked. For example,
	/// flag false with zoom checked hides both. In the StateInterActiveCommunity scene state the
	/// small speaker view is left as is.
	/// </summary>
	private void OnChatChanging(params object[] objs)
	{
		bool otherViewTakesOver = (bool)objs[0];
		if (this.m_ZoomTriggerCheckBox != null)
		{
			bool zoomUnchecked = !this.m_ZoomTriggerCheckBox.isChecked;
			if (Singleton<SwitchSceneManager>.instance.GetCurState() != State.StateInterActiveCommunity)
			{
				this.speakerViewSmall.enabled = (!otherViewTakesOver && zoomUnchecked);
			}
			if (this.roomView != null)
			{
				this.roomView.enabled = (!otherViewTakesOver && zoomUnchecked);
			}
		}
		else
		{
			if (Singleton<SwitchSceneManager>.instance.GetCurState() != State.StateInterActiveCommunity)
			{
				this.speakerViewSmall.enabled = !otherViewTakesOver;
			}
			if (this.roomView != null)
			{
				this.roomView.enabled = !otherViewTakesOver;
			}
		}
	}
}
