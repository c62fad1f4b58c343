// The start's part of the panel scenes (the friends blog, the ladder's panel, the rank entry, the team
// show, the badges): each scene's screens with the parts that the game's code reads, their art blank.
using System.Collections.Generic;
using UnityEngine;

public static partial class Program
{
    /// <summary>The friends blog's scene: its screen (FriendsBlogView) with the five tabs in one group and,
    /// under them, the first page (the list and the comments at its right), the editor, the home page
    /// (moved between the own and the other's tab) and the rank page; the filter list. The editor's draft
    /// box, places, remind and music panels and the screen's search (its three search types, each named by
    /// its index, a label) are pop-ups of their prefabs.</summary>
    static void FriendsBlog()
    {
        EngineLoop.Place<FriendsBlogView>(blog =>
        {
            EngineLoop.Fill(Get<FriendsBlogDressUpCell>(blog, "skindress"));
            EngineLoop.Fill(Get<FriendsBlogDressUpCell>(blog, "mydress"));
            Tabs(blog, "m_CheckBoxHead", "m_CheckBoxFirstPage", "m_CheckBoxWrite", "m_CheckBoxHomePage", "m_CheckBoxRank");
            List(Get<UIDataView>(blog, "m_DynamicDataView"));
            GameObject first = Get<GameObject>(blog, "m_ObjFirstPage");
            List(Get<UIBaseDataView>(Child<FriendsBlogListView>(first.transform), "m_DataView"));
            Rows(Child<FriendsBlogCommentListView>(Get<GameObject>(blog, "m_CommentRight").transform), "m_DataView", 6);
            Editor(Child<FriendsBlogSendDynamicView>(Get<GameObject>(blog, "m_ObjWrite").transform));
            GameObject self = Get<GameObject>(blog, "m_SelfHomePage");
            Get<GameObject>(blog, "m_HomePageObj").transform.SetParent(self.transform, false);
            HomePage(Child<FriendsBlogHomePageView>(Get<GameObject>(blog, "m_HomePageObj").transform));
            FriendsBlogRankPageView rank = Child<FriendsBlogRankPageView>(Get<GameObject>(blog, "m_ObjRank").transform);
            Rows(rank, "m_DataView", 4);
            List(Get<UIDataView>(rank, "m_DataViewServerList"));
            PopupOf<FriendsBlogSearchUserView>(blog, "Search", search =>
            {
                List(Get<UIBaseDataView>(search, "m_DataView"));
                GameObject[] types = Items(Get<UIPopupGrid>(search, "m_PopupGrid"), "", 3);
                foreach (GameObject type in types) type.AddComponent<BoxCollider>();
                Set(search, "m_Labels", System.Array.ConvertAll(types, type => type.AddComponent<UILabel>()));
            });
            foreach (string hidden in new[] { "m_ObjWrite", "m_SelfHomePage", "m_OtherHomePage", "m_ObjRank", "m_OptionPanel" })
                Get<GameObject>(blog, hidden).SetActive(false);
        });
    }

    /// <summary>The blog's editor: its send button, its photo and remind lists, five score stars, and
    /// the pop-ups of its draft box, places, remind and music panels.</summary>
    static void Editor(FriendsBlogSendDynamicView editor)
    {
        Button(Get<GameObject>(editor, "m_SendBtn"), editor, "OnSendDynamicClick");
        List(Get<UIBaseDataView>(editor, "m_PhotosDataView"));
        List(Get<UIBaseDataView>(editor, "m_RemindUserPhotosDataView1"));
        Set(editor, "m_ScoreSprite", Parts<UIFilledSprite>(editor, "star", 5));
        PopupOf<FriendsBlogDraftBoxView>(editor, "DraftBox", box => List(Get<UIBaseDataView>(box, "m_DataView")));
        PopupOf<FriendsBlogGPSView>(editor, "GPS", gps => List(Get<UIBaseDataView>(gps, "m_GPSDataView")));
        PopupOf<FriendsBlogMusicShareView>(editor, "Music", music => List(Get<UIBaseDataView>(music, "m_DataView")));
        Opens<FriendsBlogRemindView>(Get<Popup>(editor, "m_RemindPopup"), "Remind", remind =>
        {
            List(Get<UIBaseDataView>(remind, "m_RemindUserDataView"));
            List(Get<UIBaseDataView>(remind, "m_RemindUserPhotosDataView"));
        });
    }

