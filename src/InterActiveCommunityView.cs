/*
 * Drives the community scene's HUD: it opens popups and toggles buttons, joystick and pickup bar,
 * and it turns most button presses into events on the shared GameEventControl bus instead of
 * acting on the world itself. Awake announces the view with a reference to itself, Start announces
 * entry, and OnDestroy announces closing and drops the bag handlers. Opening the bag frames the
 * player's role in a close-up camera and keeps reframing it on master or avatar changes until the
 * bag closes. The building entrance callbacks all raise one event, tagging the clicked object with
 * a building kind.
 */
using UnityEngine;
using System.Collections;

public class InterActiveCommunityView : BaseView
{
    [SerializeField] private GameObject m_JoyStick;
    /// <summary>
    /// RefreshBtnState shows m_JoyStickGrey and m_JoyStickBlue as opposites, so exactly one of them
    /// is active after each call.
    /// </summary>
    [SerializeField]private GameObject m_JoyStickBlue;
    [SerializeField]private GameObject m_JoyStickGrey;
    [SerializeField]
    private GameObject m_FlyBtn;
    [SerializeField]
    private GameObject m_JumpBtn;
    [SerializeField]
    private GameObject m_TogetherCancelBtn;
    [SerializeField]
    private GameObject m_TogetherCancelFlyBtn;
    [SerializeField]
    private Popup m_PopupPlayerInfo;
    [SerializeField]
    private Popup m_PopupMenu;
    [SerializeField]
    private Transform m_MenuPopupParent;
    [SerializeField]
    private Camera m_DialogCamera;
    [SerializeField]
    private UIButtonTween m_MenuButtonTween;
    [SerializeField]
    private GameObject m_PanelBag;
    [SerializeField]
    private UILabel m_ChannelName;
    [SerializeField]
    private UILabel m_PlayerCounts;
    [SerializeField]
    private Popup m_PopupNpcTask;
    [SerializeField]
    private Popup m_PopupInteractionShop;
    [SerializeField]
    private Popup m_PopupHelpPanel;
    [SerializeField]
    public Camera m_MiniMapCamera;
    [SerializeField]
    private GameObject m_changeSceneYunAll;
    [SerializeField]
    private GameObject m_Pickup;
    [SerializeField]
    private UISlider m_PickupBoxSlider;
    [SerializeField]
    private UISprite m_PickupBoxSpriteName;
    [SerializeField]
    private Popup m_PopupAdventure;
    [SerializeField]
    private Popup m_MahjongEnter;
    [SerializeField]
    private Popup m_RankBoardPopup;
    [SerializeField]
    private Popup m_RideCompose;
    [SerializeField]
    GameObject m_ExitFacilityBtn;
    [SerializeField]
    private Popup m_MapPopup;
    [SerializeField]
    private Popup m_WorldRoomEnter;
    [SerializeField]
    private Popup m_WorkShopPopup;
    [SerializeField]
    private Popup m_ComposeShopPopup;
    [SerializeField]
    private Popup m_NiuDanPopup;
    [SerializeField]
    private GameObject m_TaskRedDot;
    [SerializeField]
    MeshRenderer m_MeshRender1;
    [SerializeField]
    MeshRenderer m_MeshRender2;
    public GameObject[] m_Waves;
    [SerializeField] GameObject m_SevenGiftBtn;
    [SerializeField] ButtonEftRound m_SevenGiftEftRound;

    [SerializeField]
    private Popup m_SendFlowerDlg;
    [SerializeField]
    private Popup m_PrivateChat;

