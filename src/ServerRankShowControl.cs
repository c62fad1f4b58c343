/*
 * Drives the server rank showcase panel. When the view opens, it sends
 * WeekRankMessage.OnServerWeekFirstInfoReq. When the all-first-role reply event arrives, it asks
 * for the user info of every player listed in the shared ServerRankShowData. Each info reply
 * writes a head string back into that data. The view is told to start showing once the reply for
 * the last requested user index arrives, so the flow runs open view, rank request, rank reply,
 * per-player info requests, info replies.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerRankShowControl : BaseViewControl<ServerRankShowView>{

    private const int RANKLISTCOUNT = 7;
    /// <summary>
    /// User index of the last info request sent by OnGetHeadName; OnGetHeadAck compares each reply
    /// against it to decide when to start the show.
    /// </summary>
    private int lastID;

    ServerRankShowData m_Data = DataShortcut.M_ServerRankShowData;

    public ServerRankShowControl(){
    }
	
	protected override void OnInit(){
	}

    // 添加需处理的事件回调
    protected override void AddEvent() {
        AddCreateViewEvent(GameEvent.SERVERRANKSHOW_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SERVERRANKSHOW_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SERVERRANKSHOW_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.STATERANK_ALLFIRSTROLE_ACK, OnGetHeadName);
        AddSingleViewEvent(GameEvent.SOCIAL_REFRESH_USER_INFO, this.OnGetHeadAck);
    }

    protected override void OnCreateView(params object[] objs) {
    }

    protected override void OnInitView(params object[] objs) {
        if(acn != null) {
            WeekRankMessage.OnServerWeekFirstInfoReq();
        }else{
            Singleton<LogManager>.instance.DebugLogError("ServerRankShow View Missing!");
        }
    }


    protected override void OnUpdate()
    {
    }

    public override void Reset(){

    }

    /// <summary>
    /// Walks every rank list and every entry in dictionary order. Players whose GS code matches
    /// this client's own are requested through OnGetMessageUserInfoReq; others go through
    /// OnWorldFriendBasicInfoReq with their GS code. The second player of an entry is requested
    /// only when M_PlayerName2 is non-empty, and lastID ends as the final index requested.
    /// </summary>
    private void OnGetHeadName(params object[] objs){
        foreach(KeyValuePair<ServerRankShowData.RankListType, List<ServerRankShowData.ShowRankInfo>> kvp in m_Data.GetTopDic()){
            foreach(ServerRankShowData.ShowRankInfo rankInfo in kvp.Value){
                if(Singleton<ServerManager>.instance.M_MyGSCode == rankInfo.M_GSCode){
                    SocialMessage.OnGetMessageUserInfoReq(rankInfo.M_UserIndex1);
                    lastID = rankInfo.M_UserIndex1;
                    if(!string.IsNullOrEmpty(rankInfo.M_PlayerName2)){
                        SocialMessage.OnGetMessageUserInfoReq(rankInfo.M_UserIndex2);
                        lastID = rankInfo.M_UserIndex2;
                    }
                }else{
                    SocialMessage.OnWorldFriendBasicInfoReq(rankInfo.M_GSCode, rankInfo.M_UserIndex1);
                    lastID = rankInfo.M_UserIndex1;
                    if(!string.IsNullOrEmpty(rankInfo.M_PlayerName2)){
                        SocialMessage.OnWorldFriendBasicInfoReq(rankInfo.M_GSCode, rankInfo.M_UserIndex2);
                        lastID = rankInfo.M_UserIndex2;
                    }
                }
            }
        }      
    }

    /// <summary>
    /// objs[1] carries the user index and objs[3] the head string. The head is written into every
    /// entry holding that index, and reaching lastID hands the whole dictionary to the view.
    /// </summary>
    private void OnGetHeadAck(params object[] objs){
        int index = (int)objs[1];
        string head = (string)objs[3];
        m_Data.AddHeadName(index, head);

        if(index == lastID){
            acn.StartShow(m_Data.GetTopDic());
        }
    }
}
