/*
 * CommunityMiniMapMenuView reuses CommunityMenuView's fields and adds its own Awake, OnDestroy and
 * click handler, which raise the minimap open and close events. A click only forwards the
 * selection; it plays no tween and changes no arrow.
 */
using UnityEngine;
using System;

    public class CommunityMiniMapMenuView : CommunityMenuView
    {
        private void Awake()
        {
            m_DataView.ItemClicked += new Action<int, int, string>(this.OnItemClick);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMMUNITYMINIMAPMENU_VIEW_OPEN, this);
        }

        private void OnDestroy()
        {
            m_DataView.ItemClicked -= new Action<int, int, string>(this.OnItemClick);
            // Unlike the base view, the close event carries this view as its argument.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMMUNITYMINIMAPMENU_VIEW_CLOSE, this);
        }

        private void OnItemClick(int cellIndex, int dataIndex, string message)
        {
            // The third item carries CommunityViewState.MiniMap, so handlers can tell this view
            // apart from the base view, which sends 0.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMMUNITYMENU_CLICK_ITEM, new object[] { dataIndex, this.ToString(), (byte)CommunityViewState.MiniMap });
        }

    }
