/*
 * Unity view for the effect bag grid that reaches the rest of the game only through global
 * GameEvent triggers. Start hooks OnSelectItem to the grid's selection and announces the view as
 * open; OnDestroy unhooks it and announces the close, so the two must stay paired. The toggle
 * handlers report a display type only when their toggle turns on. The controller answers through
 * RefreshItemList, which pushes a list of item codes into the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectBagView : BaseView {
    [SerializeField]
    private UIPanel m_Panel;
    [SerializeField]
    private UIDraggablePanel m_DraggablePanel;
    [SerializeField]
    private UILabel m_TishiText;
    [SerializeField]
    private Vector4[] m_DataViewClipping;
    [SerializeField]
    private Vector3 m_DataViewPos;
    [SerializeField]
    private GridIntContents m_GridIntContents;
    /// <summary>
    /// Flipped on every UnfoldBag call and used as an index into m_DataViewClipping (0 when false,
    /// 1 when true), so that array needs at least two entries.
    /// </summary>
    private bool active;
    private void Start() {
        m_GridIntContents.resourceGrid.ItemSelected += OnSelectItem;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTBAG_VIEW_OPEN, this);
    }

    /// <summary>
    /// Hides the panel; UnfoldBag is what makes it visible again.
    /// </summary>
    void SetFalseOfBg() {
        m_Panel.gameObject.SetActive(false);
    }
    /// <summary>
    /// The panel is repositioned, clipped and scrolled back before the list refresh is requested,
    /// and only then shown, so the refreshed cells land in the new clip area.
    /// </summary>
    void UnfoldBag() {
        active = !active;
        int iActive = active ? 1 : 0;
        m_Panel.transform.localPosition = m_DataViewPos;
        m_Panel.clipRange = m_DataViewClipping[iActive];
        m_DraggablePanel.ResetPosition();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTBAG_REFRESH_ITEMLIST);
        m_Panel.gameObject.SetActive(true);
    }

    void OnDestroy() {
        m_GridIntContents.resourceGrid.ItemSelected -= OnSelectItem;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTBAG_VIEW_CLOSE);
    }

    /// <summary>
    /// The hint label shows only for a non-null empty list. A changed count resets the grid and
    /// sets refreshCount; the same count, or a null list, keeps the cells and only redraws them.
    /// </summary>
    public void RefreshItemList(List<int> itemList) {
        m_TishiText.gameObject.SetActive(itemList != null && itemList.Count == 0 ? true : false);
        if (itemList != null && itemList.Count != m_GridIntContents.intContents.Count) {
            m_GridIntContents.intContents = itemList;
            m_GridIntContents.resourceGrid.Reset();
            m_GridIntContents.resourceGrid.refreshCount = itemList.Count;
        }
        else {
            m_GridIntContents.intContents = itemList;
            m_GridIntContents.resourceGrid.RefreshCells();
        }
    }
    /// <summary>
    /// Forwards the cell's content, an item code, as the payload of EFFECTBAG_SELECT_ITEM.
    /// </summary>
    private void OnSelectItem(object content, Transform trans) {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTBAG_SELECT_ITEM, content);
    }

    /// <summary>
    /// Only the switch-on call raises an event; a false call does nothing, and the same holds for
    /// the other toggle handlers below.
    /// </summary>
    void OnHairCheck(bool check) {
        if (check) {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTBAG_TYPEBTN_CLICK, DisplayType.Hair);
        }
    }
    void OnCoatCheck(bool check) {
        if (check) {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTBAG_TYPEBTN_CLICK, DisplayType.Coat);
        }
    }
    void OnPantsCheck(bool check) {
        if (check) {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTBAG_TYPEBTN_CLICK, DisplayType.Pants);
        }
    }
    void OnShoeCheck(bool check) {
        if (check) {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTBAG_TYPEBTN_CLICK, DisplayType.Shoes);
        }
    }
    void OnEffectCheck(bool check) {
        if (check) {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTBAG_TYPEBTN_CLICK, DisplayType.Effect);
        }
    }
    void OnDecorationCheck(bool check) {
        if (check) {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTBAG_TYPEBTN_CLICK, DisplayType.Decoration);
        }
    }
    void OnAllCheck(bool check) {
        if (check) {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.EFFECTBAG_TYPEBTN_CLICK,DisplayType.All);
        }
    }
}
