/*
 * Unity view for the rank showcase. It announces itself to the control with the open event in
 * Awake and the close event in OnDestroy, and fans the rank dictionary out to each serialized
 * content block.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerRankShowView : BaseView{

    [SerializeField] private ServerRankShowContent[] Contents;

    public ServerRankShowView(){
    }

    void Awake() {        
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SERVERRANKSHOW_VIEW_OPEN, this);
    }

    void OnDestroy() {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SERVERRANKSHOW_VIEW_CLOSE);
    }

    /// <summary>
    /// Passes the same dictionary to each content block in array order; an empty Contents array
    /// shows nothing.
    /// </summary>
    public void StartShow(Dictionary<ServerRankShowData.RankListType, List<ServerRankShowData.ShowRankInfo>> topDic){
        for(int i = 0; i < Contents.Length; i ++){
            Contents[i].StartShow(topDic);
        }
    }
}
