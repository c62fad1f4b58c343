/*
 * Adds world room behaviour to the shared room view. Start registers the view with the open event,
 * and OnDestroy deletes every role before raising the close event. It also toggles the chat button
 * and turns slot button clicks into slot change events. It shows a localized name for the room's
 * dance mode, then lets the base class refresh the rest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 派对房界面
/// </summary>
public class WorldRoomView : RoomView {

    [SerializeField]
    private UILabel m_ModeUI;

    /// <summary>
    /// 房间聊天按钮
    /// </summary>
    [SerializeField]
    private GameObject m_BtnChat;

    IEnumerator Start()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WORLDROOM_VIEW_OPEN, this);

        yield return 1;
    }

    void OnDestroy()
    {
        deleteAllRole();
        
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WORLDROOM_VIEW_CLOSE, this);
    }

    /// <summary>
    /// 聊天模式按钮操作
    /// </summary>
    void ChatStartGame()
    {
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["MODE_CHAT_BTN_TIP"], -250f);
    }

    /// <summary>
    /// 房间聊天按钮开关
    /// </summary>
    /// <param name="active"></param>
    public void ChatBtnSwitch(bool active)
    {
        // If no chat button is assigned, this does nothing.
        if (m_BtnChat != null)
        {
            m_BtnChat.SetActive(active);
        }
    }

    protected override void OpenSlot(GameObject clickObject)
    {
        // The clicked object's name, after its first two characters, is read as a 1-based slot
        // number and turned into a 0-based index. Example: suffix "3" gives 2. A suffix of "0"
        // wraps to 255, and a non-numeric suffix makes byte.Parse throw.
        byte index = (byte)(byte.Parse(clickObject.name.Substring(2)) - 1);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CHANGE_SLOT_CLICK, index, true);
    }

    protected override void CloseSlot(GameObject clickObject)
    {
        // Same parsing but after a three-character prefix; false marks a close where OpenSlot
        // passes true.
        byte index = (byte)(byte.Parse(clickObject.name.Substring(3)) - 1);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CHANGE_SLOT_CLICK, index, false);
    }

    public override void RefreshModeWidget(DANCE_MODE mode)
    {
        // Unknown modes leave the label empty.
        switch (mode)
        {
            case DANCE_MODE.DANCEMODE_FREE:
                m_ModeUI.text = UserMgr.getInstance.languageReader["ITEM_LOBBY_FREE_MODE"];
                break;
            case DANCE_MODE.DANCEMODE_SYNCH:
                m_ModeUI.text = UserMgr.getInstance.languageReader["ITEM_LOBBY_SYNCHRONOUS_MODE"];
                break;
            case DANCE_MODE.DANCEMODE_HEARTBEAT:
                m_ModeUI.text = UserMgr.getInstance.languageReader["ITEM_LOBBY_COUPLE_MODE"];
                break;
            case DANCE_MODE.DANCEMODE_BATTLE:
                m_ModeUI.text = UserMgr.getInstance.languageReader["ITEM_LOBBY_BATTLE_MODE"];
                break;
            case DANCE_MODE.DANCEMODE_SCORE:
                m_ModeUI.text = UserMgr.getInstance.languageReader["ITEM_LOBBY_JIXIAN_MODE"];
                break;
            case DANCE_MODE.DANCEMODE_CHAT:
                m_ModeUI.text = UserMgr.getInstance.languageReader["ITEM_LOBBY_LIAOTIAN_MODE"];
                break;
            default:
                m_ModeUI.text = string.Empty;
                break;
        }

        
        // Called after the label is set, so the base class refresh runs last.
        base.RefreshModeWidget(mode);
    }
}
