/*
 * CommunityMenuView shows a CommunityMenuDataCollection in a UIExtendDataView and reports its
 * lifecycle over the GameEvent bus. It announces itself on Awake with COMMUNITYMENU_VIEW_OPEN and
 * raises COMMUNITYMENU_VIEW_CLOSE on destroy. A click collapses the panel through the button tween
 * and the arrows, then forwards the data index. AddMask shows a tips object and hides it again
 * when the popup mask is selected.
 */
using UnityEngine;
using System;

    public class CommunityMenuView : BaseView
    {
        [SerializeField]
        protected UIExtendDataView m_DataView;

        [HideInInspector]
        protected GameObject m_Tips;
        public Transform tipsParent;
        [SerializeField]
        public Popup m_popup;

        [SerializeField]
        private GameObject m_FindPathEffect;

        [SerializeField]
        private UIPanel m_Panel;
        [SerializeField]
        private UIButtonTween m_BtnTween;

        [SerializeField]
        private Vector4 initRect;
        [SerializeField]
        private Vector4 initDataViewRect;

        [SerializeField]
        private GameObject m_ArrowsLeft;
        [SerializeField]
        private GameObject m_ArrowsRight;

        private bool arrowState;

        private void Awake()
        {
            m_BtnTween.GetComponent<UIEventListener>().onClick += this.ArrowChange;
            m_DataView.ItemClicked += new Action<int, int, string>(this.OnItemClick);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMMUNITYMENU_VIEW_OPEN, this);
            // The left arrow counts as visible at the start. Each ArrowChange flips the state, so
            // the two arrows are always shown opposite each other.
            arrowState = true;
        }

        private void OnDestroy()
        {
            m_DataView.ItemClicked -= new Action<int, int, string>(this.OnItemClick);
            PopupMask.MaskSelected -= MaskSelected;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMMUNITYMENU_VIEW_CLOSE);
        }

        public void SetDataCollection(CommunityMenuDataCollection dataCollection)
        {
            this.m_DataView.DataCollection = dataCollection;
        }

        private void OnItemClick(int cellIndex, int dataIndex, string message)
        {
            m_BtnTween.Play(true);
            // Passes null because ArrowChange ignores its argument.
            ArrowChange(null);
            // The payload is the data index, this view's name and 0 as the third item. The minimap
            // view passes CommunityViewState.MiniMap in that same position.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMMUNITYMENU_CLICK_ITEM, new object[] { dataIndex, this.ToString(), (byte)0 });
        }

        public void AddMask(GameObject tips)
        {
            m_Tips = tips;
            SetGameObjectActive(m_Tips, true, "Dialog1");

            // Holds a single subscription across calls; it is removed when the tips closes through
            // the mask or the view is destroyed.
            PopupMask.MaskSelected -= MaskSelected;
            PopupMask.MaskSelected += MaskSelected;
        }

        private void MaskSelected()
        {
            // Does nothing while the tips object is already hidden, and the subscription is kept
            // in that case.
            if (!m_Tips.activeSelf)
            {
                return;
            }

            SetGameObjectActive(m_Tips, false);
            PopupMask.MaskSelected -= MaskSelected;

            // Raised only after the tips object is hidden and the handler removed.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.COMMUNITYMENU_UNLOAD_TIPS);
        }

        public void SetEffectActive(bool active)
        {
            // Does nothing when no effect object is assigned.
            if (m_FindPathEffect != null)
            {
                m_FindPathEffect.SetActive(active);
            }
        }


        public void InitPanelClip()
        {
        }

        private void ResetDataViewPanelClip()
        {

        }


        public void ArrowChange(GameObject go)
        {
            arrowState = !arrowState;
            m_ArrowsLeft.SetActive(arrowState);
            m_ArrowsRight.SetActive(!arrowState);
        }

    }
