/*
 * Lists watching players in a wedding room and lets the user pull one into a room slot or kick one
 * out. The row's button message decides the action. Both paths end by clearing the stored join
 * slot and closing the popup; the kick path does so only after the notice dialog is confirmed.
 */
using UnityEngine;
using UDB = UIDragBase;
using BDB = ButtonDragBase;

public class WeddingWatchListView : BaseView {

    [SerializeField]
    UIDataView m_DataView;

    [SerializeField]
    PopupClose m_PopupClose;

    private byte m_currenttickslot;
	// Use this for initialization
	void Start ()
    {
        // Runs once on start, before any clicks reach ButtonClick.
        DataShortcut.M_RoomData.ChangeUserDetailToWatchPlayerData();
        m_DataView.ItemClicked += ButtonClick;
	}

    private void OnCloseView()
    {
        WeddingData wdata = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetWeddingData();
        // -1 marks that no join slot is chosen, which is the value ButtonClick tests for.
        wdata.SetCurrentJoinSlot(-1);
        this.m_PopupClose.Close();
    }


    private void ButtonClick(int temp,int cellindex,string msg)
    {

        WacthPlayerInfo wpinfo = Singleton<WacthDataCollection>.instance.GetDataValueAt(cellindex);
        WeddingData wdata = DataShortcut.M_WeddingData;
        RoomData rdata = DataShortcut.M_RoomData;

        if (msg == "join")
        {
            // Without a chosen slot, the first free one of slot 2 and slot 3 is used. If both are
            // taken, the click is ignored and the popup stays open.
            if (wdata.GetCurrentJoinSlot() == -1)
            {
                int tmpslotid = 0;
                if (!rdata.SlotIsTaken(GlobalData.RoomSlotID.SlotID2))
                {
                    tmpslotid = (int)GlobalData.RoomSlotID.SlotID2;
                }
                else if (!rdata.SlotIsTaken(GlobalData.RoomSlotID.SlotID3))
                {
                    tmpslotid = (int)GlobalData.RoomSlotID.SlotID3;
                }
                else
                {
                    return;
                }
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_PULLIN, tmpslotid,wpinfo.m_SlotContent);
            }
            else
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_PULLIN, wdata.GetCurrentJoinSlot(), wpinfo.m_SlotContent);
            }
            
            OnCloseView();
        } 
        else if (msg == "exitroom")
        {
            // The slot is kept in a field because the confirmation callback takes no arguments.
            m_currenttickslot=(byte)wpinfo.m_Slot;
            string tmpmsg = string.Format(UserMgr.getInstance.languageReader[LanguageKey.ROOM_KICK_OUT_TIPS],wpinfo.m_SlotContent);

            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(
                string.Empty, tmpmsg, "Notice",
                OnTickOutPlayer);
        }
    }

    private void OnTickOutPlayer()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_SLOT_REMOVE_PLAYER, m_currenttickslot);
        OnCloseView();
    }
}
