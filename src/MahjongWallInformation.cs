/*
 * Turns server hand data into the lists MJPaiWall draws. The hand string is stored unchanged, and
 * each combo entry is split into a type in the high byte and a card in the low byte.
 */
using UnityEngine;
using System.Collections.Generic;

//由于采用服务端发送组合牌数据，所以并不一定管理每一张牌，牌墙数据根据 shoupai + combopai 填充而成
public class MahjongWallInformation
{
    int m_hupaiIndex = 0;                                           //手牌中胡的牌型

    string m_shoupai = string.Empty;                                //当前手上的牌
    List<string> m_peng = new List<string>();                    //碰过的牌
    List<string> m_gang = new List<string>();                    //杠的牌

    public string M_Shoupai
    {
        get { return m_shoupai; }
    }
    public int M_HupaiIndex
    {
        get { return m_hupaiIndex; }
    }
    public List<string> M_Peng
    {
        get { return m_peng; }
    }
    public List<string> M_Gang
    {
        get { return m_gang; }
    }

    //从服务器的数据中收集情报
    public void SetInformation(string shoupai, List<short> combopai, int huIndex = 0)
    {
        m_shoupai = shoupai;
        m_hupaiIndex = huIndex;
        // The group lists are never cleared, so a second call replaces the hand but appends to the
        // earlier groups.
        for(int i = 0; i < combopai.Count; i++)
        {
            // 0x0D15 gives type 0x0D and card 21, stored as "1*21". Types 1–4 become pung entries,
            // 5–12 become "0*card", and other types are dropped.
            byte type = (byte)(combopai[i] >> 8);
            byte card = (byte)combopai[i];

            switch(type)
            {
                case 0x01:
                case 0x02:
                case 0x03:
                case 0x04 :
                    m_peng.Add(card.ToString());
                    break;
                case 0x05:
                case 0x06:
                case 0x07:
                case 0x08:
                case 0x09:
                case 0x0a:
                case 0x0b:
                case 0x0c:
                    m_gang.Add("0*" + card);
                    break;
                case 0x0d:
                    m_gang.Add("1*" + card);
                    break;
                default:
                    break;
            }
        }
    }
}
