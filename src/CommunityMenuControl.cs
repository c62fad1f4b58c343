/*
 * Concrete controller for the community menu view. It registers the create, open and close events,
 * level changes and community init finish, then the base click handling. On view init it builds
 * the menu data, binds collection 0 to the view and accepts its changes. The menu effect is shown
 * only while the player's level is at or below a configured level.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 社区菜单的控制器
/// </summary>
public class CommunityMenuControl : CommunityBaseMenuControl<CommunityMenuView>
{
    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.COMMUNITYMENU_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.COMMUNITYMENU_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.COMMUNITYMENU_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.USER_PROPERTY_CHANGE, OnUserPropertyChange);
        AddSingleViewEvent(GameEvent.INTERACTIVECOMMUNITY_INIT_FINISH, OnNewPlayerAck);
        // Called last, so the base item-click and tips-unload handlers are added after this
        // controller's own events.
        base.AddEvent();
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            var model = DataShortcut.M_CommunityMenuData;
            model.InitCommunityMenuDataCollection();
            acn.SetDataCollection(model.GetCommunityMenuDataCollection(0));
            model.GetCommunityMenuDataCollection(0).AcceptChanges();
            // For example, with M_ShowMenuEffectLevel 5, levels 1 to 5 show the effect and level 6
            // hides it.
            acn.SetEffectActive(DataShortcut.GetMyDatail().M_Level <= Singleton<CommunityGlobalManager>.instance.M_ShowMenuEffectLevel);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("CommunityMenu View Missing!");
        }
    }

    public override void Reset()
    {
        DataShortcut.M_CommunityMenuData.Reset();
    }

    void OnUserPropertyChange(params object[] args)
    {
        userProperty pro = (userProperty)(int)args[0];
        switch (pro)
        {
            case userProperty.Level:
                {
                    UserDetail detail = DataShortcut.GetMyDatail();
                    int level = (int)args[1];
                    // Uses the new level carried in args[1], not the stored user detail; the local
                    // detail is not read further.
                    acn.SetEffectActive(level <= Singleton<CommunityGlobalManager>.instance.M_ShowMenuEffectLevel);
                    break;
                }
        }
    }

    System.Collections.IEnumerator SetPanelClip()
    {
        yield return new WaitForSeconds(1);
        acn.InitPanelClip();
    }

    void OnNewPlayerAck(params object[] objs)
    {
        // The panel clip is set one second after the init-finish event, through a coroutine run on
        // the view.
        this.acn.StartCoroutine(SetPanelClip());
    }
}