    /// <summary>The blog's home page: its posts, three gift places, the own and the other's marks, and
    /// the panels that its tabs and buttons show, hidden: the card (five pickers: province, city, year,
    /// month, day), friends (its four tabs), settings, gift ranks (three tabs; the ice box, its cells in the ranks' list,
    /// and the one gift's list), dress-up (five type buttons, a preview card), photos, marks.</summary>
    static void HomePage(FriendsBlogHomePageView home)
    {
        List(Get<UIBaseDataView>(Child<FriendsBlogMyDynamicView>(home), "m_DataView"));
        List(Get<UIBaseDataView>(home, "m_HistoryVisitDataView"));
        Set(home, "m_giftObjs", Items(home, "gift", 3));
        Set(home, "m_giftPhotos", Parts<UIPhoto>(home, "giftPhoto", 3));
        Set(home, "m_giftAvatars", Parts<ResourceLoad>(home, "giftAvatar", 3));
        Set(home, "m_Mark1", Parts<ResourceLoad>(home, "mark1", 2));
        Set(home, "m_Mark2", Parts<ResourceLoad>(home, "mark2", 2));
        Tab(home, "m_CheckBoxStart", null, true);
        Tab(home, "m_CheckBoxSocial", "OnSocialStateChange");
        Tab(home, "m_CheckBoxCard", null);
        Button(Get<UICheckbox>(home, "m_CheckBoxCard").gameObject, home, "OnCardClick");
        Tab(home, "m_CheckBoxGift", "OnGiftRankListChange");
        Tab(home, "m_CheckBoxSetting", "OnSettingStateChange");
        Tab(home, "m_CheckBoxDressup", "OnFriendsDressUpClick");

        FriendsBlogPersonCardView card = Child<FriendsBlogPersonCardView>(Get<GameObject>(home, "m_PanelCard").transform);
        UIExtendDataView[] pickers = Parts<UIExtendDataView>(card, "picker", 5);
        foreach (UIExtendDataView picker in pickers) List(picker);
        Set(card, "m_EditsDataView", pickers);
        Set(card, "m_EditObj", Items(card, "edit", 6));
        Set(card, "m_Mark1", Parts<ResourceLoad>(card, "mark1", 2));
        Set(card, "m_Mark2", Parts<ResourceLoad>(card, "mark2", 2));

        FriendsBlogSocialView social = Child<FriendsBlogSocialView>(Get<GameObject>(home, "m_ObjSocial").transform);
        List(Get<UIBaseDataView>(social, "m_DataView"));
        Tab(social, "m_ResetCheck", "OnAttentionUserCheck", true);
        Tab(social, Parts<UICheckbox>(social, "fans", 1)[0], "OnFansUserCheck");
        Tab(social, "m_RecentlyVisit", "OnRecentlyUserCheck");
        Tab(social, "m_CommonAttentionCheckBox", "OnTogetherAttentionUserCheck");

        Rows(Child<FriendsBlogSettingView>(Get<GameObject>(home, "m_Setting").transform), "m_DataView", 2);

        FriendsGiftRankView gifts = Child<FriendsGiftRankView>(Get<GameObject>(home, "m_GiftRankList").transform);
        Tabs(gifts, "m_SendBox", "m_ReceiveBox", "m_IceBox");
        UIExtendDataView ranks = Rows(gifts, "m_DataView", 6);
        Object.DestroyImmediate(Get<UIExtendDataView>(gifts, "m_GiftRankDataView").gameObject);
        Set(gifts, "m_GiftRankDataView", ranks);
        IceBoxView iceBox = Child<IceBoxView>(gifts);
        Object.DestroyImmediate(Get<UIExtendDataView>(iceBox, "m_IceBoxDataView").gameObject);
        Set(iceBox, "m_IceBoxDataView", ranks);
        Object.DestroyImmediate(Get<GameObject>(gifts, "m_IceBoxSingle"));
        IceBoxSingleView single = Child<IceBoxSingleView>(gifts);
        List(Get<UIBaseDataView>(single, "m_DataView"));
        Set(gifts, "m_IceBoxSingle", single.gameObject);

        FriendsDressUpView dressUp = Child<FriendsDressUpView>(Get<GameObject>(home, "m_FriendsDressUp").transform);
        foreach (string cell in new[] { "m_skin", "m_dy", "m_comment" })
            EngineLoop.Fill(Get<FriendsBlogDressUpCell>(dressUp, cell));
        foreach (GameObject type in Items(dressUp, "type", 5))
        {
            Button(type, dressUp, "TypeBtnClick");
            Get<List<GameObject>>(dressUp, "m_CheckBoxBtn").Add(type);
        }
        Set(dressUp, "m_photos", Parts<UIPhoto>(dressUp, "photo", 1));
        Set(dressUp, "m_times", Parts<UILabel>(dressUp, "time", 1));
        Set(dressUp, "m_names", Parts<UILabel>(dressUp, "name", 1));

        Rows(Child<FriendsPhotoView>(Get<GameObject>(home, "m_FriendsPhoto").transform), "m_DataView", 2);
        List(Get<UIExtendDataView>(Child<FriendsMarkView>(Get<GameObject>(home, "m_ObjMarkPanel").transform), "m_dataView"));
        foreach (string hidden in new[] { "m_PanelCard", "m_ObjSocial", "m_Setting", "m_GiftRankList", "m_FriendsDressUp",
            "m_FriendsPhoto", "m_ObjMarkPanel", "m_HistoryVisit", "m_MenuObj" })
            Get<GameObject>(home, hidden).SetActive(false);
    }

