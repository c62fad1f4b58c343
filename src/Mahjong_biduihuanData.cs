/*
 * Keeps the list of coin-exchange entries for a mahjong exchange panel and applies the server's
 * reply to an exchange request. initList rebuilds the shared display collection with one cell for
 * each key of the MahjongExChangeMode singleton. onExchangeMsgAck is static and can run without an
 * instance. It reads a result code and, on success, the new diamond and relaxation-coin balances,
 * which it stores on the player's detail. It then raises refresh events, updates the player's seat
 * cash when the current scene is the mahjong room, and shows a prompt.
 */
using UnityEngine;

public class Mahjong_biduihuanData : BaseData
{
	public int m_selectIndex;
    public CoinChangeCollection m_showList = new CoinChangeCollection();

	public Mahjong_biduihuanData()
	{

	}

    public int M_select {set {m_selectIndex = value;} get {return m_selectIndex;}}

	public void Reset()
	{

	}

    public CoinChangeCollection getShowList() { return m_showList; }

    public void initList()
    {
        // Clearing first means repeated calls rebuild the list instead of appending duplicate
        // cells.
        m_showList.Clear();
        foreach (var e in Singleton<MahjongExChangeMode>.instance.keys)
        {
            CoinExChangeCell info = new CoinExChangeCell();
            info.m_config = Singleton<MahjongExChangeMode>.instance[e];
            m_showList.AddInformation(info);
        }
    }

    public static void onExchangeMsgAck(Message msg)
    { 
        int result = 0;
        // Values are popped in the order the message carries them: result first, then the flag,
        // diamond and relaxation fields on success.
        msg.Pop(ref result);
        if (result == 0)
        {
            byte flag = 0;
            int diamond = 0;
            uint relaxation = 0;
            msg.Pop(ref flag).Pop(ref diamond).Pop(ref relaxation);
            DataShortcut.GetMyDetail().SetDiamondCash(diamond);
            State state = Singleton<SwitchSceneManager>.instance.GetCurState();
            MahjongLobbyData lobbyData = DataShortcut.M_MahjongLobbyData;
            DataShortcut.GetMyDetail().SetRelaxationCoin((int)relaxation);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGLOBBY_REFRESH_RELAXATIONCOIN);

            if (state == State.StateMahjong)
            {
                // Mahjong Room
                MahjongRoomData roomdata = DataShortcut.M_MahjongRoomData;
                // A slot value of 255 skips the seat cash update and both room events, but the
                // success prompt still shows.
                if (roomdata.M_MySlot != 255)
                {
                    roomdata.SetCash(roomdata.M_MySlot, relaxation);
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGROOM_REFRESH_USER);
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGDEFEAT_RECHARGE_ACK);
                }
            }
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["MJHONG_COIN_EXCHANGE_SUCESS"], -250);
        }
        else
        {
            // Any non-zero result is turned into text by MessageErrorHandler.
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250);
        }
    }
}
