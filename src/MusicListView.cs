/*
 * Shows the player's own music list and turns row taps into playback or share events. Awake binds
 * the data view to the music data's own collection before announcing the view. Each tap handler
 * resolves a row index to a song id and passes it to ItemTouch.
 */
using UnityEngine;
public class MusicListView: BaseView
{
    [SerializeField]
    UIDataView m_myDataView;


    [SerializeField]
    PopupClose m_popClose;

    [SerializeField]
    Popup m_SharePopup;
    void Awake()
    {
        m_myDataView.DataCollection = DataShortcut.M_MusicPlayData.GetMyDataCollection();
        m_myDataView.ItemClicked = MyItemTouch;

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_LISTVIEW_OPEN, this);
    }

    void OnDestroy()
    {
        m_myDataView.ItemClicked -= ItemTouch;
    }

    void MyItemTouch(int CellIndex, int index, string msg ) 
    {
        int musicId = DataShortcut.M_MusicPlayData.GetMyMusicSongIdByIndex(index);
        ItemTouch(musicId, index, msg);
    }
    void RankItemTouch(int CellIndex, int index, string msg)
    {
        int musicId = DataShortcut.M_MusicPlayData.GetRankMusicSongIdByIndex(index);
        ItemTouch(musicId, index, msg);
    }
    void ListItemTouch(int CellIndex, int index, string msg)
    {
        int musicId = DataShortcut.M_MusicPlayData.GetListMusicSongIdByIndex(index);
        ItemTouch(musicId, index, msg);
    }

    /// <summary>
    /// msg picks the action: "listen" asks for confirmation first on a carrier data network,
    /// "share" sets up the share view with the song id before opening its popup, and "click" plays
    /// at once. Any other string does nothing.
    /// </summary>
    void ItemTouch(int music, int index, string msg)
    {
        if (msg == "listen")
        {
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader["MUSICPLAY_TIP_INFO2"], delegate()
                {
                    PreListen(music);
                }, null);
            }
            else
            {
                PreListen(music);
            }
        }
        else if (msg == "share")
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICSHARE_VIEW_CREATE, music);
            m_SharePopup.Open();
        }
        else if (msg == "click")
        {
            PreListen(music);
        }
    }
    /// <summary>
    /// Sends play type 0 with the id, which MusicPlayControl.OnPlayClick treats as a request to
    /// play that specific song.
    /// </summary>
    public void PreListen(int musicid)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_PLAY_CLICK, 0,musicid);
    }
}
