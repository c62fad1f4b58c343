/*
 * Plays the table effects of a mahjong match: peng, gang and hu animations placed at a per-seat
 * position, floating score labels, hu and concede text, game-over hints, particle effects, a
 * pointer arrow and the table material. Most public methods take a seat index into parallel
 * serialized arrays such as m_UIEffectPos, m_WinLabel and m_HuZiTween, so those arrays must line
 * up seat by seat. Timed steps run as coroutines on this behaviour: score text is cleared after
 * two seconds, the hu text follows a seat's hu animation once it stops, and particles are stopped
 * once they finish. Table materials load through AssetManager<Material> with LoadFinish as the
 * callback, and the name of the previously applied material is kept so it can be unloaded after a
 * newer one is applied. Awake and OnDestroy announce the view's opening and closing through
 * GameEventSingleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 麻将动画效果界面
/// </summary>
public class MahjongEffectView : BaseView
{	
    /// <summary>
    /// Score tweens, win labels and fail labels are all indexed by the same seat slot in
    /// StartShowScore.
    /// </summary>
    [SerializeField] private TweenPosition[] m_labelTween;//积分标签动画
    [SerializeField] private UILabel[] m_WinLabel;//胜利积分label
    [SerializeField] private UILabel[] m_FailLabel;//失败积分label
    [SerializeField] private Animation m_PengAnim;//碰动画
    [SerializeField] private Animation m_GangAnim;//杠动画
    [SerializeField] private Animation[] m_HuAnims;//胡动画
    [SerializeField] private FriendsBlogDressUpCell[] m_HuFonts;//胡牌字体
    [SerializeField] private Transform m_Arrow;//指示箭头
    [SerializeField] private GameObject[] m_Huzi;//胡字
    [SerializeField] private TweenAlpha[] m_HuZiTween;//胡字动画
    [SerializeField] private GameObject[] m_RenShuZi;//认输字
    [SerializeField] private TweenAlpha[] m_RenShuZiAlpha;//认输字Alpha动画
    [SerializeField] private Transform m_RenShuZiTrans;//认输字Trans
    [SerializeField] private List<UITweener> m_RenShuZiTween;//认输字动画
    [SerializeField] private UISprite m_GameOverSprite;//游戏结算图片
    [SerializeField] private TweenPosition[] m_GameOverPos;//游戏结算图片
    [SerializeField] private TweenAlpha[] m_GameOverAlpha;//游戏结算图片
    [SerializeField] private UISprite[] m_GameOverActionSprite;//游戏结算事件提示图片
    /// <summary>
    /// Every renderer in this array receives the desk material in LoadFinish.
    /// </summary>
    [SerializeField] private MeshRenderer[] m_Meshs;//使用桌面材质的网格
    /// <summary>
    /// Per-seat local positions, indexed by player index, used to place the peng, gang, hu and
    /// concede effects.
    /// </summary>
    [SerializeField] private Vector3[] m_UIEffectPos;//UI特效的位置
    /// <summary>
    /// Per-seat local positions used only for the GuaFeng and Xiayu particle effects.
    /// </summary>
    [SerializeField] private Vector3[] m_ParticleEffectPos;//粒子特效的位置
    /// <summary>
    /// Indexed by casting a MahjongParticleEffect value to int, so the element order must match the
    /// enum values.
    /// </summary>
    [SerializeField] private ParticleSystem[] m_ParticleEffect;//粒子特效
    [SerializeField] private FriendsBlogDressUpCell m_PengFont;//碰字体
    [SerializeField] private FriendsBlogDressUpCell m_HuFont;//胡字体
    [SerializeField] private FriendsBlogDressUpCell m_GangFont;//杠字体
    [SerializeField] private GameObject m_MasterPlay;//地主标记
    /// <summary>
    /// Name of the material most recently requested by LoadDesk; a repeated request for the same
    /// name is ignored.
    /// </summary>
    private string m_matName;
    /// <summary>
    /// Name of the material applied before the current one, released by UnLoadMaterial once a newer
    /// material has been applied.
    /// </summary>
    private string m_lastmatName;

    void Awake()
    {
        // Passes this instance along with the open event.
        GameEventSingleton.instance.TriggerEvent(GameEvent.MAHJONGEFFECT_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        // Releases the LoadFinish request for the current material, then UnLoadMaterial releases
        // the previously applied one.
        AssetManager<Material>.instance.Unload(m_matName, LoadFinish);
        UnLoadMaterial();
        GameEventSingleton.instance.TriggerEvent(GameEvent.MAHJONGEFFECT_VIEW_CLOSE);
    }

    /// <summary>
    /// 隐藏动画
    /// </summary>
    public void HideAnimations()
    {
        // Peng and gang animations are hidden directly, while each hu entry is checked first, so
        // unassigned slots in m_HuAnims are skipped.
        m_PengAnim.gameObject.SetActive(false);
        for (int i = 0; i < m_HuAnims.Length; i++)
        {
            if(m_HuAnims[i])
            {
                m_HuAnims[i].gameObject.SetActive(false);
            }
        }
        m_GangAnim.gameObject.SetActive(false);
    }

    public void ShowScore(int playerindx, int scoreChange, float delayTime)
    {
        // Runs as a coroutine so the label appears only after delayTime seconds.
        StartCoroutine(StartShowScore(playerindx, scoreChange, delayTime));
    }

    private IEnumerator StartShowScore(int slot, int scoreChange, float delayTime)
    {
        Singleton<LogManager>.instance.DebugLogError("ShowScoreLabel scoreChange " + scoreChange);
        yield return new WaitForSeconds(delayTime);
        // A positive change goes to the win label with a leading plus; zero or negative goes to
        // the fail label as is, e.g. 5 shows as +5 and -5 shows as -5.
        if (scoreChange > 0)
        {
            m_WinLabel[slot].text = "+" + scoreChange.ToString();
            // Each label gets its own clear timer, so its text empties two seconds after it is
            // set.
            StartCoroutine(CloseScore(m_WinLabel[slot]));
        }
        else
        {
            m_FailLabel[slot].text = scoreChange.ToString();
            StartCoroutine(CloseScore(m_FailLabel[slot]));
        }
        // Reset before Play restarts the seat's tween from its start even if it already ran.
        m_labelTween[slot].Reset();
        m_labelTween[slot].Play(true);
    }

    IEnumerator CloseScore(UILabel label)
    {
        yield return new WaitForSeconds(2f);
        label.text = string.Empty;
    }

    /// <summary>
    /// 显示碰动画
    /// </summary>
    /// <param name="playerIndex"></param>
    public void ShowPengAnim(int playerIndex)
    {
        // The animation is moved to the seat's position before it is activated, so one peng
        // animation serves every seat; the gang animation below works the same way.
        m_PengAnim.transform.localPosition = m_UIEffectPos[playerIndex]; 
        m_PengAnim.gameObject.SetActive(true);
        m_PengAnim.Play();
    }

    /// <summary>
    /// 显示杠动画
    /// </summary>
    /// <param name="playerIndex"></param>
    public void ShowGangAnim(int playerIndex)
    {
        m_GangAnim.transform.localPosition = m_UIEffectPos[playerIndex];
        m_GangAnim.gameObject.SetActive(true);
        m_GangAnim.Play();
    }

    /// <summary>
    /// 胡动画
    /// </summary>
    /// <param name="index"></param>
    public void ShowHuAnim(int index, int playerIndex = -1)
    {
        // With the default playerIndex of -1 the animation plays at the local origin and no hu
        // text follows; with a seat index it plays at that seat and StartHuAnim waits for it to
        // end.
        if (playerIndex != -1)
        {
            m_HuAnims[index].transform.localPosition = m_UIEffectPos[playerIndex];   
        }
        else
        {
            m_HuAnims[index].transform.localPosition = Vector3.zero;
        }
        m_HuAnims[index].gameObject.SetActive(true);
        m_HuAnims[index].Play();
        if (playerIndex != -1)
            StartCoroutine(StartHuAnim(index, playerIndex));
    }

    public void RefreshHuFonts(int index, int itemCode, Action act)
    {
        // Reskins the hu font cell at index through LoadFont, passing act on to that cell.
        LoadFont(itemCode, act, m_HuFonts[index]);
    }

    /// <summary>
    /// Yields once per frame until the animation stops, then shows the seat's hu text, so the text
    /// never appears while the animation is still running.
    /// </summary>
    public IEnumerator StartHuAnim(int index, int playerIndex)
    {
        while (m_HuAnims[index].isPlaying)
        {
            yield return 1;
        }
        ShowHuZi(playerIndex, true);
    }

    /// <summary>
    /// 设置箭头指向
    /// </summary>
    /// <param name="mj"></param>
    public void SetArrowPos(MjPai mj)
    {
        // Uses world position, so the arrow lands on the tile whatever parent either object has.
        m_Arrow.position = mj.cachedTransform.position;
    }

    public void ChangeMasterPlayState(bool isshow)
    {
        m_MasterPlay.SetActive(isshow);
    }

    /// <summary>
    /// 显示箭头
    /// </summary>
    /// <param name="show"></param>
    public void ShowArrow(bool show)
    {
        m_Arrow.gameObject.SetActive(show);
    }

    /// <summary>
    /// 显示胡字
    /// </summary>
    /// <param name="playerindx"></param>
    /// <param name="show"></param>
    public void ShowHuZi(int playerindx, bool show)
    {
        // Hiding only deactivates the object; showing also restarts the seat's fade tween from its
        // start.
        m_Huzi[playerindx].SetActive(show);
        if (show)
        {
            m_HuZiTween[playerindx].Reset();
            m_HuZiTween[playerindx].Play(true);
        }
    }

    /// <summary>
    /// 刷新胡字动画
    /// </summary>
    /// <param name="playerindx"></param>
    /// <param name="itemCode"></param>
    /// <param name="act"></param>
    public void RefreshHuzi(int playerindx, int itemCode, Action act)
    {
        // The font cell is taken from the parent of the seat's hu-text tween, so that parent must
        // carry a FriendsBlogDressUpCell.
        LoadFont(itemCode, act, m_HuZiTween[playerindx].transform.parent.GetComponent<FriendsBlogDressUpCell>());
    }

    /// <summary>
    /// 显示认输字
    /// </summary>
    /// <param name="playerindx"></param>
    /// <param name="show"></param>
    public void ShowRenshuZi(int playerindx, bool show)
    {
        m_RenShuZi[playerindx].SetActive(show);
        if (show)
        {
            // One shared transform is moved to the seat's position, and every tween in
            // m_RenShuZiTween restarts in addition to the seat's own alpha tween.
            m_RenShuZiTrans.localPosition = m_UIEffectPos[playerindx];
            for (int i = 0; i < m_RenShuZiTween.Count; i++)
            {
                m_RenShuZiTween[i].Reset();
                m_RenShuZiTween[i].Play(true);
            }
            m_RenShuZiAlpha[playerindx].Reset();
            m_RenShuZiAlpha[playerindx].Play(true);
        }
    }

    /// <summary>
    /// 显示游戏给以游戏结算界面
    /// </summary>
    /// <param name="show"></param>
    public void ShowGameOverSprite(bool show)
    {
        // Visibility is switched through the sprite's opaque flag rather than by activating the
        // object.
        m_GameOverSprite.opaque = show;
    }

    /// <summary>
    /// 显示游戏结算每个player的事件提示
    /// </summary>
    /// <param name="playerindx"></param>
    /// <param name="type"></param>
    public void ShowGameOverAction(int playerindx, ECAL_COINTYPE type)
    {
        Singleton<LogManager>.instance.DebugLogError("ShowGameOverAction: " + playerindx + " ECAL_COINTYPE: " + type);
        string sprname = string.Empty;
        bool opaque = false;
        // NONE, or any value not listed, leaves opaque false and so hides the seat's hint; each of
        // the three listed types picks a sprite name and shows it.
        switch (type)
        {
            case ECAL_COINTYPE.ECAL_COINTYPE_NONE:
                opaque = false;
                break;
            case ECAL_COINTYPE.ECAL_COINTYPE_TuiShui:
                opaque = true;
                sprname = "Tuishui";
                break;
            case ECAL_COINTYPE.ECAL_COINTYPE_HuaZhu:
                opaque = true;
                sprname = "Huazhu";
                break;
            case ECAL_COINTYPE.ECAL_COINTYPE_ChaDaJiao:
                opaque = true;
                sprname = "Weitingpai";
                break;
        }

        m_GameOverActionSprite[playerindx].opaque = opaque;
        // The sprite name is set and the position and alpha tweens restart only when a hint is
        // shown; hiding leaves the previous sprite name in place.
        if (opaque)
        {
            m_GameOverActionSprite[playerindx].spriteName = sprname;
            m_GameOverPos[playerindx].Reset();
            m_GameOverAlpha[playerindx].Reset();
            m_GameOverPos[playerindx].Play(true);
            m_GameOverAlpha[playerindx].Play(true);
        }
    }

    /// <summary>
    /// 刷新桌面
    /// </summary>
    /// <param name="matName"></param>
    public void LoadDesk(string matName, Action act)
    {
        // A repeated request for the current name returns at once, so act is not called in that
        // case.
        if (m_matName == matName)
            return;

        m_matName = matName;
        // The folder is set on the shared asset manager before each load, so this load reads from
        // the mahjong material folder.
        AssetManager<Material>.instance.folder = "Data/Mahjong/MJMat";
        AssetManager<Material>.instance.LoadAsset(this, matName, LoadFinish, act);
    }

    /// <summary>
    /// Receives the loaded material and the extra arguments given to LoadAsset, whose first entry
    /// is the act callback; a null material applies nothing, skips the callback and leaves the old
    /// material loaded.
    /// </summary>
    void LoadFinish(Material material, params object[] objs)
    {
        if (material != null)
        {
            for (int i = 0; i < m_Meshs.Length; i++)
            {
                m_Meshs[i].material = material;
            }
            // The cast expects objs[0] to be the Action passed to LoadAsset; a null act is allowed
            // and skipped.
            Action act = (Action)objs[0];
            if(act != null)
            {
                act();
            }
            // The old material is released only after the new one is on every mesh.
            UnLoadMaterial();
        }
    }

    void UnLoadMaterial()
    {
        // Releases the recorded last material and then records the current name; e.g. loading A
        // records A after it applies, and loading B afterwards unloads A and records B.
        AssetManager<Material>.instance.Unload(m_lastmatName, LoadFinish);
        m_lastmatName = m_matName;
    }

    /// <summary>
    /// 装载美牌字体
    /// </summary>
    /// <param name="itemCode"></param>
    /// <param name="act"></param>
    void LoadFont(int itemCode, Action act, FriendsBlogDressUpCell cell)
    {
        // An itemCode of 0 falls back to the default font code from MahjongConfig; the sprite name
        // is the prefix plus the code, e.g. 12 gives majiang_zi_12.
        if (itemCode == 0)
            itemCode = MahjongConfig.MJ_MOREN_FONT;
        string spriteName = "majiang_zi_" + itemCode;
        cell.UpdateDress(itemCode, spriteName, MahjongConfig.MAHJONG_FONT_ATLAS, false, act);
    }

    /// <summary>
    /// 刷新胡字
    /// </summary>
    /// <param name="itemCode"></param>
    /// <param name="act"></param>
    public void RefreshHuFont(int itemCode, Action act)
    {
        LoadFont(itemCode, act, m_HuFont);
    }

    /// <summary>
    /// 刷新碰字体
    /// </summary>
    /// <param name="itemCode"></param>
    /// <param name="act"></param>
    public void RefreshPengFont(int itemCode, Action act)
    {
        LoadFont(itemCode, act, m_PengFont);
    }

    /// <summary>
    /// 刷新杠字体
    /// </summary>
    /// <param name="itemCode"></param>
    /// <param name="act"></param>
    public void RefreshGangFont(int itemCode, Action act)
    {
        LoadFont(itemCode, act, m_GangFont);
    }

    /// <summary>
    /// 显示粒子特效
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="playerIndex"></param>
    /// <param name="effect"></param>
    public void ShowParticleEffect(Vector3 pos, int playerIndex, MahjongParticleEffect effect)
    {
        // PengGang, DianPao and Hu go to the world position pos; GuaFeng and Xiayu ignore pos and
        // use the seat's local position from m_ParticleEffectPos; any other value keeps its last
        // position.
        switch (effect)
        {
            case MahjongParticleEffect.PengGang:
            case MahjongParticleEffect.DianPao:
            case MahjongParticleEffect.Hu:
                m_ParticleEffect[(int)effect].transform.position = pos;
                break;
            case MahjongParticleEffect.GuaFeng:
            case MahjongParticleEffect.Xiayu:
                m_ParticleEffect[(int)effect].transform.localPosition = m_ParticleEffectPos[playerIndex];
                break;
        }
        m_ParticleEffect[(int)effect].Play();
        StartCoroutine(PlayParticleEffect(effect));
    }

    private IEnumerator PlayParticleEffect(MahjongParticleEffect effect)
    {
        // Checks once per frame and calls Stop once the system reports it is no longer playing.
        while(m_ParticleEffect[(int)effect].isPlaying)
        {
            yield return 1;
        }
        m_ParticleEffect[(int)effect].Stop();
    }
}