    // A list whose rows each pick one of its layouts (blank), in place of the plain list that the view's field got.
    static UIExtendDataView Rows(Component view, string field, int layouts)
    {
        Object.DestroyImmediate(Get<UIBaseDataView>(view, field).gameObject);
        UIExtendDataView list = Parts<UIExtendDataView>(view, field, 1)[0];
        List(list);
        Resource[] rows = Parts<Resource>(list, "layout", layouts);
        foreach (Resource row in rows) row.resource = EngineLoop.Prefab<Transform>(list.name + "Cell" + row.name).gameObject;
        Set(list, "m_Resources", rows);
        Set(view, field, list);
        return list;
    }

    // A screen's tabs, one group under it, none checked until the screen's code checks one.
    static void Tabs(Component screen, params string[] tabs)
    {
        foreach (string tab in tabs) Tab(screen, tab, null);
    }

    // A tab of the screen's group, the screen's function (when named) hearing its changes.
    static void Tab(Component screen, string tab, string function, bool first = false)
    {
        Tab(screen, Get<UICheckbox>(screen, tab), function, first);
    }

    static void Tab(Component screen, UICheckbox box, string function, bool first = false)
    {
        box.startsChecked = first;
        box.radioButtonRoot = screen.transform;
        if (function == null) return;
        box.eventReceiver = screen.gameObject;
        box.functionName = function;
    }

    // A pop-up of the screen (a child of that name) that opens the view's prefab.
    static void PopupOf<T>(Component screen, string name, System.Action<T> setup) where T : Component
    {
        Popup popup = Parts<Popup>(screen, name, 1)[0];
        popup.name = name;
        Opens(popup, name + "View", setup);
    }

    // The pop-up opens the view's prefab, its art blank.
    static void Opens<T>(Popup popup, string name, System.Action<T> setup = null) where T : Component
    {
        popup.resource.resource = EngineLoop.Prefab<T>(name, setup).gameObject;
    }

