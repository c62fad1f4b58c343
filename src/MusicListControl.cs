/*
 * Controls the music list view. Open and close events manage the view, and a rank click sends a
 * rank request. The list clicks either fetch their data or accept pending changes on the
 * collection already held by the music play data.
 */
using UnityEngine;
public class MusicListControl : BaseViewControl<MusicListView>
{
    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.MUSICPLAY_LISTVIEW_OPEN);
        AddCloseViewEvent(GameEvent.MUSICPLAY_LISTVIEW_CLOSE);
        AddSingleViewEvent(GameEvent.MUSICPLAY_RANK_CLICK, OnRankClick);
        AddSingleViewEvent(GameEvent.MUSICPLAY_MUSICLIST_CLICK, OnMusicListClick);
        AddSingleViewEvent(GameEvent.MUSICPLAY_MYMUSIC_CLICK, OnMyMusicClick);
        AddSingleViewEvent(GameEvent.MUSICPLAY_RANK_ACK, OnRankAck);
    }
    /// <summary>
    /// Once a view exists, it starts on the player's own music, fetching it if nothing is held yet.
    /// </summary>
    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            OnMyMusicClick();
        }
    }
    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInit()
    {
    }

    protected override void OnUpdate()
    {
    }

    void OnTableDown(params object[] objs)
    {
        OnMyMusicClick();
    }
    void OnRankClick(params object[] objs)
    {
        MusicPlayMsg.OnMusicRankReq();
    }
    void OnRankAck(params object[] objs)
    {

    }
    /// <summary>
    /// An empty collection triggers a fetch; a filled one only has its pending changes accepted, so
    /// repeated clicks do not fetch again.
    /// </summary>
    void OnMusicListClick(params object[] objs)
    {
        if (DataShortcut.M_MusicPlayData.GetListDataCollection().count == 0)
        {
            DataShortcut.M_MusicPlayData.GetPlayerData();
        }
        else
        {
            DataShortcut.M_MusicPlayData.AcceptChange();
        }
    }
    void OnMyMusicClick(params object[] objs)
    {
        if (DataShortcut.M_MusicPlayData.GetMyDataCollection().count == 0)
        {
            DataShortcut.M_MusicPlayData.GetMyMusicData();
        }
        else
        {
            DataShortcut.M_MusicPlayData.GetMyDataCollection().AcceptChanges();
        }
    }

    public override void Reset()
    {

    }

}
