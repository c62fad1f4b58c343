/*
 * CommunityMiniMapMenuControl maps the three minimap GameEvents to the base control's create, open
 * and close handling. When the view initialises, it binds the view to the MiniMap slot of the
 * shared CommunityMenuData.
 */
using UnityEngine;

    public class CommunityMiniMapMenuControl : CommunityBaseMenuControl<CommunityMiniMapMenuView>
    {
        protected override void OnInit()
        {

        }

        protected override void AddEvent()
        {
            AddCreateViewEvent(GameEvent.COMMUNITYMINIMAPMENU_VIEW_CREATE);
            AddOpenViewEvent(GameEvent.COMMUNITYMINIMAPMENU_VIEW_OPEN);
            AddCloseViewEvent(GameEvent.COMMUNITYMINIMAPMENU_VIEW_CLOSE);
            // Registers its own events before the base class registers its events.
            base.AddEvent();
        }

        protected override void OnCreateView(params object[] objs)
        {

        }
        protected override void OnInitView(params object[] objs)
        {
            if (acn != null)
            {
                // The slot index is the MiniMap value of CommunityViewState cast to byte. When acn
                // is null, nothing is bound and an error is logged instead.
                acn.SetDataCollection(DataShortcut.M_CommunityMenuData.GetCommunityMenuDataCollection((byte)CommunityViewState.MiniMap));
            }
            else
            {
                Singleton<LogManager>.instance.DebugLogError("CommunityMiniMapMenu View Missing!");
            }
        }
        protected override void OnUpdate()
        {

        }

        protected override void OnItemClick(params object[] objs)
        {
            base.OnItemClick(objs);
        }
    }
