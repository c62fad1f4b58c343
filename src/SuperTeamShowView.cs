/*
 * Drives the super team show screen, which replays a scripted show through a UGCPlayer and reports
 * user actions to the rest of the game as events. Playback calls such as reload, play, seek and
 * the finish and event callbacks pass straight through to that player. Groups of UI objects are
 * switched on and off together, and an isHide flag records whether the user has hidden the main
 * UI. The entrance title hides the character intro for five seconds and replays any character
 * reveal requested meanwhile. Update refreshes the two cooldown fills from show data while the
 * show plays normally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuperTeamShowView : BaseView
{
    [SerializeField]
    RoomScene m_roomScene;

    [SerializeField]
    UGCPlayer m_UGCPlayer;
    

    [SerializeField]
    UIInput m_InputTime;

    [SerializeField]
    UILabel m_ScoreTip;

    [SerializeField]
    TweenPosition m_ScoreTween;

    [SerializeField]
    Popup m_popupScore;

    [SerializeField]
    UILabel m_AgreeNum;

    [SerializeField]
    Popup m_popupAwards;

    [SerializeField]
    Animation m_startTitleAnim;

    [SerializeField]
    UILabel m_TitleGroupName;

    [SerializeField]
    GameObject m_HideUI;

    [SerializeField]
    GameObject m_ShowUI;

    [SerializeField]
    List<GameObject> m_HideUIs = new List<GameObject>();

    [SerializeField]
    Popup m_MuBuPopup;

    [SerializeField]
    UIFilledSprite m_danmuCD;

    [SerializeField]
    UIFilledSprite m_agreeCD;

    [SerializeField]
    GameObject m_PaiMingAnim;

    [SerializeField]
    GameObject m_AwardTip;

    [SerializeField]
    UISprite m_AwardTipSprite;

    [SerializeField]
    UILabel m_AwardTeamName;

    [SerializeField]
    GameObject m_tipGo;

    [SerializeField]
    string aniName = "tiantuankaishi1";

    bool isTipPop;

    [SerializeField]
    List<GameObject> m_CourtainCallHideUIs = new List<GameObject>();

    [SerializeField]
    List<GameObject> m_AwardHideUIs = new List<GameObject>();

    [SerializeField]
    List<GameObject> m_BackHideUIs = new List<GameObject>();

    [SerializeField]
    List<GameObject> m_HelpHideUIs = new List<GameObject>();

    [SerializeField]
    GameObject m_NextShowTrailerPanel;

    [SerializeField]
    UILabel m_NextShowTrailerContent;

    [SerializeField]
    GameObject m_CharacterIntroGo;

    [SerializeField]
    UILabel m_CharacterIntroUserLabel;

    [SerializeField]
    UILabel m_CharacterIntroGroupLabel;//群组名

    [SerializeField]
    UISprite m_CharacterHeadFrame;//头像框

    [SerializeField]
    UIPhoto m_CharacterHead;//头像

    /// <summary>
    /// Toggled only by OpenScoreTip, where it sets the direction of the score tip tween.
    /// </summary>
    bool m_isHide = false;

    /// <summary>
    /// True between HideUI and ShowUI; other methods read it so they don't bring back the character
    /// intro while the user has the UI hidden.
    /// </summary>
    bool isHide = false;

    /// <summary>
    /// True from PlayEnterTitle until RevertTitle ends, so a character reveal in that window is
    /// deferred.
    /// </summary>
    bool IsEnterTiltlePlay = false;

    /// <summary>
    /// Records a character reveal that was deferred; RevertTitle carries it out later.
    /// </summary>
    bool NeedShowCharacter = false;

    void Awake()
    {
        // Passes itself as the event argument so listeners can get hold of the view as soon as it
        // exists.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOW_VIEW_OPEN, new object[] { this });
        HideAwardTip();
    }
   

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOW_VIEW_CLOSE,new object[0]);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MUSICPLAY_PLAY_CLICK, new object[] { 0 });
    }

    public void FinalScoreReq()
    {
        m_popupScore.Open();
    }

    public void PlayerReload(UGCInfo ugcInfo, bool autoUnload = true)
    {
        m_UGCPlayer.Reload(ugcInfo, autoUnload);
    }

    public float M_PlayingTime
    {
        get { return m_UGCPlayer.M_PlayingTime; }
    }

    public void PlayerPlay()
    {
        m_UGCPlayer.Play();
    }

    public void Locate(int second)
    {
        // Converts seconds to the player's millisecond timeline, so 12 becomes 12000.
        m_UGCPlayer.Locate(second * 1000f);
    }

    /// <summary>
    /// Reads and writes the player's single delegate field, so assigning here replaces any earlier
    /// handler rather than adding one.
    /// </summary>
    public System.Action OnPlayFinish
    {
        get { return m_UGCPlayer.M_OnPlayFinish; }
        set { m_UGCPlayer.M_OnPlayFinish = value; }
    }

    public System.Action<string> OnEventExcute
    {
        get { return m_UGCPlayer.OnEventExcute; }
        set { m_UGCPlayer.OnEventExcute = value; }
    }

    public void OnButtonLocateClick()
    {
        // The typed number goes to the player unscaled, so it is read as milliseconds; int.Parse
        // throws on empty or non-numeric text.
        m_UGCPlayer.Locate(int.Parse(m_InputTime.text));
    }

    public void LoadScene(int sceneID)
    {
        m_roomScene.RefreshScene(ROOM_TYPE.SUPERGROUP, sceneID, new RoomScene.OnLoadGameObject(OnRefreshSceneEnd));
    }

    private void OnRefreshSceneEnd(Transform trans)
    {
        // The static flag is set before the events fire so listeners already see the scene as
        // shown.
        HideSceneLoad.ShowScene = true;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOW_LOADSCENEOVER,new object[] { trans });
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_MUBU_PLAY, new object[] { });
    }

    public void OpenMuBu()
    {
        // One-shot subscription: PopFinish removes itself, so opening the popup again doesn't
        // stack handlers.
        m_MuBuPopup.PopupFinished += PopFinish;
        m_MuBuPopup.Open();
    }

    void PopFinish(GameObject go)
    {
        m_MuBuPopup.PopupFinished -= PopFinish;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_MUBU_PLAY, new object[] { });
    }

    public void SetScoreTipLabel(string str,bool show)
    {
        m_ScoreTip.text = str;
    }

    public void OpenScoreTip()
    {
        // Each call flips the flag, so calls alternate the tween direction, starting with true.
        m_isHide = !m_isHide;
        m_ScoreTween.Play(m_isHide);
    }

    void ClickAgree()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOW_CLICKAGREE_CLICK, new object[] { });
    }

    public void SetAgreeNum(int num)
    {
        m_AgreeNum.text = num.ToString();
    }

    public void OpenAwards()
    {
        m_popupAwards.Open();
    }

    public void OpenGiftView()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMGIFT_VIEW_OPEN_GIFTSHOP, new object[] { });
    }

    public void CloseGiftView()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMGIFT_VIEW_CLOSE_GIFTSHOP, new object[] { });
    }

    public void HideAwardUI()
    {
        for (int i = 0; i < m_AwardHideUIs.Count; i++)
        {
            if (m_AwardHideUIs[i].activeInHierarchy)
            {
                m_AwardHideUIs[i].SetActive(false);
            }
        }
    }

    public void HideCourtainCallUI()
    {
        for (int i = 0; i < m_CourtainCallHideUIs.Count; i++)
        {
            m_CourtainCallHideUIs[i].SetActive(false);
        }
    }

    public void ShowCourtainCallUI()
    {
        for (int i = 0; i < m_CourtainCallHideUIs.Count; i++)
        {
            m_CourtainCallHideUIs[i].SetActive(true);
        }
        // The reopened objects may include ones that HideUI turns off, so HideUI runs again to
        // keep the user's hidden state.
        if (isHide)
        {
            HideUI();
        }
    }

    
    public void HideBack()
    {
        for (int i = 0; i < m_BackHideUIs.Count; i++)
        {
            m_BackHideUIs[i].SetActive(false);
        }
    }

    public void HideHelp()
    {
        for (int i = 0; i < m_HelpHideUIs.Count; i++)
        {
            m_HelpHideUIs[i].SetActive(false);
        }
    }

    /// <summary>
    /// Swaps the two toggle objects so only the one that restores the UI is active.
    /// </summary>
    public void HideUI()
    {
        isHide = true;
        for (int i = 0; i < m_HideUIs.Count; i++)
        {
            m_HideUIs[i].SetActive(false);
        }
        m_ShowUI.SetActive(true);
        m_HideUI.SetActive(false);
    }

    public void ShowUI()
    {
        isHide = false;
        for (int i = 0; i < m_HideUIs.Count; i++)
        {
            m_HideUIs[i].SetActive(true);
        }
        m_ShowUI.SetActive(false);
        m_HideUI.SetActive(true);
    }

    public void PlayEnterTitle(string groupName)
    {
        m_startTitleAnim.gameObject.SetActive(true);
        m_TitleGroupName.text = groupName;
        // Rewinds to the first frame at normal speed so a replay starts from the beginning; a clip
        // named aniName must exist on the Animation.
        m_startTitleAnim[aniName].time = 0;
        m_startTitleAnim[aniName].speed = 1;
        m_startTitleAnim.Play();
        IsEnterTiltlePlay = true;
        SetWidgetShow(false);
        // Each call starts its own coroutine, so calls made less than five seconds apart overlap,
        // and the earlier coroutine ends the title early.
        StartCoroutine(RevertTitle());
    }

    IEnumerator RevertTitle()
    {
        // A fixed five seconds, whatever the clip's length.
        yield return new WaitForSeconds(5);
        m_startTitleAnim.gameObject.SetActive(false);
        IsEnterTiltlePlay = false;
        // A deferred reveal goes ahead only if the user hasn't hidden the UI; otherwise the flag
        // stays set.
        if (NeedShowCharacter && !isHide)
        {
            SetWidgetShow(true);
            NeedShowCharacter = false;
        }
    }

    /// <summary>
    /// Alphas of the character intro widgets, captured on the first SetWidgetShow call and restored
    /// on show. They are matched by index, so the widget children must keep the same count and
    /// order, and a first call made while they are already transparent captures zeros.
    /// </summary>
    float[] oldalphas = null;

    void SetWidgetShow(bool show)
    {
        UIWidget[] widgets = m_CharacterIntroGo.GetComponentsInChildren<UIWidget>();
        if (oldalphas == null)
        {
            oldalphas = new float[widgets.Length];
            for (int i = 0; i < widgets.Length; i++)
            {
                oldalphas[i] = widgets[i].alpha;
            }
        }
        for (int i = 0; i < widgets.Length; i++)
        {
            // Show restores each widget's captured alpha; hide sets it to 0 without deactivating
            // anything.
            widgets[i].alpha =show?oldalphas[i]:0;
        }
    }

    public void SetCharacterInfo(string name,string photo,int headframe)
    {
        m_CharacterIntroUserLabel.text = name;
        m_CharacterHead.textureName = photo;
        // The frame id becomes the sprite name as text, so 3 selects sprite "3".
        m_CharacterHeadFrame.spriteName = headframe + string.Empty;
    }

    public void ShowCharacterInfo()
    {
        // While the title plays or the UI is hidden, the reveal is only recorded and RevertTitle
        // performs it later.
        if (!IsEnterTiltlePlay && !isHide)
        {
            SetWidgetShow(true);
        }
        else
        {
            NeedShowCharacter = true;
        }
    }

    public void SetCharacterTeamName(string teamNmae)
    {
        m_CharacterIntroGroupLabel.text = teamNmae;
    }

    void Update()
    {
        if (DataShortcut.M_SuperTeamShowData.M_Playback == SuperTeamShowData.PlayMode.NormalPlay)
        {
            // Fill is the elapsed share of the cooldown: with a cooldown of 10 and 4 remaining,
            // (10 - 4) / 10 = 0.6, and it reaches 1 when ready.
            m_agreeCD.fillAmount = (Singleton<GlobalManager>.instance.superTeamAgreeCd - DataShortcut.M_SuperTeamShowData.GetAgreeCD()) * 1.0f / Singleton<GlobalManager>.instance.superTeamAgreeCd;
            m_danmuCD.fillAmount = (Singleton<GlobalManager>.instance.superTeamDanMuCd - DataShortcut.M_SuperTeamShowData.GetDanMuCd()) * 1.0f / Singleton<GlobalManager>.instance.superTeamDanMuCd;
        }
    }

    /// <summary>
    /// Seconds the ranking animation stays up before the top-show acknowledgement is sent.
    /// </summary>
    int PAIMING_ANIM_TIME = 6;
    public void PlayPaiMingAnim() {
        // Hides the entrance title first so the two animations don't overlap.
        m_startTitleAnim.gameObject.SetActive(false);
        m_PaiMingAnim.SetActive(true);
        StartCoroutine(PlayPaiMingAnimFinished());
    }

    IEnumerator PlayPaiMingAnimFinished() {
        yield return new WaitForSeconds(PAIMING_ANIM_TIME);
        m_PaiMingAnim.SetActive(false);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOW_SHOWTOP_ACK, new object[] {  });
    }

    public void ShowAwardTip(int top, string teamName) {
        m_startTitleAnim.gameObject.SetActive(false);
        m_AwardTip.SetActive(true);
        m_AwardTeamName.text = teamName;
        string img = string.Empty;
        // 0 picks the first sprite, 1 the second, and any other value, negatives included, the
        // third.
        if (top == 0) {
            img = "benqiguanjuntiantuan";
        }
        else if (top == 1) {
            img = "benqiyajuntiantuan";
        }
        else {
            img = "benqijijuntiantuan";
        }
        m_AwardTipSprite.spriteName = img;
    }

    public void HideAwardTip() {
        m_AwardTip.SetActive(false);
    }

    public void ShowNextShowTrailer(bool show)
    {
        m_NextShowTrailerPanel.SetActive(show);
    }

    public void SetNextShowTrailer(string str)
    {
        m_NextShowTrailerContent.text = str;
    }
    /// <summary>
    /// Zeroes the widget alphas like the title does, but leaves any deferred reveal pending.
    /// </summary>
    public void HodeCharacterIntro()
    {
        SetWidgetShow(false);
    }
}
