/*
 * Controller for the vote and rating popup of one song. It keeps the song id from the create event
 * and fills the view from M_MusicPlayData. It also sends mark and vote requests, then applies the
 * acks to the data store and the view.
 */
using UnityEngine;

public class MusicPlayVoteControl : BaseViewControl<MusicPlayVoteView>
{
    private int songid;

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.MUSICPLAYVOTE_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.MUSICPLAYVOTE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.MUSICPLAYVOTE_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.MUSICPLAYVOTE_MARK_CLICK, OnMarkClick);
        AddSingleViewEvent(GameEvent.MUSICPLAYVOTE_MARK_ACK, OnMarkACK);
        AddSingleViewEvent(GameEvent.MUSICPLAYVOTE_VOTE_CLICK, OnVoteClick);
        AddSingleViewEvent(GameEvent.MUSICPLAYVOTE_VOTE_ACK, OnVoteACK);
    }

    protected override void OnCreateView(params object[] objs)
    {
        // objs[0] must be a boxed int song id; any other type throws InvalidCastException.
        songid = (int)objs[0];
    }

    protected override void OnInitView(params object[] objs)
    {
        if (null != acn)
        {
            int cursessid = 0;
            if(Singleton<PlayerMusicInfoModel>.instance.ContainsKey(songid))
            {
                // Season stays 0 when the song is not in PlayerMusicInfoModel. The view then shows
                // the past-season layout unless the current season is also 0.
                cursessid = Singleton<PlayerMusicInfoModel>.instance[songid].seasonId;
            }
            int lastTop = DataShortcut.M_MusicPlayData.GetLastTop(songid);
            int votecnt = DataShortcut.M_MusicPlayData.GetMusicVote(songid);
            int score = DataShortcut.M_MusicPlayData.GetMusicScore(songid);
            acn.RefreshView(score, votecnt, cursessid, lastTop, DataShortcut.M_MusicPlayData.GetCurSeasonId(), 
                DataShortcut.M_MusicPlayData.GetVoteNums() > 0);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("MusicPlayVote View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        MenuMessage.RequestTaskRedPoint();
    }

    private void OnMarkClick(params object[] objs)
    {
        int mark = (int)objs[0];
        MusicPlayMsg.OnMusicMarkReq(songid, mark);
    }

    private void OnMarkACK(params object[] objs)
    {
        int code = (int)objs[0];
        // The data value from the ack becomes the stored score for this song.
        int score = (int)objs[1];
        if (code == 0)
        {
            // 成功
            acn.SetScoreTip(true);
            DataShortcut.M_MusicPlayData.SetMusicMark(songid, score);
            DataShortcut.M_MusicPlayData.AcceptChange();
        }
    }

    private void OnVoteClick(params object[] objs)
    {
        MusicPlayMsg.OnMusicVoteReq(songid);
    }

    private void OnVoteACK(params object[] objs)
    {
        int code = (int)objs[0];
        if (code == 0)
        {
            // 成功
            int cnt = (int)objs[1];
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["MUSICPLAY_TIP_INFO1"], -250f);
            // The count returned by the server replaces the local vote total.
            DataShortcut.M_MusicPlayData.SetMusicVote(songid, cnt);
            DataShortcut.M_MusicPlayData.AcceptChange();
            // The vote allowance is lowered by one locally. When it reaches 0 (for example going
            // from 1 to 0), the vote button is swapped for m_BtnAn.
            DataShortcut.M_MusicPlayData.SetVoteNums(DataShortcut.M_MusicPlayData.GetVoteNums() - 1);
            acn.SetVoteBtn(DataShortcut.M_MusicPlayData.GetVoteNums() > 0);
            acn.SetVoteNum(DataShortcut.M_MusicPlayData.GetMusicVote(songid));
        }
    }
}
