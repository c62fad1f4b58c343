// The start's part of the first scene's kept objects and of the login's, the community's and the hall's
// screens: what the game's code reads of them, in the plainest form, their art blank.
using cn.sharesdk.unity3d;
using UnityEngine;

public static partial class Program
{
    /// <summary>What the first scene keeps under GameMainControl's object: the objects that the game finds
    /// by tag (the prompts' parent, the prompt sound, the pop-ups' parent, the waiting panel's holder with
    /// the panel as its one child) and the share SDK's object with the game's helper beside it; the prompt's
    /// prefab (PanelReward, with its label and its tween, at whose end the prompt goes) is in the bundles.</summary>
    static void KeptObjects(GameMainControl main)
    {
        Tagged(main, "Prompt");
        Tagged(main, "PromptAudioSource").AddComponent<AudioSource>();
        Tagged(main, "PopupNode");
        Items(Tagged(main, "Waiting").transform, "Panel", 1);
        Parts<ShareSDK>(main, "ShareSDK", 1)[0].gameObject.AddComponent<ShareSDKUtil>();
        GameObject prompt = EngineLoop.Prefab<Transform>("PanelReward").gameObject;
        EngineLoop.Prefab<UILabel>("Label").transform.SetParent(prompt.transform, false);
        TweenPosition tween = prompt.AddComponent<TweenPosition>();
        tween.from = tween.to = new Vector3(0f, 90f, -250f);
        tween.duration = 2f;
        prompt.AddComponent<PromptEnd>();
        Resources.Bundled["PanelReward"] = prompt;
    }

    /// <summary>The banner (BannerView), kept under GameMainControl's object with the first scene's kept objects so
    /// that it shows in every scene; placed once, when the community is first entered, as its control (made at the
    /// login's end) hears it only from then. Its sprite is hidden until a banner shows; its label's TweenPosition,
    /// off until the view plays it, ends the banner.</summary>
    static void KeptBanner()
    {
        if (Object.FindObjectOfType<BannerView>() != null) return;
        EngineLoop.Place<BannerView>(banner =>
        {
            banner.transform.SetParent(GameMainControl.instance.transform, false);
            banner.m_BannerSprite.gameObject.SetActive(false);
            TweenPosition scroll = banner.m_BannerLabel.gameObject.AddComponent<TweenPosition>();
            scroll.enabled = false;
            scroll.onFinished = tween => banner.SendMessage("OnBannerPlayFinished");
        });
    }

    /// <summary>The prompt prefab's part that ends it: the prompt goes when its tween ends.</summary>
    class PromptEnd : MonoBehaviour
    {
        void Start()
        {
            GetComponent<TweenPosition>().onFinished += tween => Destroy(gameObject);
        }
    }

    /// <summary>The textures that the first scene keeps for the whole game (AssetCache): the default photo
    /// (a blank texture) and the built-in team flags Flag0 to Flag3 (the global table's default count),
    /// their art blank.</summary>
    public static void Assets(AssetCache cache)
    {
        cache.m_DefineSuperTeamFlags = new Texture[4];
        for (int i = 0; i < 4; i++) cache.m_DefineSuperTeamFlags[i] = new Texture2D(1, 1) { name = "Flag" + i };
    }

    static GameObject Tagged(Component owner, string tag)
    {
        GameObject item = Items(owner, tag, 1)[0];
        item.tag = tag;
        return item;
    }