    Color c1 = new Color(195, 255, 255);
    Color c2 = new Color(221, 255, 238);
    /// <summary>
    /// Raised in Awake so that listeners receive this view before this view's own Start raises the
    /// entrance event.
    /// </summary>
    private void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_VIEW_OPEN, this);
    }

    private void Start()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_ENTRANCE);
    }

    /// <summary>
    /// Removing the two handlers here covers a view destroyed while the bag is still open, so the
    /// event bus keeps no delegate pointing at this destroyed view.
    /// </summary>
    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_VIEW_CLOSE);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.INTERACTIVECREATEFACTORY_MASTERCHANGE, CloseUpMine);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.BACKPACK_AVATAR_CHANGE, CloseUpMine);
    }

    private void OnJumpClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_JUMP_CLICK);
    }

    private void OnRefreshClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_REFRESH_CLICK);
    }
    /// <summary>
    /// Plays the cover animation, then startYun runs the timed rest: at 1 s the second clip, at 2 s
    /// the reset and user enter events, at 3 s the cover is hidden.
    /// </summary>
    public void refreshYunStart()
    {
        m_changeSceneYunAll.SetActive(true);
        Animation m_anim = m_changeSceneYunAll.GetComponent<Animation>();
        m_anim.Play("yun");
        StartCoroutine(startYun());
    }

   /// <summary>
   /// True opens the adventure popup and false closes it; no open state is kept here.
   /// </summary>
   public void startAdventure(bool isActive)
   {
       if (isActive)
       {
           m_PopupAdventure.Open();
       }
       else
       {
           m_PopupAdventure.ClosePopup();
       }
   }



    IEnumerator startYun()
    {
        yield return new WaitForSeconds(1f);
        Animation m_anim = m_changeSceneYunAll.GetComponent<Animation>();
        m_anim.Play("yun 2");
        yield return new WaitForSeconds(1f);
        // Reset is raised before user enter, and both fire while the cover is still active.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_RESET_INIT);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_USER_ENTER_NTF);
        yield return new WaitForSeconds(1f);
        m_changeSceneYunAll.SetActive(false);
    }
    public void OpenPlayerInfoView()
    {
        m_PopupPlayerInfo.Open();
    }

    /// <summary>
    /// Projects the role's world position to screen pixels, keeps it at least 105 reference units
    /// from each edge, scaled by the smaller screen-to-reference ratio, and converts it into the
    /// dialog camera's world space to place the menu.
    /// </summary>
    public void OpenMenuView(Vector3 role3DPos)
    {
        m_PopupMenu.Open();
        Vector3 screenPos = Camera.main.WorldToScreenPoint(role3DPos);
        float rateW = Screen.width / Singleton<Config>.instance.layoutUIRelativeResolution.x;
        float rateH = Screen.height / Singleton<Config>.instance.layoutUIRelativeResolution.y;
        // For example, a 1280×720 reference on a 1920×1080 screen gives both ratios 1.5, so the
        // margin is 157.5 pixels and x is clamped to 157.5..1762.5.
        float rate = Mathf.Min(rateW, rateH);
        screenPos.x = Mathf.Clamp(screenPos.x, 105 * rate, Screen.width - 105 * rate);
        screenPos.y = Mathf.Clamp(screenPos.y, 105 * rate, Screen.height - 105 * rate);
        // Z is set to distance zero from the dialog camera before conversion, and the result's z
        // is reset afterwards so the menu parent sits at z 0.
        screenPos.z = 0.0f;
        Vector3 uiPos = m_DialogCamera.ScreenToWorldPoint(screenPos);
        uiPos.z = 0.0f;
        m_MenuPopupParent.position = uiPos;
    }

    public void OpenNpcTaskView()
    {
        m_PopupNpcTask.Open();
    }

    public void refreshChannelName(string name)
    {
        m_ChannelName.text = name;
    }

    public void refreshPickupSider(float val)
    {
        m_PickupBoxSlider.sliderValue = val;
    }

    /// <summary>
    /// While the pickup bar shows, the static popup mask tint is cleared; hiding the bar restores a
    /// 70% black tint.
    /// </summary>
    public void setPickupVisible(bool isVisible)
    {
        PopupMask.colorTint = isVisible ? Color.clear : new Color(0, 0, 0, 0.7f);
        SetGameObjectActive(m_Pickup, isVisible);
    }

    public void setPickupSpritName(string name)
    {
        m_PickupBoxSpriteName.spriteName = name;
    }

    private void OnSettingClick()
    {
        m_MenuButtonTween.Play(true);
    }

    /// <summary>
    /// Frames the role at once, then subscribes so the close-up is redone whenever the master or
    /// avatar changes while the bag is open; CloseBagView and OnDestroy remove these same handlers.
    /// </summary>
    private void OpenBagView()
    {
        m_PanelBag.SetActive(true);
        CloseUpMine();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.INTERACTIVECREATEFACTORY_MASTERCHANGE, CloseUpMine);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.BACKPACK_AVATAR_CHANGE, CloseUpMine);
    }

    /// <summary>
    /// Raises BACKLASTCAMERA to go back to the camera used before the close-up, then stops
    /// reframing on master or avatar changes.
    /// </summary>
    private void CloseBagView()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKLASTCAMERA);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.INTERACTIVECREATEFACTORY_MASTERCHANGE, CloseUpMine);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.BACKPACK_AVATAR_CHANGE, CloseUpMine);
    }

    /// <summary>
    /// Takes params object[] so it fits the event handler signature; the arguments are ignored. It
    /// uses the ride offset when the role has a rider, otherwise the plain close-up offset, with
    /// the shared close-up rotation and the role's transform as target.
    /// </summary>
    private void CloseUpMine(params object[] objs)
    {
        RoleActionBase roleRole = DataShortcut.M_InterActiveCommunityData.M_MyRoleActionBase;
        Vector3 pos = roleRole.GetHasRider() ? Singleton<CommunityGlobalManager>.instance.M_CameraControllerCloseUpRideOffect : Singleton<CommunityGlobalManager>.instance.M_CameraControllerCloseUPOffect;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SETCAMERA, CameraMode.CloseUp, roleRole.transform, pos, Singleton<CommunityGlobalManager>.instance.M_CameraControllerCloseUpRotation);
    }

    public void SetPlayerCounts(string playerCounts)
    {
        m_PlayerCounts.text = playerCounts;
    }
    /// <summary>
    /// Fly input is a single event carrying a direction: 1 up, -1 down, 0 stop.
    /// </summary>
    private void OnFlyHighClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_FLY_CLICK,1);
    }
    private void OnFlyLowClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_FLY_CLICK, -1);
    }
    private void OnStopFlyClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_FLY_CLICK, 0);
    }

    public void OpenInteractionShop()
    {
        m_PopupInteractionShop.Open();
    }

    /// <summary>
    /// Logs a warning, then sends the clear request with the current server, scene and user ids
    /// from the community data.
    /// </summary>
    public void ActCardStatusClearReq()
    {
        Singleton<LogManager>.instance.DebugLogWarning("ActCardStatusClearReq");
        InterActiveCommunityData data = DataShortcut.M_InterActiveCommunityData;
        PlayerInteractionMessage.OnPropActionStatusClearReq(data.M_ServerId, data.M_SceneId, data.M_Uid);
    }

    /// <summary>
    /// Sets every listed control in one call. Hiding the fly button also sends the same stop value
    /// 0 as OnStopFlyClick, so flying is stopped whenever its button disappears.
    /// </summary>
    public void RefreshBtnState(bool isShowExitFacilities, bool isShowTogetherCancel, bool isShowJump, bool isShowFly, bool isShowTogetherCancelFly, bool isShowJoyStick, bool isJoyStickGrey)
    {
        m_ExitFacilityBtn.SetActive(isShowExitFacilities);
        m_TogetherCancelBtn.SetActive(isShowTogetherCancel);
        m_JumpBtn.SetActive(isShowJump);
        m_FlyBtn.SetActive(isShowFly);
        m_TogetherCancelFlyBtn.SetActive(isShowTogetherCancelFly);
        m_JoyStick.SetActive(isShowJoyStick);
        m_JoyStickGrey.SetActive(isJoyStickGrey);
        m_JoyStickBlue.SetActive(!isJoyStickGrey);
        if (!isShowFly)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_FLY_CLICK, 0);
            
        }
    }

    /// <summary>
    /// Cancels the current facility or toy operation through the event bus.
    /// </summary>
    public void OnFacilitiesCancelClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_FACILITIES_OR_TOY_OPERATE_CANCEL);
    }

    public void OnMahjongEnterOpen()
    {
        m_MahjongEnter.Open();
    }

    public void OpenRideComposeView()
    {
        m_RideCompose.Open();
    }

    /// <summary>
    /// Toggles only the joystick root; the grey and blue skins keep the state last set by
    /// RefreshBtnState.
    /// </summary>
    public void RefreshJoyStick(bool show)
    {
        m_JoyStick.SetActive(show);
    }

    private void OnBtnMapClick()
    {
        m_MapPopup.Open();
    }

    public void OnShowPhotoUI()
    {
        // Only raises PHOTOGRAPH; the photo UI is opened by whatever handles that event.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PHOTOGRAPH);
    }

    public void RefreshTaskRedDot(bool show)
    {
        m_TaskRedDot.SetActive(show);
    }

    public void SetSeaAndWavesActive(bool active)
    {
    }

    public void Help()
    {
        m_PopupHelpPanel.Open();
    }

    /// <summary>
    /// Shows or hides the gift button together with its round effect; SevenGiftEffectEnable
    /// switches only the effect and leaves the button as it is.
    /// </summary>
    public void SevenGiftEnable(bool enable)
    {
        m_SevenGiftBtn.SetActive(enable);
        m_SevenGiftEftRound.enabled = enable;
    }

    public void SevenGiftEffectEnable(bool enable)
    {
        m_SevenGiftEftRound.enabled = enable;
    }

    public void EnterWorldRoom()
    {
        m_WorldRoomEnter.Open();
    }

    public void EnterWorkShop()
    {
        m_WorkShopPopup.Open();
    }

    public void EnterComposeShop()
    {
        m_ComposeShopPopup.Open();
    }
    public void EnterRank()
    {
        m_RankBoardPopup.Open();
    }
    public void EnterNiudan()
    {
        m_NiuDanPopup.Open();
    }
    public void OnSendFlower()
    {
        m_SendFlowerDlg.Open();
    }
    public void OnPrivateChat()
    {
        m_PrivateChat.Open();
    }
    #region click TemporaryCallback
    /// <summary>
    /// Each entrance callback raises INTERACTIVECOMMUNITY_CLICK_ENTRANCE with the clicked object
    /// and a CommunityBuilding kind; a new building needs another callback of this shape.
    /// </summary>
    private void OnWorldRoomEnterClick(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_CLICK_ENTRANCE, go, CommunityBuilding.GameLobby);
    }

    private void OnShopEnterClick(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_CLICK_ENTRANCE, go, CommunityBuilding.Shop);
    }
    private void OnMarryEnterClick(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_CLICK_ENTRANCE, go, CommunityBuilding.Wedding);
    }
    private void OnAchievementEnterClick(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_CLICK_ENTRANCE, go, CommunityBuilding.Achievement);
    }
    private void OnCasinoEnterClick(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_CLICK_ENTRANCE, go, CommunityBuilding.Casino);
    }
    private void OnFamilyEnterClick(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_CLICK_ENTRANCE, go, CommunityBuilding.Family);
    }
    private void OnWorkShopEnterClick(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_CLICK_ENTRANCE, go, CommunityBuilding.WorkShop);
    }
    private void OnRankEnterClick(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_CLICK_ENTRANCE, go, CommunityBuilding.Rank);
    }
    private void OnCoinNiuDanEnterClick(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_CLICK_ENTRANCE, go, CommunityBuilding.GoldNiudan);
    }

    /// <summary>
    /// Differs from the coin variant only in the building kind, DiamondNiudan.
    /// </summary>
    private void OnDiamondNiuDanEnterClick(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_CLICK_ENTRANCE, go, CommunityBuilding.DiamondNiudan);
    }
    #endregion
}
