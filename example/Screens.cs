// The start's part of the first scene's kept objects and of the login's, the community's and the hall's
// screens: what the game's code reads of them, in the plainest form, their art blank.
using cn.sharesdk.unity3d;
using UnityEngine;

public static partial class Program
{
    /// <summary>What the first scene keeps under GameMainControl's object: the objects that the game finds
    /// by tag (the prompts' parent, the prompt sound, the pop-ups' parent, the waiting panel's holder with
    /// the panel as its one child) and the share SDK's object with the game's helper beside it; the prompt's
    /// prefab (PanelReward, with its label) is in the bundles.</summary>
    static void KeptObjects(GameMainControl main)
    {
        Tagged(main, "Prompt");
        Tagged(main, "PromptAudioSource").AddComponent<AudioSource>();
        Tagged(main, "PopupNode");
        Items(Tagged(main, "Waiting").transform, "Panel", 1);
        Parts<ShareSDK>(main, "ShareSDK", 1)[0].gameObject.AddComponent<ShareSDKUtil>();
        GameObject prompt = EngineLoop.Prefab<Transform>("PanelReward").gameObject;
        EngineLoop.Prefab<UILabel>("Label").transform.SetParent(prompt.transform, false);
        Resources.Bundled["PanelReward"] = prompt;
    }

    static GameObject Tagged(Component owner, string tag)
    {
        GameObject item = Items(owner, tag, 1)[0];
        item.tag = tag;
        return item;
    }

    /// <summary>The login's server list panel, hidden until opened: ServerListView and its list, a data
    /// view of the server collection in a panel, a blank row as its row prefab.</summary>
    static void ServerList(LoginView login)
    {
        GameObject panel = Get<GameObject>(login, "m_PanelPatchList");
        panel.SetActive(false);
        ServerListView view = panel.AddComponent<ServerListView>();
        EngineLoop.Fill(view);
        UIDataView list = view.m_ServerListDataView;
        list.gameObject.AddComponent<UIPanel>();
        Set(list, "dataCollectionName", "ServerCollection");
        list.GetComponent<Resource>().resource = EngineLoop.Prefab<Transform>("ServerRow").gameObject;
    }

    /// <summary>The community's screen (InterActiveCommunityView) and the NPCs' view.</summary>
    static void CommunityScreen()
    {
        EngineLoop.Place<InterActiveCommunityView>();
        EngineLoop.Place<CommunityNPCView>();
    }

    /// <summary>The hall's screen; its new-activity pop-up makes NewActivityView with one poster.</summary>
    static void Hall(CommunityHallView hall)
    {
        NewActivityView activity = EngineLoop.Prefab<NewActivityView>("NewActivity");
        UISprite poster = EngineLoop.Prefab<UISprite>("BigImage0");
        poster.transform.SetParent(activity.transform, false);
        Set(activity, "m_BigImages", new[] { poster });
        Get<Popup>(hall, "m_NewActivity").resource.resource = activity.gameObject;
    }
}
