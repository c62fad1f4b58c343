/*
 * Holds the server rank showcase entries, grouped by rank list type. Each entry names one or two
 * players with a server code and, once filled in, their head strings. AddShowRankInfo fills the
 * lists, and GetTopDic returns the field itself, so the control and view read and change the same
 * entries. AddHeadName patches heads in as replies arrive, and ClearShowRankData empties all
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerRankShowData : BaseData{

    private Dictionary<RankListType, List<ShowRankInfo>> topDic = new Dictionary<RankListType, List<ShowRankInfo>>();

    public ServerRankShowData(){
    }

    /// <summary>
    /// Creates the list for a type on first use, so entries append in call order. The defaults
    /// (userIndex2 0, playerName2 "") make a single-player entry, and the empty second name is what
    /// makes the control skip a second info request.
    /// </summary>
    public void AddShowRankInfo(RankListType type, int userIndex1, string playerName1, int gsCode, int userIndex2 = 0, string playerName2 = ""){
        ShowRankInfo rankInfo = new ShowRankInfo();
        rankInfo.SetInfo(userIndex1, playerName1, gsCode, userIndex2, playerName2);           
        if(!topDic.ContainsKey(type)){
            topDic.Add(type, new List<ShowRankInfo>());
        }
        topDic[type].Add(rankInfo);
    }

    public Dictionary<RankListType, List<ShowRankInfo>> GetTopDic(){
        return topDic;
    }

    /// <summary>
    /// Checks both slots of every entry in every list, so a user listed in several lists, or in
    /// either slot, gets the head everywhere. An index that matches nothing changes nothing.
    /// </summary>
    public void AddHeadName(int userIndex, string head){
        foreach(KeyValuePair<ServerRankShowData.RankListType, List<ServerRankShowData.ShowRankInfo>> kvp in topDic){
            foreach(ServerRankShowData.ShowRankInfo rankInfo in kvp.Value){
                if(rankInfo.M_UserIndex1.Equals(userIndex)){
                    rankInfo.Head1 = head;
                }
                if(rankInfo.M_UserIndex2.Equals(userIndex)){
                    rankInfo.Head2 = head;
                }
            }
        }
    }

    public void ClearShowRankData(){
        topDic.Clear();
    }

    public new void Reset(){
    }

    /// <summary>
    /// One ranked entry: the identity fields are set only through SetInfo, while the two heads
    /// start empty and are written separately as replies come in.
    /// </summary>
    public class ShowRankInfo{
        int m_UserIndex1;
        int m_UserIndex2;
        int m_GSCode;

        string m_playerName1 = string.Empty;
        string m_playerName2 = string.Empty;
        string m_head1 = string.Empty;
        string m_head2 = string.Empty;

        public ShowRankInfo(){
        }

        public int M_UserIndex1{
            get{
                return m_UserIndex1;
            }
        }

        public int M_UserIndex2{
            get{
                return m_UserIndex2;
            }
        }

        public string M_PlayerName1{
            get{
                return m_playerName1;
            }
        }

        public string M_PlayerName2{
            get{
                return m_playerName2;
            }
        }

        public int M_GSCode{
            get{
                return m_GSCode;
            }
        }

        public string Head1{
            get{
                return m_head1;
            }
            set{
                m_head1 = value;
            }
        }

        public string Head2{
            get{
                return m_head2;
            }
            set{
                m_head2 = value;
            }
        }

        public void SetInfo(int userIndex1, string playerName1, int gsCode, int userIndex2, string playerName2){
            m_UserIndex1 = userIndex1;
            m_UserIndex2 = userIndex2;
            m_playerName1 = playerName1;
            m_playerName2 = playerName2;
            m_GSCode = gsCode;
        }
    }

    /// <summary>
    /// Keys of topDic; a type has a list only after at least one entry of that type was added.
    /// </summary>
    public enum RankListType{
        LV,
        Charm,
        Couple,
        Consumption,
        Wedding,
        Speak,
        Family
    }
}
