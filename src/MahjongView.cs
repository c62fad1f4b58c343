/*
 * Drives the mahjong table scene. It places tile objects under per-seat anchor transforms, rolls
 * two dice by rewriting their mesh UVs, lays out the peng, gang, hu and guo buttons, and shows the
 * countdown and seat markers. Outside code gets this view through the MAHJONG_VIEW_OPEN event
 * payload and calls its setters. Button clicks go back out as GameEvents, and SetShuaiZi reports
 * MAHJONG_ROLLTHEDICE_END once its animation window has passed. The per-seat anchor arrays are all
 * indexed by the playerIndex given to the Set*PsParent methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MahjongView : BaseView
{
    [SerializeField]
    Transform[] m_InitPos;            //四个玩家手牌摆放的位置
    [SerializeField]
    Transform[] m_InitPlayerPos;      //四个玩家碰的牌摆放位置的父物体位置
    [SerializeField]
    Transform[] m_PlayedPaiPos;       //四个玩家打出的牌摆放位置 
    [SerializeField]
    Transform[] m_PengPaiPos;         //四个玩家碰的牌摆放位置
    [SerializeField]
    public Transform[] m_HuPos;

    [SerializeField]
    Animation m_DeskAnim;             //洗牌动画

    [SerializeField]
    GameObject m_SelectLost;          //选缺界面动画
    [SerializeField]
    GameObject[] m_SelectLostTuiJie;  //选缺界面推结推杠

    [SerializeField]
    SkinnedMeshRenderer[] m_ShaiZiMesh;
    [SerializeField]
    Animation m_ShaiZiAnim;           //骰子 

    public GameObject m_MjPaiPrefab;     //麻将牌预设

    [SerializeField]
    GameObject m_PengParent;             //碰杠胡吃按钮载入点

    //碰杠界面
    [SerializeField]
    GameObject m_PengUIRoot;
    [SerializeField]
    GameObject m_PengBtn;
    [SerializeField]
    GameObject m_GangBtn;
    [SerializeField]
    GameObject m_HuBtn;
    [SerializeField]
    GameObject m_GuoBtn;
    [SerializeField]
    float      m_PengUIDistance = 150;      //碰杠过胡Ui之间的距离

    [SerializeField]
    Transform m_ESWNRoot;
    [SerializeField]
    GameObject[] m_ESWN;                     //ESWN下标从0开始表示座位显示

    [SerializeField]
    UISprite[] m_CutDownNumber;              //玩家出牌时间倒计时

    [SerializeField]
    BoxCollider m_EvdevanShuiInfo;               //流水信息按钮

    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_VIEW_OPEN, this);
    }
    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_VIEW_CLOSE);
    }
    /// <summary>
    /// 显示流水
    /// </summary>
    public void ShowEvdevanShui(bool show)
    {
        // Only the collider is toggled, so the button stays visible but gets no clicks while
        // disabled.
        m_EvdevanShuiInfo.enabled = show;
    }
    /// <summary>
    /// ESWN方位牌
    /// </summary>
    /// <param name="slot"></param>
    public void RotateESWN(int slot)
    {
        // Slots 0 to 3 map to Y rotations of 270, 0, 90 and 180 degrees; any other slot leaves the
        // current rotation unchanged.
        if (slot == 0)
        {
            m_ESWNRoot.localRotation = Quaternion.Euler(0, 270, 0);
        }
        else if (slot == 1)
        {
            m_ESWNRoot.localRotation = Quaternion.Euler(0, 0, 0);
        }
        else if (slot == 2)
        {
            m_ESWNRoot.localRotation = Quaternion.Euler(0, 90, 0);
        }
        else if (slot == 3)
        {
            m_ESWNRoot.localRotation = Quaternion.Euler(0, 180, 0);
        }
    }
    //显示东南西北
    public void SetESWN(int userSlot)
    {
        for (int i = 0; i < m_ESWN.Length; i++)
        {
            // Only the marker whose index equals userSlot is shown; an out-of-range slot hides all
            // of them.
            m_ESWN[i].SetActive(i == userSlot);
        }
    }
    /// <summary>
    /// 设置骰子
    /// </summary>
    /// <param name="firstRoll"></param>
    /// <param name="secondRoll"></param>
    public void SetShuaiZi(int firstRoll, int secondRoll)
    {
        // Both dice faces are written before the coroutine starts, so the animation already plays
        // with the new numbers. m_ShaiZiMesh needs at least two entries.
        OnCheckShaizi(m_ShaiZiMesh[0].sharedMesh, firstRoll);
        OnCheckShaizi(m_ShaiZiMesh[1].sharedMesh, secondRoll);
        StartCoroutine(PlayShaiZi());
    }
    /// <summary>
    /// 播放骰子动画所需秒数为2
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayShaiZi()
    {
        m_ShaiZiAnim.gameObject.SetActive(true);
        m_ShaiZiAnim.Play();
        // The wait is a fixed two seconds, independent of the clip length, and the end event fires
        // only after the dice object is hidden.
        yield return new WaitForSeconds(2f);
        m_ShaiZiAnim.gameObject.SetActive(false);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_ROLLTHEDICE_END);
    }
    /// <summary>
    /// 随机生产骰子
    /// </summary>
    void OnCheckShaizi(Mesh mesh, int num)
    {
        //存放骰子六个面的点数顺序
        int[] shaizi = new int[6];
        //通过随机的骰子显示点数num
        shaizi[0] = num;
        //求出相对面的点数
        shaizi[1] = 7 - num;
        //相对点数剩余4个点数存放在left
        List<int> left = new List<int>();
        // Opposite faces sum to 7, so removing num and 7-num leaves two more opposite pairs. For
        // num 3, the faces so far are 3 and 4, and left becomes 1, 2, 5, 6.
        for (int i = 1; i <= 6; i++)
        {
            if (i != shaizi[0] && i != shaizi[1])
            {
                left.Add(i);
            }
        }
        //随机产生0,1,2,3之间数下标与left关联
        int leftIndex = UnityEngine.Random.Range(0, 4);
        //另外两个骰子点数为left对应随机数下标leftIndex的两个点数
        shaizi[2] = left[leftIndex];
        // Any of the four leftovers together with its 7-complement keeps the second pair opposite.
        // With left = 1, 2, 5, 6 and leftIndex 1, this gives 2 and 5.
        shaizi[3] = 7 - left[leftIndex];
        //移除用过的骰子点数
        left.Remove(shaizi[2]);
        left.Remove(shaizi[3]);
        // After both removals, exactly two values remain and they are complements of each other,
        // here 1 and 6. Their order is fixed, so only the middle pair is random.
        shaizi[4] = left[0];
        shaizi[5] = left[1];
        //骰子展开图的uv
        Vector2[] uvs = mesh.uv;
        // Each face value shifts one block of vertex UVs, given as an inclusive begin/end index
        // range. The ranges cover indices 0 to 88 without overlap, so the mesh needs at least 89
        // UVs.
        SetShaiZUV(uvs, shaizi[0], 16, 24);
        SetShaiZUV(uvs, shaizi[1], 73, 88);
        SetShaiZUV(uvs, shaizi[2], 47, 56);
        SetShaiZUV(uvs, shaizi[3], 25, 46);
        SetShaiZUV(uvs, shaizi[4], 0, 15);
        SetShaiZUV(uvs, shaizi[5], 57, 72);
        // Mesh.uv returns a copy, so the edited array must be assigned back. Because this is the
        // sharedMesh, every renderer using that mesh sees the change.
        mesh.uv = uvs;
    }
    /// <summary>
    /// 对骰子的贴图uv进行偏移
    /// </summary>
    /// <param name="uvs"></param>
    /// <param name="faceValue"></param>
    void SetShaiZUV(Vector2[] uvs, int faceValue, int begin, int end)
    {
        //根据骰子的首个面获取uv的参考点
        Vector2 top = MahjongConfig.UV_SHAIZI[faceValue - 1];
        // faceValue 1 to 6 selects entries 0 to 5 of MahjongConfig.UV_SHAIZI. The offset moves the
        // vertex at index end onto that reference UV, and the same offset is applied to every
        // vertex in begin..end, so the block keeps its shape.
        float v = uvs[end].x - top.x;
        float u = uvs[end].y - top.y;
        for (int i = begin; i <= end; i++)
        { uvs[i].x -= v; uvs[i].y -= u; }
    }

    public void SetInitPsParent(MjPai pai, int playerIndex, Vector3 pos)
    {
        // Each Set*PsParent method does the same two steps on a different per-seat anchor array:
        // reparent under the anchor for playerIndex, then apply pos.
        pai.SetParent(m_InitPos[playerIndex], string.Empty, true);
        pai.SetPosition(pos);
    }
    public void SetInitPlayerPsParent(MjPai pai, int playerIndex, Vector3 pos)
    {
        pai.SetParent(m_InitPlayerPos[playerIndex], string.Empty, true);
        pai.SetPosition(pos);
    }
    public void SetPlayerPaiPsParent(MjPai pai, int playerIndex, Vector3 pos)
    {
        pai.SetParent(m_PlayedPaiPos[playerIndex], string.Empty, true);
        pai.SetPosition(pos);
    }
    public void SetPengPaiPsParent(MjPai pai, int playerIndex, Vector3 pos)
    {
        pai.SetParent(m_PengPaiPos[playerIndex], string.Empty, true);
        pai.SetPosition(pos);
    }
    public void SetHuPaiPsParent(MjPai pai, int playerIndex, Vector3 pos)
    {
        pai.SetParent(m_HuPos[playerIndex], string.Empty, true);
        pai.SetPosition(pos);
    }
    public void PlayWashDesk()
    {
        m_DeskAnim.Play();
    }
    public void ShowSelectLost(bool show)
    {
        m_SelectLost.SetActive(show);
    }
    /// <summary>
    /// 设置选缺推解推杠
    /// </summary>
    /// <param name="index"></param>
    public void SetSelectLostTuijie(int index)
    {
        for (int i = 0; i < 3; i++)
        {
            // index is one-based: 1, 2 or 3 shows entry 0, 1 or 2, and any other value hides all
            // three. The array needs at least three entries.
            m_SelectLostTuiJie[i].SetActive(i == (index - 1));
        }
    }
    /// <summary>
    /// 显示碰杠容器
    /// </summary>
    /// <param name="show"></param>
    public void SetPengParent(bool show)
    {
        m_PengParent.SetActive(show);
    }
    /// <summary>
    /// 设置碰杠过按钮
    /// </summary>
    /// <param name="show"></param>
    /// <param name="isPeng"></param>
    /// <param name="isGang"></param>
    /// <param name="isHu"></param>
    public void SetPengUIOrder(bool show, bool isPeng = false, bool isGang = false, bool isHu = false)
    {
        m_PengUIRoot.SetActive(show);
        // When hiding, only the root is switched off; the child buttons keep their last active
        // state and positions.
        if (!show)
        {
            return;
        }
        m_GuoBtn.SetActive(true);
        m_PengBtn.SetActive(isPeng);
        m_GangBtn.SetActive(isGang);
        m_HuBtn.SetActive(isHu);

        // Buttons are laid out right to left from x = 0: guo first, then hu, gang and peng, each
        // shown button one m_PengUIDistance further left. With the default 150 and only peng and
        // hu shown, guo sits at 0, hu at -150 and peng at -300. Hidden buttons keep their old x.
        float distanceX = 0;
        m_GuoBtn.transform.localPosition = new Vector3(distanceX, m_GuoBtn.transform.localPosition.y, m_GuoBtn.transform.localPosition.z);
        if (isHu)
        {
            distanceX -= m_PengUIDistance;
            m_HuBtn.transform.localPosition = new Vector3(distanceX, m_HuBtn.transform.localPosition.y, m_HuBtn.transform.localPosition.z);
        }
        if (isGang)
        {
            distanceX -=m_PengUIDistance;
            m_GangBtn.transform.localPosition = new Vector3(distanceX, m_GangBtn.transform.localPosition.y, m_GangBtn.transform.localPosition.z);
        }
        if (isPeng)
        {
            distanceX -= m_PengUIDistance;
            m_PengBtn.transform.localPosition = new Vector3(distanceX, m_PengBtn.transform.localPosition.y, m_PengBtn.transform.localPosition.z);
        }
    }
    /// <summary>
    /// 显示倒计时
    /// </summary>
    /// <param name="show"></param>
    public void ShowCutDownNumber(bool show)
    {
        for (int i = 0; i < m_CutDownNumber.Length; i++)
        {
            m_CutDownNumber[i].alpha = show ? 1 : 0;
        }
    }
    /// <summary>
    /// 设置倒计时显示
    /// </summary>
    /// <param name="number"></param>
    public void SetCutDownNumber(int number)
    {
        // Element 0 shows the ones digit and element 1 the tens digit, as sprite names. 15 gives
        // "5" and "1", and 7 gives "7" and "0".
        m_CutDownNumber[0].spriteName = (number % 10).ToString();
        m_CutDownNumber[1].spriteName = (number / 10).ToString();
    }
    void OnSelectLost1()
    {
        // The three select-lost buttons send Wang, Tong and Tiao, in that order, as the event
        // payload.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_SELECTLOST_CLICK, PaiType.Wang);
    }
    void OnSelectLost2()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_SELECTLOST_CLICK, PaiType.Tong);
    }
    void OnSelectLost3()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_SELECTLOST_CLICK, PaiType.Tiao);
    }
    void OnPengClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_PENG);
    }
    void OnGUOClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_GUO_CLICK);
    }
    void OnHuClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_HU_CLICK);
    }
    void OnGangClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONG_GANG_CLICK);
    }
}
