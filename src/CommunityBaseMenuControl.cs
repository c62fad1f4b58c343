/*
 * Handles clicks on a community menu's items. Each click event carries an item index, the name of
 * the view that raised it and a map id, and only the controller whose view has that name acts on
 * it. The clicked entry's type picks the action: walk to a building and enter it on arrival, move
 * to an NPC, load a tips prefab under the view, or open a popup. A final event then reports
 * whether the click should be stopped. The loaded tips prefab is held in one field until the
 * unload event releases it.
 */
using UnityEngine;

/// <summary>
/// Generic base for menu controllers whose view is a CommunityMenuView. Subclasses register their
/// own view events and then call base.AddEvent to get item-click and tips-unload handling.
/// </summary>
public class CommunityBaseMenuControl<T>: BaseViewControl<T> where T : CommunityMenuView
{
    /// <summary>
    /// Handle of the last loaded tips prefab. A new Tips click replaces it, and UnloadTipsPrefab
    /// releases it and sets it to null.
    /// </summary>
    ObjectCreateControl tipsPrefabControl;

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddSingleViewEvent(GameEvent.COMMUNITYMENU_CLICK_ITEM, OnItemClick);
        AddSingleViewEvent(GameEvent.COMMUNITYMENU_UNLOAD_TIPS, UnloadTipsPrefab);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
    }

    protected virtual void OnItemClick(params object[] objs)
    {
        // The payload is positional: index, view name, map id. The unboxing casts throw if a
        // sender boxes other types, for example a long instead of an int.
        int index = (int)objs[0];
        string viewName = (string)objs[1];
        byte mapId = (byte)objs[2];
        // Every menu controller hears the same click event, so a click whose view name differs
        // from this view's acn.ToString() is ignored.
        if (this.acn.ToString() != viewName)
        {
            return;
        }
        CommunityMenuInfo info = DataShortcut.M_CommunityMenuData.GetCommunityMenuInfoByIndex(mapId, index);
        var dataCollection = DataShortcut.M_CommunityMenuData;

        Singleton<LogManager>.instance.DebugLogError(info.M_Name);
        // While operation is disabled, only Audio entries get through. Any other entry shows a
        // prompt and returns before the stop-click event is raised.
        if (DataShortcut.M_InterActiveCommunityData.M_IsCanOperate == false && info.M_Type != (byte)CommunityMenuType.Audio)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.INTERACTIVECOMMUNITY_NOT_OPERATE, -250);
            return;
        }
        switch ((CommunityMenuType)info.M_Type)
        {
            case CommunityMenuType.BuidSetting:
                // Runs once path finding reaches the entry's coordinate. The building is entered
                // only if the role is still within the allowed distance: RankBuildingDistance for
                // the Rank building, BuildingDistance for any other.
                System.Action endAct = () =>
                {
                    // M_Parameter must be an integer string; int.Parse throws otherwise.
                    CommunityBuilding building = (CommunityBuilding)(int.Parse(info.M_Parameter));
                    Transform myTs = DataShortcut.M_InterActiveCommunityData.M_MyRoleActionBase._CacheTrans;
                    // M_Coordiate is local to the role's parent, so it is turned into world space
                    // before measuring the distance to the role.
                    float dis = Vector3.Distance(myTs.position, myTs.parent.TransformPoint(info.M_Coordiate));
                    float resultDis = building == CommunityBuilding.Rank ? Singleton<CommunityGlobalManager>.instance.RankBuildingDistance : Singleton<CommunityGlobalManager>.instance.BuildingDistance;
                    if (dis > resultDis)
                    {
                        return;
                    }
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_ENTER_BUILDING, building);
                }; 
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_FINDPATH_CLICK, info.M_Coordiate, endAct, true);
                break;

            case CommunityMenuType.Npc:
                {
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_MOVE_TO_NPC, info.M_Id);
                }
                break;

            case CommunityMenuType.Tips:
                {
                    var tmpModel = Singleton<CommunityMenuModel>.instance[(int)info.M_Id];
                    string name = tmpModel.m_Parameter;
                    // The prefab is created under the view's tipsParent, and OnLoadFinsh receives
                    // the created object.
                    tipsPrefabControl = Singleton<ObjectCreateSystem>.instance.Play(name, "Data/InterActiveCommunity/sceneprefab", ((CommunityMenuView)acn).tipsParent, 0, OnLoadFinsh);
                    break;
                }
            case CommunityMenuType.Popup:
                {
                    var tmpModel = Singleton<CommunityMenuModel>.instance[(int)info.M_Id];
                    string name = tmpModel.m_Parameter;
                    ((CommunityMenuView)acn).m_popup.resource.resourcePath = "InterActiveCommunity/sceneprefab/" + name;
                    ((CommunityMenuView)acn).m_popup.Open();
                }
                break;
        }
        // Reached by every entry that passes the operate check. The flag is false for Audio and
        // Popup entries and true for all other types.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.INTERACTIVECOMMUNITY_STOP_CLICK, info.M_Type != (byte)CommunityMenuType.Audio && info.M_Type != (byte)CommunityMenuType.Popup);
    }

    void UnloadTipsPrefab(params object[] objs)
    {
        Singleton<ObjectCreateSystem>.instance.UnLoad(tipsPrefabControl);
        tipsPrefabControl = null;
    }

    private void OnLoadFinsh(GameObject asset, object[] objs)
    {
        // A null or destroyed object converts to false and is skipped; a loaded one is centred on
        // its parent and given a mask.
        if (asset)
        {
            asset.transform.localPosition = Vector3.zero;
            acn.AddMask(asset);
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

}