    /// <summary>The login's server list panel, hidden until opened: ServerListView and its list, a data
    /// view of the server collection in a panel (400 by 300); its row prefab, a data cell, holds the
    /// buttons of the row's two servers, which pick the first (1) and the second (2).</summary>
    static void ServerList(LoginView login)
    {
        GameObject panel = Get<GameObject>(login, "m_PanelPatchList");
        panel.SetActive(false);
        ServerListView view = panel.AddComponent<ServerListView>();
        EngineLoop.Fill(view);
        UIDataView list = view.m_ServerListDataView;
        list.gameObject.AddComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 400f, 300f);
        Set(list, "dataCollectionName", "ServerCollection");
        UIDataCell row = EngineLoop.Prefab<UIDataCell>("ServerRow");
        foreach (string server in new[] { "1", "2" })
        {
            Transform button = EngineLoop.Prefab<Transform>("Server" + server);
            button.SetParent(row.transform, false);
            Set(button.gameObject.AddComponent<UIDataEvent>(), "message", server);
        }
        list.GetComponent<Resource>().resource = row.gameObject;
    }

    /// <summary>The community's screen (InterActiveCommunityView, its info bar with the relaxation coin, its bag panel holding the bag; its dialog camera
    /// the UI camera of the 2D layer, orthographic as NGUI's 2D camera is, which the mini map's camera leaves
    /// out; the player menu's pop-up under the menu's parent, which is placed beside the clicked role; the community
    /// menu and the red-dot menu) and the NPCs' view.</summary>
    static void CommunityScreen()
    {
        EngineLoop.Place<InterActiveCommunityView>(view =>
        {
            InfoBar(view, true);
            Bag(view, "m_PanelBag");
            UiCamera(Get<Camera>(view, "m_DialogCamera"));
            Get<Popup>(view, "m_PopupMenu").transform.SetParent(Get<Transform>(view, "m_MenuPopupParent"), false);
            view.m_MiniMapCamera.cullingMask = ~(1 << LayerMask.NameToLayer("2D"));
            CommunityMenu(view);
            RedDots(view);
        });
        EngineLoop.Place<CommunityNPCView>();
    }

    /// <summary>The community's menu list (CommunityMenuView), which its control fills with the menu table's first
    /// page: its list in its panel with its row template, its arrow button (its listener, whose press flips the
    /// arrows), the left arrow shown and the right one hidden.</summary>
    static void CommunityMenu(InterActiveCommunityView screen)
    {
        EngineLoop.Place<CommunityMenuView>(menu =>
        {
            List(Get<UIExtendDataView>(menu, "m_DataView"));
            Get<UIButtonTween>(menu, "m_BtnTween").gameObject.AddComponent<UIEventListener>();
            Get<GameObject>(menu, "m_ArrowsRight").SetActive(false);
        }).transform.SetParent(screen.transform, false);
    }

    /// <summary>The community's red-dot menu (MenuView): for each menu type a red point, hidden, with its count label,
    /// and its button's glow, off; the send flag of each type whose state it asks for (all but the total, slot 0) and
    /// the total flag of each type counted in the total (all but the total and the daily sign, which leaves the total
    /// as it is); the activities' new mark, hidden; the screen's top-left mail dot, hidden; the screen's bag panel,
    /// which the menu's bag button shows.</summary>
    static void RedDots(InterActiveCommunityView screen)
    {
        EngineLoop.Place<MenuView>(menu =>
        {
            foreach (MenuType type in System.Enum.GetValues(typeof(MenuType)))
            {
                int slot = (int)type;
                menu.m_RedPoints[slot] = Items(menu, type + "Point", 1)[0];
                menu.m_RedPoints[slot].SetActive(false);
                menu.m_RedCounts[slot] = Parts<UILabel>(menu.m_RedPoints[slot].transform, "count", 1)[0];
                ButtonEftRound round = Parts<ButtonEftRound>(menu, type + "Button", 1)[0];
                GameObject glow = Items(round, "glow", 1)[0];
                glow.SetActive(false);
                Set(round, "m_Effect", glow);
                round.enabled = false;
                menu.m_EftRound[slot] = round;
                menu.m_IsSendReq[slot] = type != MenuType.Total;
                menu.m_AddToTotal[slot] = type != MenuType.Total && type != MenuType.DailySign;
            }
            menu.m_ActivityNew.SetActive(false);
            menu.m_InterActiveCommunityMailRemind.transform.SetParent(screen.transform, false);
            menu.m_InterActiveCommunityMailRemind.SetActive(false);
            Object.DestroyImmediate(menu.m_BagPanel);
            menu.m_BagPanel = Get<GameObject>(screen, "m_PanelBag");
            Button(Items(menu, "BagButton", 1)[0], menu, "OnOpenBagView");
        }).transform.SetParent(screen.transform, false);
    }

    /// <summary>A screen's own UI camera (NGUI's orthographic 2D camera, for the screen's layer), which hands
    /// on the presses on the screen.</summary>
    static void UiCamera(Component screen)
    {
        Camera camera = Items(screen, "Camera", 1)[0].AddComponent<Camera>();
        camera.cullingMask = 1 << screen.gameObject.layer;
        UiCamera(camera);
    }

    // A camera made NGUI's 2D camera (orthographic, its UICamera beside it).
    static void UiCamera(Camera camera)
    {
        camera.orthographic = true;
        camera.orthographicSize = 1f;
        camera.gameObject.AddComponent<UICamera>();
    }

    /// <summary>The player's info bar in a screen (PlayerInfoMainView, of the energy type, its parts blank): the
    /// photo's press opens the own card, the VIP's and the membership's their recharge entries; the relaxation
    /// coin's collider, where the screen has the coin, opens the coin's pop-up; elsewhere the bar has none.</summary>
    static void InfoBar(Component screen, bool relaxation = false)
    {
        EngineLoop.Place<PlayerInfoMainView>(bar =>
        {
            bar.transform.SetParent(screen.transform, false);
            Button(Get<BoxCollider>(bar, "m_BoxPhoto").gameObject, bar, "OnClickPlayer");
            Button(Get<BoxCollider>(bar, "m_BoxVip").gameObject, bar, "SetStartCheckOfVip");
            Button(Get<BoxCollider>(bar, "m_BoxMemVip").gameObject, bar, "SetStartCheckOfMember");
            GameObject coin = Get<BoxCollider>(bar, "m_BoxRelaxation").gameObject;
            if (relaxation) Button(coin, bar, "OnRelaxationCoinClick");
            else
            {
                Object.DestroyImmediate(coin);
                Set(bar, "m_BoxRelaxation", null);
            }
        });
    }

    /// <summary>The hall's screen with its UI camera and info bar; its new-activity pop-up makes NewActivityView with one
    /// poster.</summary>
    static void Hall(CommunityHallView hall)
    {
        UiCamera(hall);
        InfoBar(hall);
        NewActivityView activity = EngineLoop.Prefab<NewActivityView>("NewActivity");
        UISprite poster = EngineLoop.Prefab<UISprite>("BigImage0");
        poster.transform.SetParent(activity.transform, false);
        Set(activity, "m_BigImages", new[] { poster });
        Get<Popup>(hall, "m_NewActivity").resource.resource = activity.gameObject;
    }
}