    /// <summary>The ladder's panel: its introduction screen (LadderIntroView, with its UI camera; its buttons create a team,
    /// claim the season's prize, ask for the ranking and close it) and, hidden until the intro's ranking and
    /// prize buttons show them, the ranking (its list of the ranking's rows, the own rank) and the season's
    /// rewards (its list of the season's reward rows).</summary>
    static void LadderPanel()
    {
        EngineLoop.Place<LadderIntroView>(intro =>
        {
            UiCamera(intro);
            foreach (string click in new[] { "OnCreateTeamClick", "OnSeasonPrizeClick", "OnRankingListClick", "OnCloseClick" })
                Button(Items(intro, click, 1)[0], intro, click);
            LadderRankView rank = Child<LadderRankView>(intro);
            Listing(Get<UIDataView>(rank, "m_RankDataView"), "LadderRankModel");
            EngineLoop.Fill(Get<LadderRankMyRankView>(rank, "m_MyRankView"));
            LadderSeasonRewardView reward = Child<LadderSeasonRewardView>(intro);
            Listing(Get<UIDataView>(reward, "m_RewardDataView"), "LadderBonusSeasonData");
            reward.titleSprite.AddComponent<UISprite>();
            Shows(intro.transform.Find("OnRankingListClick0").gameObject, rank.gameObject);
            Shows(intro.transform.Find("OnSeasonPrizeClick0").gameObject, reward.gameObject);
        });
    }

    // A list of the scene that lists the named collection.
    static void Listing(UIDataView list, string collection)
    {
        List(list);
        Set(list, "dataCollectionName", collection);
    }

    // A button of the scene that shows a hidden panel of it as it is pressed.
    static void Shows(GameObject button, GameObject panel)
    {
        panel.SetActive(false);
        UICheckbox box = button.AddComponent<UICheckbox>();
        box.startsChecked = false;
        button.AddComponent<UICheckboxControlledObject>().target = panel;
    }

    /// <summary>The rank entry's screen: its exit and three rank buttons (star, week, total), each with
    /// its two tweens, whose first plays in as the screen opens, and its three effects.</summary>
    static void RankEntry()
    {
        EngineLoop.Place<RankEntryView>(entry =>
        {
            Set(entry, "m_RankListBtn", Items(entry, "rank", 3));
            Set(entry, "m_Tween", Parts<TweenPosition>(entry, "tween", 3));
            TweenPosition[] back = Parts<TweenPosition>(entry, "tween2", 3);
            foreach (TweenPosition tween in back) tween.enabled = false;
            Set(entry, "m_Tween2", back);
            Set(entry, "m_Particles", Parts<ParticleSystem>(entry, "particle", 3));
            Set(entry, "m_Particles2", Parts<ParticleSystem>(entry, "particle2", 3));
            Set(entry, "m_Particles3", Items(entry, "particle3", 3));
        });
    }

