/*
 * Holds click handlers for main-screen buttons, most of which ask for a scene change by raising
 * ROOM_GOTO with a target State. SceneEnterControl handles that event: it leaves any current room
 * and enters the target. Community entries also pass a SceneEnterParams for room 0 with an empty
 * password. Some handlers first check feature switches or player state and show a prompt instead.
 * The friends blog entry waits for a login ack before it switches scenes.
 */
using UnityEngine;

public class ViewHelper : MonoBehaviour
{
    [SerializeField]
    Popup m_BlackMarketPop;
    [SerializeField]
    Popup m_AvatarCompose;

    public ViewHelper()
    {
    }
    //Community
    private void OnCommunityHallClick()
    {

        // Passing params matters here, because without them SceneEnterControl would reuse the last
        // stored entry data.
        SceneEnterParams param = new SceneEnterParams();
        param.EnterRoom(0, string.Empty);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateInterActiveCommunity, param);
    }

    private void OnShopClick()
    {
        // No params are passed; for targets that are not rooms, GoToNextScene does not read them.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateShopEntry);
    }

    private void OnSuperGroupClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_VIEW_CREATE, CurSuperGroupState.LastWeekGroup);
    }

    private void OnRankClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateRankEntry);
    }

    private void OnBabyClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateBaby);
    }

    private void OnHuiZhangClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateBadgeSystem);
    }

    private void OnCaiFengClick()
    {
        m_AvatarCompose.Open();
    }

    private void OnChengJiuClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateAchievement);
    }

    private void OnLobbyClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateLobby);
    }

    private void OnStateLadderClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateLadderPanel);
    }

    private void OnStateGardenClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateGarden);
    }

    private void OnFamilyClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateFamily);
    }

    private void OnRiftClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateRift);
    }

    private void OnMarryClick()
    {
        // A couple state of 0 shows a prompt, 1 or 2 go to the marry scene, and any other value
        // does nothing.
        switch (DataShortcut.GetMyDatail().GetCoupleState())
        {
            case 0:
                PromptDlg.getInstance.initSimple(LanguageKey.MARRY_CANTJOIN_SINGLE, -250f);
                break;
            case 1:
            case 2:
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateMarry);
                break;
        }
    }

    private void OnClickTV()
    {
    }

    private void OnCasinoClick()
    {
        CasinoMessage.OnGetMidReq();
    }
    private void OnEntryHouseFavourite()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateHouseFavouriteEntry);
    }
    private void OnBabyWishClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateBabyTree);
    }

    private void OnBabyShopClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateBabyShop);
    }

    #region World

    private void OnBackToLastMainSceneClick()
    {
        // Back navigation goes through SceneEnterControl, which asks SwitchSceneManager for the
        // last main state.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_LAST_MAIN);
    }

    /// <summary>
    /// Removes itself first, so one ack switches scenes only once per registration.
    /// </summary>
    private void OnFriendsRegisterAck(params object[] objs)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.FRIENDSBLOG_LOGIN_ACK, OnFriendsRegisterAck);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateFriendsBlog);
    }

    private void OnFriendsBlogClick()
    {

        // The ack handler is in place before the register request goes out.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.FRIENDSBLOG_LOGIN_ACK, OnFriendsRegisterAck);
        FriendsBlogMsg.OnBlogRegisterReq();
        BackPackMessage.OnGetItemsByTypeReq(22);
    }
    private void OnFriendsBlogDlgClick()
    {
        //提示：进入自己的Blog
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_NOTICE_VIEW], OnFriendsBlogConfirm);
    }

    void OnFriendsBlogConfirm()
    {
        // Chooses the own or other home page from the selected member ID, opens the blog view,
        // then runs the same register-and-switch path as a direct click.
        FriendsBlogEntryType type = DataShortcut.M_FriendsBlogHomePageData.IsSelfSelectMemberId() ? FriendsBlogEntryType.SelfHomePage : FriendsBlogEntryType.OtherHomePage;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOG_VIEW_CREATE, type);
        OnFriendsBlogClick();
    }

    #endregion

    #region 超团秀
    private void OnSuperTeamShowClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateSuperTeamShow);
    }
    #endregion

    #region BackScene

    private void OnBackToLastSceneClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_LAST_SCENE);
    }

    #endregion

    #region Mahjong

    void OnMahjongEnterClick(GameObject go)
    {
        // The feature switch is checked first, then whether the community allows actions. Either
        // check failing shows a prompt and stops the handler.
        if (!Singleton<GlobalManager>.instance.M_MahjongOpen)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.MJ_ENTER_NOT_OPEN, -250f);
            return;
        }

        if (!DataShortcut.M_InterActiveCommunityData.M_IsCanOperate)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.INTERACTIVECOMMUNITY_NOT_OPERATE, -250f);
            return;
        }

        System.Action fun = () =>
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MAHJONGLOBBY_ENTER_OPEN);
        };
        // The lobby-open event is wrapped in a callback and handed to the distance-check event,
        // together with the button's transform and the allowed building distance.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_CHECK_DISTANCE_AND_FIND, go.transform, Singleton<CommunityGlobalManager>.instance.BuildingDistance, fun);
    }

    void OnInterActiveCommunityClick()
    {
        if (Singleton<GlobalManager>.instance.M_CommunityOpen)
        {
            SceneEnterParams param = new SceneEnterParams();
            param.EnterRoom(0, string.Empty);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateInterActiveCommunity, param);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.COMMUNITY_NOT_OPEN, -250f);
        }
    }

    #endregion

}
