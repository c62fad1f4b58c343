/*
 * Shows a super-group member's profile popup with three praise buttons and forwards clicks as game
 * events. Awake places it under the PopupNode, registers it with PopupMask and announces itself
 * with SUPERGROUPDETAIL_VIEW_OPEN. Destroying it unregisters it and sends
 * SUPERGROUPDETAIL_VIEW_CLOSE. The controller fills it through RefreshUserDetail and the smaller
 * Refresh methods. The praise buttons pass 0, 1 or 2 as the praise kind.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SuperGroupDetailView : BaseView
{
    [SerializeField]
    private UIPhoto m_Photo;
    [SerializeField]
    private UISprite m_headFrame;
    [SerializeField]
    private UISprite m_VipLevel;
    [SerializeField]
    private UISprite m_MemberShip;
    [SerializeField]
    private UISprite m_Sex;
    [SerializeField]
    private UILabel m_NickName;
    [SerializeField]
    private UILabel m_Level;
    [SerializeField]
    private UILabel m_Constellation;
    [SerializeField]
    private UILabel m_Province;
    [SerializeField]
    private UILabel m_CoupleName;
    [SerializeField]
    private UILabel m_PraiseValue;
    /// <summary>
    /// The three button sprites are shown or hidden by alpha only: 1 visible, 0 hidden.
    /// </summary>
    [SerializeField]
    private UISprite m_PraiseBtnCnt1;
    [SerializeField]
    private UISprite m_PraiseBtnCnt10;
    [SerializeField]
    private UISprite m_PraiseBtnCnt100;
    [SerializeField]
    private UILabel m_PraiseCnt10Cost;
    [SerializeField]
    private UILabel m_PraiseCnt100Cost;
    [SerializeField]
    private UILabel m_SelfPraiseCnt;
    [SerializeField]
    private Popup m_playerPopup;
    /// <summary>
    /// Reparenting needs a GameObject tagged "PopupNode", or popupNode is null and this throws. The
    /// scale is reset to one after reparenting so the prefab keeps its size.
    /// </summary>
    private void Awake()
    {
        GameObject popupNode = GameObject.FindWithTag("PopupNode");
        TransCache.parent = popupNode.transform;
        TransCache.localScale = Vector3.one;
        PopupMask.instance.Add(TransCache, "Dialog1");
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPDETAIL_VIEW_OPEN, this);
    }
    private void Update()
    {
        // Polled every frame; once PopupMask reports selected, the dialog destroys itself.
        if (PopupMask.selected)
        {
            OnCloseClick();
        }
    }
    private void OnDestroy()
    {
        // Runs on any destroy, including OnCloseClick, so the mask entry and the close event
        // always pair with Awake's registration.
        PopupMask.instance.Remove(TransCache);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPDETAIL_VIEW_CLOSE);

    }

    /// <summary>
    /// photo is a texture name and headframe a sprite name; vipLv 3 gives sprite "vipnew3" and
    /// memberShip 3 gives "vip3". Any sex other than Male shows "G_Woman".
    /// </summary>
    public void RefreshUserDetail(string photo, int vipLv, int memberShip, Gender sex, string nickName, int level, string constellation, string province, string city, string coupleName, int praiseValue, int selfPraised, string headframe)
    {

        m_Photo.textureName = photo;
        m_headFrame.spriteName = headframe;
        m_VipLevel.spriteName = "vipnew" + vipLv;
        m_MemberShip.spriteName = "vip" + memberShip;
        m_Sex.spriteName = sex == Gender.Male ? "G_Man" : "G_Woman";
        m_NickName.text = nickName;
        // Two localized texts act as markers: if either field equals one, that text alone is shown
        // instead of a place name.
        string tempCiyu1 = UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_MANGER_PROVINCE_TIP1];
        string tempCiyu2 = UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_DETAIL_UNKNOWN];
        m_Level.text = level.ToString();
        m_Constellation.text = constellation;
        // An empty or null couple name shows the localized single text.
        m_CoupleName.text = string.IsNullOrEmpty(coupleName) ? UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_DETAIL_SINGLE] : coupleName;
        m_PraiseValue.text = praiseValue.ToString();
        if (province == tempCiyu1 || city == tempCiyu1)
        {
            m_Province.text = tempCiyu1;
        }
        else if (province == tempCiyu2 || city == tempCiyu2)
        {
            m_Province.text = tempCiyu2;
        }
        else if (province.StartsWith(city) || city.StartsWith(province))
        {
            // When one name starts with the other, only the longer is shown, so province "Ab" and
            // city "AbC" show "AbC" rather than repeating the prefix.
            m_Province.text = province.Length >= city.Length ? province : city;
        }
        else
        {
            // Otherwise both are passed to the localized format as {0} province and {1} city.
            m_Province.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_PROVINCE], province, city);
        }

        // Both costs are read from GlobalManager, the same values the controller checks against.
        m_PraiseCnt10Cost.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_PRAISE_CNT10_COST], Singleton<GlobalManager>.GetInstance().M_SuperGroupPraiseSDiamond);
        m_PraiseCnt100Cost.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_PRAISE_CNT100_COST], Singleton<GlobalManager>.GetInstance().M_SuperGroupPraiseBDiamond);
        m_SelfPraiseCnt.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_LAST_PRAISE], selfPraised);
        RefreshSelfPraiseCnt(selfPraised);
    }

    public void RefreshSelfPraiseCnt(int selfPraise)
    {
        m_SelfPraiseCnt.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_LAST_PRAISE], selfPraise);
    }

    public void RefreshPraiseValue(int praiseValue)
    {
        m_PraiseValue.text = praiseValue.ToString();
    }
    public void RefreshPraiseOneState(bool state)
    {
        m_PraiseBtnCnt1.alpha = state ? 1f : 0f;
    }
    public void RefreshPraiseTenState(bool state)
    {
        m_PraiseBtnCnt10.alpha = state ? 1f : 0f;
    }
    public void RefreshPraiseHunState(bool state)
    {
        m_PraiseBtnCnt100.alpha = state ? 1f : 0f;
    }

    private void OnPraiseOneClick()
    {
        // Sends a boxed int; the controller unboxes it with (int), so the type must stay int.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPDETAIL_PRAISE_CLICK, 0);
    }
    private void OnPraiseTenClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPDETAIL_PRAISE_CLICK, 1);
    }
    private void OnPraiseHunClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPDETAIL_PRAISE_CLICK, 2);
    }
    private void OnShowUserDetail()
    {
        // The displayed nickname, not an index, identifies the player for the player-info view.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_VIEW_CREATE, m_NickName.text);
        m_playerPopup.Open();
    }

    private void OnCloseClick()
    {
        // Destroys immediately, which runs OnDestroy and sends the close event in this frame.
        DestroyImmediate(this.gameObject);
    }


}