    /// <summary>The team show's scene: the node tagged Player where the dancers stand, the main camera
    /// with the curtain call's camera clip, the gift screen (SuperTeamGiftView: its shop, hidden, whose
    /// list lists the gift view's gifts in rows showing their names, the send notice, hidden, and the gift feed's row), its screen
    /// (SuperTeamShowView: the stage's player and room scene, the title's animation, the score, awards
    /// and curtain pop-ups, the first two of their prefabs) and the seats' panel (five seats' photos,
    /// the rating pop-up of its prefab).</summary>
    static void TeamShow()
    {
        new GameObject("Roles").tag = "Player";
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<Animation>().AddClip(new AnimationClip { name = "011_AllCamera", length = 60f }, "011_AllCamera");
        EngineLoop.Place<SuperTeamGiftView>(gift =>
        {
            UIExtendDataView list = Get<UIExtendDataView>(gift, "giftDataView");
            List(list);
            UIDataCell cell = EngineLoop.Prefab<UIDataCell>("GiftRow");
            EngineLoop.Prefab<UIDataElement>("Name", element =>
            {
                Set(element, "dataCell", null);
                Set(element, "target", element.gameObject.AddComponent<UILabel>());
                Set(element, "targetField", "text");
                Set(element, "elementName", "itemName");
            }).transform.SetParent(cell.transform, false);
            list.GetComponent<Resource>().resource = cell.gameObject;
            Set(list, "dataCollectionMono", gift);
            Get<GameObject>(gift, "giftShop").SetActive(false);
            Get<GameObject>(gift, "sendNoticeDlg").SetActive(false);
            Set(gift, "animationClips", new[] { "Enter", "Show", "Increase" });
            GameObject row = Get<GameObject>(gift, "giftSendTemplate");
            row.AddComponent<Animation>();
            Transform box = Items(row.transform, "Box", 1)[0].transform;
            new GameObject("Head", typeof(UIPhoto)).transform.SetParent(box, false);
            new GameObject("HeadFrame", typeof(UISprite)).transform.SetParent(box, false);
            new GameObject("GiftContent", typeof(UILabel)).transform.SetParent(box, false);
            new GameObject("GiftCount", typeof(UILabel)).transform.SetParent(box, false);
            new GameObject("Avatar2D", typeof(ResourceLoad)).transform.SetParent(box, false);
        });
        EngineLoop.Place<SuperTeamShowView>(show =>
        {
            EngineLoop.Fill(Get<UGCPlayer>(show, "m_UGCPlayer"));
            Get<Animation>(show, "m_startTitleAnim").clip = new AnimationClip { name = Get<string>(show, "aniName"), length = 5f };
            Opens<SuperTeamShowScoreView>(Get<Popup>(show, "m_popupScore"), "Score", score => List(Get<UIDataView>(score, "m_DataView")));
            Opens<SuperTeamShowAwardsView>(Get<Popup>(show, "m_popupAwards"), "Awards", awards => List(Get<UIDataView>(awards, "m_dataView")));
            SuperTeamShowSeatView seats = Child<SuperTeamShowSeatView>(show);
            Set(seats, "m_photos", Parts<UIPhoto>(seats, "photo", 5));
            Opens<SuperTeamShowMarkView>(Get<Popup>(seats, "m_markPopup"), "Mark");
        });
    }

    /// <summary>The badge scene gives its root the badge grid, listing the badge table's ids, a cell
    /// each (a press selects the cell and shows the badge's settings); its back button; the settings'
    /// panel, hidden, with its activate and wear buttons and their labels; the bonus panel, hidden, its
    /// five tip rows and its tip with an icon and a label.</summary>
    static void BadgeSystem(StateBadgeSystem badges)
    {
        GameObject cell = EngineLoop.Prefab<ResourceGridSelect>("BadgeCell").gameObject;
        Button(cell, badges, "clickSpriteBtn");
        badges.intbadgeIds.intContents.AddRange(Singleton<BadgeCSVData>.instance.keys);
        badges.intbadgeIds.gameObject.AddComponent<Resource>().resource = cell;
        badges.intbadgeIds.resourceGrid.resourceCount = badges.intbadgeIds.intContents.Count;
        badges.badgeLand.gameObject.SetActive(false);
        badges.badgeAttribute.gameObject.SetActive(false);
        badges.badgeClickPtn.gameObject.AddComponent<UISprite>();
        Button(Items(badges, "back", 1)[0], badges, "OnBadgeSystemBackClick");
        Button(badges.buttonActive.gameObject, badges, "badgeActiveUpdateReq");
        Button(badges.buttonUse.gameObject, badges, "badgeEquipRemoveReq");
        badges.BadgeBtnLabels = new[] { Parts<UILabel>(badges.buttonActive, "label", 1)[0],
            Parts<UILabel>(badges.buttonUse, "label", 1)[0] };
        badges.ClickListeners.AddRange(Parts<Transform>(badges, "tipRow", 5));
        Parts<UISprite>(badges.ClickShowTipPanel, "Icon", 1)[0].name = "Icon";
        Parts<UILabel>(badges.ClickShowTipPanel, "tip", 1);
        badges.ClickShowTipPanel.gameObject.SetActive(false);
    }
}
