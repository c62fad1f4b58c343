/*
 * Rebuilds a player's tile row in the scene from a MahjongWallInformation: hand tiles first, then
 * each pung group, then each kong group. The row is laid out toward negative local x by a running
 * offset that moves one tile length per tile and half a tile before each group. Each tile created
 * is kept in a dictionary keyed by creation order so that reset can destroy them all. The hu
 * marker sprite is placed over the hand tile that matches the hu index.
 */
using UnityEngine;
using System.Collections.Generic;

public class MJPaiWall:MonoBehaviour
{
    public GameObject m_MjPaiPrefab;

    [SerializeField]
    UISprite hu;

    float m_paiWallLenght = 0;

    Transform mTrans;
    int m_huPaiIndex = 0;

    Dictionary<int, MjPai> m_paiwall = new Dictionary<int, MjPai>();

    public Transform cachedTransform {get {if (mTrans == null) mTrans = transform; return mTrans;}}

    void OnEnable()
    {

    }

    /// <summary>
    /// SetMJPaiWall calls this first, so rebuilding never stacks new tiles on old ones.
    /// </summary>
    public void reset()
    {
        DestoryPai();
        m_paiwall.Clear();
        m_paiWallLenght = 0;
        m_huPaiIndex = 0;
        hu.gameObject.SetActive(false);
    }

    /// <summary>
    /// 根据协议数据还原牌墙
    /// </summary>
    /// <param name="info"></param>
    public void SetMJPaiWall(MahjongWallInformation info)
    {
        reset();
        RefreshShoupai(info.M_Shoupai, info.M_HupaiIndex);
        RefreshPeng(info.M_Peng);
        RefreshGang(info.M_Gang);
    }

    void RefreshShoupai(string shoupai, int huIndex)
    {
        // The hand is two-digit decimal pairs; "0315" gives cards 3 and 15, and an odd trailing
        // character is ignored.
        for(int i = 0;i < shoupai.Length/2; i++)
        {
            byte card = byte.Parse(shoupai.Substring(i*2,2));
            MjPai temp = CreatePai(card, new Vector3(m_paiWallLenght, 0, 0));
            AddPai();
            
            // Each matching tile moves the marker, so with duplicates the last one wins.
            if(card == (byte)huIndex) AddHu(temp);
        }
    }

    void RefreshPeng(List<string> pengs)
    {
        for(int i = 0; i < pengs.Count; i++)
        {
            AddSpace();
            // A pung draws three copies of its card.
            for(int j = 0; j < 3; j++)
            {
                CreatePai(byte.Parse(pengs[i]), new Vector3(m_paiWallLenght, 0, 0));
                AddPai();
            }
        }
    }

    // type * card
    void RefreshGang(List<string> gangs)
    {
        for(int i = 0; i < gangs.Count; i++)
        {
            AddSpace();
            // Entries look like "type*card". Type 1 draws face-down tiles tilted +30°, and any
            // other type draws them tilted −30°.
            int type = int.Parse(gangs[i].Split('*')[0]);
            byte card = byte.Parse(gangs[i].Split('*')[1]);
            for(int j = 0; j < 3; j++)
            {
                MjPai pai = CreatePai(card,new Vector3(m_paiWallLenght, 0, 0), type==1);
                pai.gameObject.transform.Rotate(new Vector3(type==1?30 : -30,0,0));
                // The middle tile gets a fourth copy, 0.0273 further along z and rotated around
                // it, which does not advance the offset. A kong therefore moves the row 0.0205 + 3
                // × 0.041 = 0.1435.
                if(j == 1)
                {
                    //顶上的一个牌是旋转的
                    MjPai temp = CreatePai(card,new Vector3(m_paiWallLenght, 0, 0.0273f));
                    temp.gameObject.transform.RotateAround(pai.gameObject.transform.position,new Vector3(1,0,0),30);
                }
                AddPai();
            }
        }
    }

    void AddHu(MjPai pai)
    {
        hu.gameObject.SetActive(true);
        hu.transform.localPosition = pai.transform.localPosition + new Vector3(-0.011f, 0.0174f, 0.1f);
    }

    MjPai CreatePai(byte paiType, Vector3 pos, bool isAnGang = false)
    {
        GameObject paiObj = GameObject.Instantiate(m_MjPaiPrefab);
        MjPai paipai = paiObj.GetComponent<MjPai>();
        paipai.SetData(paiType);
        paipai.SetParent(cachedTransform, string.Empty, true);
        paipai.SetPosition(pos);
        if(isAnGang)
            paipai.FaceBack();
        // The key is the count before adding, so keys run 0, 1, 2… in creation order.
        m_paiwall.Add(m_paiwall.Count, paipai);
        return paipai;

    }

    void DestoryPai()
    {
        foreach (MjPai v in m_paiwall.Values)
        {
            GameObject.DestroyObject(v.gameObject);
        }
    }
    
   
    //加一张牌
    void AddPai()
    {
        m_paiWallLenght -= MahjongConfig.MJ_LENGHT;
    }
    //加空格
    void AddSpace()
    {
        m_paiWallLenght -= MahjongConfig.MJ_LENGHT / 2;
    }
}
