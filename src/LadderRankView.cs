/*
 * Unity panel for the ladder ranking that turns UI input into game events and draws what the
 * controller sends back. Enabling it announces LADDER_RANK_OPEN with itself, subscribes to cell
 * clicks and adds a popup mask. Disabling undoes each of these, destroys the shown avatars and
 * announces LADDER_RANK_CLOSE.
 */
using System.Collections.Generic;
using UnityEngine;

public class LadderRankView : BaseView
{
    [SerializeField]
    UIDataView m_RankDataView;
    [SerializeField]
    LadderRankMyRankView m_MyRankView;

    public UILabel upLabel;
    public UILabel downLabel;

    public RenderShow rankPanelRenderShow;
    public RoleShowRule roleShowRule;

    public UICheckbox checkBoxUp;
    public UICheckbox checkBoxDown;

    /// <summary>
    /// Avatars built for the selected entry. ShowAvatar replaces them, and they are destroyed on
    /// disable.
    /// </summary>
    RoleGroup m_RoleGroup;

    void Awake()
    {
        UIEventListener.Get(checkBoxUp.gameObject).onClick = ClickUp;
        UIEventListener.Get(checkBoxDown.gameObject).onClick = ClickDown;
    }

    void OnEnable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_RANK_OPEN, this);
        // Subscribed here and removed in OnDisable, so each enable adds exactly one handler.
        m_RankDataView.ItemClicked += OnRankDataViewCellClicked;
        PopupMask.instance.Add(TransCache, string.Empty);
    }

    void OnDisable()
    {
        PopupMask.instance.Remove(TransCache);
        if (m_RoleGroup != null)
        {
            GameObject.DestroyImmediate(m_RoleGroup.gameObject);
            m_RoleGroup = null;
        }
        rankPanelRenderShow.avatar = null;

        CloseView();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_RANK_CLOSE);
        m_RankDataView.ItemClicked -= OnRankDataViewCellClicked;
    }

        public void OpenView()
        {
           
        }

        public void CloseView()
        {
           
        }

        /// <summary>
        /// Both tab handlers call ResetPosition on the data view first. They then fire the event
        /// that the controller turns into a rank list request.
        /// </summary>
        void ClickUp(GameObject go)
        {
            ResetPosition();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_RANK_CLICK_UP);
        }
        void ClickDown(GameObject go)
        {
            ResetPosition();
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_RANK_CLICK_DOWN);
        }
        /// <summary>
        /// Label taps only fire when the matching checkbox is already checked.
        /// </summary>
        public void ClickUpLabel()
        {
            if (checkBoxUp.isChecked)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_RANK_CLICK_UP);
            }
        }

        public void ClickDownLabel()
        {
            if (checkBoxDown.isChecked)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_RANK_CLICK_DOWN);
            }
        }

        public void SetDownBtnState(bool state)
        {
            checkBoxDown.gameObject.SetActive(state);
        }

        public void ClickBackBtn()
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_RANK_CLICK_CLOSE);
        }

        /// <summary>
        /// Only one box is written: true checks the up box and false unchecks the down box. The
        /// other box is left as it was.
        /// </summary>
        public void CheckBoxShow(bool isUp)
        {
            if (isUp)
            {
                checkBoxUp.isChecked = isUp;
            }
            else
            {
                checkBoxDown.isChecked = isUp;
            }
        }

        public void ShowMyRank(LadderRankModelNode data)
        {
            m_MyRankView.ShowRank(data);
        }

        public void ResetPosition()
        {
            m_RankDataView.ViewReset();
        }
        void OnRankDataViewCellClicked(int cellIndex, int dataIndex, string message)
        {
            // The data index, not the cell index, is forwarded, because the controller uses it to
            // fetch the entry from the rank model.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_RANK_DATAVIEW_CELL_CLICKED, dataIndex);
        }
        public void ShowAvatar(RoleInfo roleInfo, RoleInfo roleInfoCouple)
        {
            // The previous role group is deleted before new roles are created, so each selection
            // leaves one avatar set linked to the render show.
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);

            m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRoles(roleInfo, roleInfoCouple, roleShowRule, true, false);
            RoleShowHelper.Link(m_RoleGroup, rankPanelRenderShow, null);
        }
    }
