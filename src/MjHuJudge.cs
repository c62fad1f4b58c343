/*
 * Static mahjong hand logic over two tile encodings: M_PVal integers, used by the win and waiting
 * checks, and M_ServerNum bytes, which keep the suit in the high nibble and the face value in the
 * low nibble and feed the multiplier checks. A win check sorts the hand, tries seven pairs, then
 * tries each pair as the eye and recursively strips triplets and runs from the lowest tile.
 * JudgeListen wraps this by adding each candidate from MJMode.mjServerCard to the hand, and
 * JudegeOutCardListen repeats that for every possible discard. SelectPaiAI uses a similar
 * stripping to pick a discard.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MjHuJudge : MonoBehaviour
{
    /// <summary>
    /// 出牌提示胡听之后的牌
    /// </summary>
    /// <param name="pais"></param>
    /// <param name="listenDic">key:打出的牌,value:打出后所听的牌</param>
    /// <param name="selectLost"></param>
    /// <returns></returns>
    public static bool JudegeOutCardListen(List<MjPai> pais, out Dictionary<int, List<int>> listenDic, PaiType selectLost)
    {
        // The hand is copied for each discard, so the caller's list is never changed. A value seen
        // twice keeps only its first entry, since removing either copy leaves the same remainder.
        listenDic = new Dictionary<int, List<int>>();
        int fontLenght = pais.Count;
        for (int i = 0; i < fontLenght; i++)
        {
            MjPai pai = pais[i];
            List<MjPai> others = new List<MjPai>(pais);
            others.RemoveAt(i);
            List<int> listen;
            if (JudgeListen(others, out listen, selectLost))
            {
                if (!listenDic.ContainsKey(pai.M_PVal))
                {
                    listenDic.Add(pai.M_PVal, listen);
                }
            }
        }
        // True when at least one discard leaves a waiting hand; listenDic then maps each such
        // discard value to the tiles it waits on.
        return listenDic.Count > 0;
    }
    public static bool JudgeListen(List<MjPai> pais, out List<int> listen, PaiType selectLost)
    {
        MahjongData gameData = DataShortcut.M_MahjongData;
        listen = new List<int>();
        // A hand still holding a tile of the chosen missing suit cannot wait; listen is then empty
        // and false is returned.
        if (!CheckSelectLost(pais, selectLost))
        {
            return false;
        }
        //换算成十进制再添加判断
        List<int> temppais = ChangeToInts(pais);
        for (int i = 0; i < MJMode.mjServerCard.Length; i++)
        {
            //将听牌的每一张插入判断听牌
            temppais.Add(MJMode.mjServerCard[i]);
            // JudgeHu sorts a copy, so temppais keeps its order and the candidate is still last;
            // RemoveAt then restores the hand for the next candidate.
            if (JudgeHu(temppais))
            {
                listen.Add(MJMode.mjServerCard[i]);
            }
            temppais.RemoveAt(temppais.Count - 1);
        }
        return listen.Count > 0;
    }
    private static void DEBUG(List<int> ipais)
    {
    }
    /// <summary>
    /// 判断胡牌
    /// </summary>
    /// <param name="pais">十进制牌数据</param>
    /// <returns></returns>
    public static bool JudgeHu(List<int> pais)
    {
        List<int> ipais = new List<int>(pais);
        // Sorting puts equal values next to each other, which both the pair loop below and
        // HuPaiPanDing rely on.
        ipais.Sort();
        if (JudgeQiDuiHu(ipais))
        {
            return true;
        }
        DEBUG(ipais);
        // Each value with at least two copies is tried as the eye, and the remaining tiles must
        // split into melds. For 1,1,1,2,3, the pair 1,1 leaves 1,2,3, which is a run, so the hand
        // wins.
        for (int i = 0; i < ipais.Count; i++)
        {
            List<int> copyPai = new List<int>(ipais);
            //将一个牌移除
            List<int> removeOne = ipais.FindAll(delegate (int d)
            {
                return ipais[i] == d;
            });
            if (removeOne.Count >= 2)
            {
                copyPai.Remove(ipais[i]);
                copyPai.Remove(ipais[i]);
                // Skips the second copy of the pair just tried, which is the next element in the
                // sorted list.
                i += 1;
                if (HuPaiPanDing(copyPai))
                {
                    return true;
                }
            }
        }
        return false;
    }
    static bool CheckSelectLost(List<MjPai> pais, PaiType selectLost)
    {
        // PaiType.NONE means no missing suit was chosen, so every hand passes; otherwise a single
        // tile of that suit fails the whole hand.
        if (selectLost != PaiType.NONE)
        {
            for (int i = 0; i < pais.Count; i++)
            {
                //手牌中有选择要缺的牌
                if (pais[i].M_PType == selectLost)
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// 七对胡
    /// </summary>
    /// <param name="matchs"></param>
    /// <returns></returns>
    public static bool JudgeQiDuiHu(List<int> matchs)
    {
        List<byte> temps = new List<byte>();
        for (int i = 0; i < matchs.Count; i++)
        {
            // CheckSinglePaiCnt takes bytes, so the values are cast. It counts pairs greedily, so
            // four equal tiles count as two pairs.
            temps.Add((byte)(matchs[i]));
        }
        return CheckSinglePaiCnt(temps, 2) == 7;
    }
    /// <summary>
    /// 胡牌判定
    /// </summary>
    /// <param name="pais">判定牌</param>
    /// <param name="selectLost">选缺牌</param>
    /// <returns></returns>
    public static bool JudgeHu(List<MjPai> pais, PaiType selectLost)
    {
        if (!CheckSelectLost(pais, selectLost))
        {
            return false;
        }
        // A two-tile hand wins only as a pair, compared by server value instead of going through
        // the meld search.
        if (pais.Count == 2)
        {
            return pais[0].M_ServerNum == pais[1].M_ServerNum;
        }

        List<int> matchs = ChangeToInts(pais);
        return JudgeHu(matchs);
    }
    /// <summary>
    /// 胡判定
    /// </summary>
    /// <param name="matchs"></param>
    /// <returns></returns>
    static bool HuPaiPanDing(List<int> matchs)
    {
        DEBUG(matchs);
        if (matchs.Count == 0)
        {
            return true;
        }
        List<int> remove = matchs.FindAll(delegate (int p)
        {
            return matchs[0] == p;
        });
        // The list is sorted, so the lowest tile must open either a triplet or a run. Exactly
        // three copies are taken as a triplet; with two or four copies a run is tried instead, so
        // 1,1,2,2,3,3 becomes 1,2,3 and then empty, which counts as a win.
        if (remove.Count == 3)
        {
            int p = remove[0];
            matchs.Remove(p);
            matchs.Remove(p);
            matchs.Remove(p);
            return HuPaiPanDing(matchs);
        }
        else if (matchs.Contains(matchs[0] + 1))
        {
            if (matchs.Contains(matchs[0] + 2))
            {
                int p = matchs[0];
                matchs.Remove(p);
                matchs.Remove(p + 1);
                matchs.Remove(p + 2);
                return HuPaiPanDing(matchs);
            }
        }
        // The lowest tile fits neither a triplet nor a run, so this split fails.
        return false;
    }
    public static List<int> ChangeToIntsAndSort(List<MjPai> pais)
    {
        List<int> ints = ChangeToInts(pais);
        ints.Sort();
        return ints;
    }
    /// <summary>
    /// MjPai列表转成Ints列表
    /// </summary>
    /// <param name="pais"></param>
    /// <returns></returns>
    public static List<int> ChangeToInts(List<MjPai> pais)
    {
        List<int> ints = new List<int>();
        for (int i = 0; i < pais.Count; i++)
        {
            ints.Add(pais[i].M_PVal);
        }
        return ints;
    }
    public static List<byte> ChangeToServersInts(List<MjPai> pais)
    {
        List<byte> temps = new List<byte>();
        for (int i = 0; i < pais.Count; i++)
        {
            temps.Add(pais[i].M_ServerNum);
        }
        return temps;
    }
    /// <summary>
    /// 清一色计算
    /// </summary>
    /// <param name="servers"></param>
    /// <param name="pengs"></param>
    /// <returns>倍数：1，4</returns>
    public static byte CheckQingYiSe(List<byte> servers, List<MahjongPengInfo> pengs)
    {
        // The suit is the high nibble, and servers must not be empty. Only the first tile of each
        // combo is checked.
        byte type = GetPaiType(servers[0]);
        for (int i = 0; i < servers.Count; i++)
        {
            if (GetPaiType(servers[i]) != type)
            {
                return 1;
            }
        }
        for (int i = 0; i < pengs.Count; i++)
        {
            if (GetPaiType(pengs[i].M_MjPai[0].M_ServerNum) != type)
            {
                return 1;
            }
        }
        return 4;
    }
    /// <summary>
    /// 对对胡计算
    /// </summary>
    /// <param name="servers"></param>
    /// <param name="pengs"></param>
    /// <returns>倍数：1，2</returns>
    public static byte CheckDuiDuiHu(List<byte> servers, List<MahjongPengInfo> pengs)
    {
        int duizi = 0;
        int beg = 0;
        for (int i = 0; i < pengs.Count; i++)
        {
            duizi++;
        }
        // Sorts the caller's list in place.
        servers.Sort();
        byte last = 0;
        //计算几张连续的牌
        int count = 0;
        // Walks the sorted bytes in groups of equal values: a group of 2 counts as the pair, and a
        // group of 3 or 4 as a set. Each group is tallied when the next value starts, and the
        // final group is tallied after the loop.
        for (int i = 0; i < servers.Count; i++)
        {
            if (last != servers[i])
            {
                if (count == 2)
                {
                    beg++;
                }
                else if (count == 3)
                {
                    duizi++;
                }
                else if (count == 4)
                {
                    duizi++;
                }
                last = servers[i];
                count = 1;
            }
            else
            {
                count++;
            }
        }
        if (count == 2)
        {
            beg++;
        }
        else if (count == 3 || count == 4)
        {
            duizi++;
        }
        // Only four sets plus one pair score 2. For example, two pengs plus a hand of 0x11 0x11
        // 0x11 0x22 0x22 0x22 0x35 0x35 gives four sets and one pair.
        if (duizi == 4 && beg == 1)
        {
            return 2;
        }
        return 1;
    }
    /// <summary>
    /// 七对计算
    /// </summary>
    /// <param name="servers"></param>
    /// <param name="pengs"></param>
    /// <returns>倍数：1，4</returns>
    public static byte CheckQiDui(List<byte> servers, List<MahjongPengInfo> pengs)
    {
        // Any combo rules this out. The seven pairs are counted by CheckSinglePaiCnt, which also
        // sorts servers in place.
        if (pengs.Count == 0)
        {
            if (CheckSinglePaiCnt(servers, 2) == 7)
            {
                return 4;
            }
        }
        return 1;
    }
    /// <summary>
    /// 金钩钓计算
    /// </summary>
    /// <param name="servers"></param>
    /// <returns>倍数：1，4</returns>
    public static byte CheckJinGouDiao(List<byte> servers)
    {
        // Scores 4 only when the hand is down to a single pair.
        if (servers.Count == 2 && servers[0] == servers[1])
        {
            return 4;
        }
        return 1;
    }
    /// <summary>
    /// 根胡计算
    /// </summary>
    /// <param name="servers"></param>
    /// <param name="combos"></param>
    /// <returns>倍数2的需要几次方>=0</returns>
    public static int CheckGeng(List<byte> servers, List<MahjongPengInfo> combos)
    {
        List<byte> temps = new List<byte>(servers);
        foreach (MahjongPengInfo info in combos)
        {
            for (int i = 0; i < info.M_MjPai.Count; i++)
            {
                temps.Add(info.M_MjPai[i].M_ServerNum);
            }
        }
        // Hand and combo tiles are pooled before counting four-of-a-kind groups: no group gives 1,
        // one gives 2, and two give 4.
        byte gengCount = CheckSinglePaiCnt(temps, 4);
        return (int)Mathf.Pow(2, gengCount);
    }
    /// <summary>
    /// 门清中张计算
    /// </summary>
    /// <param name="servers"></param>
    /// <param name="combos"></param>
    /// <returns>倍数：1，4</returns>
    public static byte CheckOneNine(List<byte> servers, List<MahjongPengInfo> combos)
    {
        //碰牌判断
        for (int i = 0; i < combos.Count; i++)
        {
            // Every combo's first tile must have face value 1 or 9, or the result is 1.
            byte comboTileValue = GetPaiVal(combos[i].M_MjPai[0].M_ServerNum);
            if (comboTileValue != 1 && comboTileValue != 9)
            {
                return 1;
            }
        }
        //服务器牌转十进制牌数据
        List<int> temps = new List<int>();
        for (int i = 0; i < servers.Count; i++)
        {
            byte tileValue = GetPaiVal(servers[i]);
            // Any hand tile valued 4, 5 or 6 also gives 1.
            if (tileValue == 5 || tileValue == 6 || tileValue == 4)
            {
                return 1;
            }
            // Converted to suit*10+value, so 0x13 becomes 13 and the meld search works on decimal
            // values.
            temps.Add(FromServerPaiToClient(servers[i]));
        }
        temps.Sort();
        //判等碰之外的牌
        for (int i = 0; i < temps.Count; i++)
        {
            List<int> copyPai = new List<int>(temps);
            //将一个牌移除
            List<int> removeOne = temps.FindAll(delegate (int d)
            {
                // Only values ending in 1 or 9 can be chosen as the pair; for any other tile the
                // filter matches nothing and the attempt is skipped.
                int val = temps[i] % 10;
                return (1 == val || 9 == val) && d == temps[i];
            });
            if (removeOne.Count >= 2)
            {
                copyPai.Remove(temps[i]);
                copyPai.Remove(temps[i]);
                i += 1;
                // With that pair removed, the remaining tiles must split into triplets and runs to
                // give the result 4.
                if (HuPaiPanDing(copyPai))
                {
                    return 4;
                }
            }
        }
        return 1;
    }
    /// <summary>
    /// 将金钩钓计算
    /// </summary>
    /// <param name="servers"></param>
    /// <param name="combos"></param>
    /// <returns>倍数：1，4</returns>
    public static byte CheckJiangJinGouDiao(List<byte> servers, List<MahjongPengInfo> combos)
    {
        byte tileValue = GetPaiVal(servers[0]);
        // Face values 1, 3, 4, 6, 7 and 9 give 1. Only the first hand tile and the first tile of
        // each combo are checked, so servers must not be empty.
        if (tileValue == 1 || tileValue == 3 || tileValue == 4 || tileValue == 6 || tileValue == 7 || tileValue == 9)
        {
            return 1;
        }
        for (int i = 0; i < combos.Count; i++)
        {
            tileValue = GetPaiVal(combos[i].M_MjPai[0].M_ServerNum);
            if (tileValue == 1 || tileValue == 3 || tileValue == 4 || tileValue == 6 || tileValue == 7 || tileValue == 9)
            {
                return 1;
            }
        }
        return 4;
    }
    /// <summary>
    /// 判断指定胡牌方式个数
    /// </summary>
    /// <param name="servers"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public static byte CheckSinglePaiCnt(List<byte> servers, int num)
    {
        // Sorts the passed list in place. A group is counted each time it reaches num copies and
        // the count then restarts. With num 2, four equal tiles count twice; with num 4, three
        // copies count nothing.
        servers.Sort();
        //上一次打出的牌
        byte last = 0;
        //牌连续打出的个数
        int count = 0;
        byte gengNum = 0;
        for (int i = 0; i < servers.Count; i++)
        {
            if (last != servers[i])
            {
                last = servers[i];
                count = 1;
            }
            else
            {
                count++;
            }
            if (count == num)
            {
                gengNum++;
                count = 0;
            }
        }
        return gengNum;
    }
    //获取牌的类型
    private static byte GetPaiType(byte pai)
    {
        // The high nibble is the suit, so 0x27 gives 2; GetPaiVal takes the low nibble and gives
        // 7.
        return (byte)(pai >> 4);
    }
    //获取牌的数值
    private static byte GetPaiVal(byte pai)
    {
        return (byte)(pai & 0xF);
    }
    private static int FromServerPaiToClient(int pai)
    {
        // Suit times ten plus face value, so 0x27 becomes 27.
        return (byte)(pai >> 4) * 10 + (byte)(pai & 0xF);
    }
    /// <summary>
    /// 机器人选择出牌
    /// </summary>
    /// <param name="pais"></param>
    /// <returns></returns>
    public static MjPai SelectPaiAI(List<MjPai> pais)
    {
        List<int> ints = ChangeToIntsAndSort(pais);
        List<int> judgeds = SelectPanDing(ints);
        if (judgeds != null)
        {
            int clickNum = SelectPanDing2(judgeds);
            for (int i = 0; i < pais.Count; i++)
            {
                if (clickNum == pais[i].M_PVal)
                {
                    return pais[i];
                }
            }
        }
        // When every tile fits a meld or partial meld, or no tile has the chosen value, the last
        // tile of the hand is returned; pais must not be empty.
        return pais[pais.Count - 1];
    }
    static List<int> SelectPanDing(List<int> pais)
    {
        List<int> remove = pais.FindAll(delegate (int a)
        {
            return pais[0] == a;
        });
        // Returns null only when all tiles were consumed. Otherwise it stops at the first lowest
        // tile that cannot start a pair, triplet or run, and returns the whole remainder. For
        // 1,1,4,7,8, the pair 1,1 is removed and 4,7,8 is returned.
        if (pais.Count == 0)
        {
            return null;
        }
        int lowestTile = pais[0];
        if (remove.Count == 2)
        {
            pais.Remove(lowestTile);
            pais.Remove(lowestTile);
            return SelectPanDing(pais);
        }
        else if (remove.Count == 3)
        {
            pais.Remove(lowestTile);
            pais.Remove(lowestTile);
            pais.Remove(lowestTile);
            return SelectPanDing(pais);
        }
        else if (pais.Contains(pais[0] + 1))
        {
            if (pais.Contains(pais[0] + 2))
            {
                pais.Remove(lowestTile);
                pais.Remove(lowestTile + 1);
                pais.Remove(lowestTile + 2);
                return SelectPanDing(pais);
            }
        }
        return pais;
    }
    static int SelectPanDing2(List<int> pais)
    {
        if (pais.Count == 0)
        {
            return -1;
        }
        int lowestTile = pais[0];
        // Strips partial runs from the lowest tile, first adjacent (x, x+1) and then with a gap
        // (x, x+2). The first tile that fits neither becomes the discard, so 4,7,8 returns 4. An
        // empty list returns -1.
        if (pais.Contains(pais[0] + 1))
        {
            pais.Remove(lowestTile);
            pais.Remove(lowestTile + 1);
            return SelectPanDing2(pais);
        }
        else if (pais.Contains(pais[0] + 2))
        {
            pais.Remove(lowestTile);
            pais.Remove(lowestTile + 2);
            return SelectPanDing2(pais);
        }
        else
        {
            return pais[0];
        }
    }
}
