/*
 * Shows pending super-group applications in a data view and turns row actions into GameEvents for
 * SuperGroupApplyControl. That controller calls back InitDataView and RefreshWidget.
 */
using UnityEngine;

public class SuperGroupApplyView : BaseView
{
    [SerializeField]
    UIDataView          m_DataView;
    [SerializeField]
    UIChangeButton      m_ApplyAll;
    [SerializeField]
    UIChangeButton      m_RemoveAll;
    

    void OnEnable()
    {
        m_DataView.ItemSelected += OnItemSelect;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPAPPLY_VIEW_OPEN, this);
    }

    void OnDisable()
    {
        m_DataView.ItemSelected -= OnItemSelect;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPAPPLY_VIEW_CLOSE);
    }

    public void InitDataView(SuperGroupApplyInfoCollection applyData)
    {
        m_DataView.DataCollection = applyData;
    }

    void OnItemSelect(int cellIndex, int dataIndex, string message)
    {
        byte oper = 0;
        // Only the exact message "Agree" maps to operation 0; any other message, including null,
        // becomes 1.
        if (message == "Agree")
        {
            oper = 0;
        }
        else 
        {
            oper = 1;
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPAPPLY_OPER_CLICK, dataIndex, oper);        
    }


    public void RefreshWidget(bool full, bool hasApply)
    {
        // Agree-all needs free room and at least one application, while remove-all needs only an
        // application. For example, a full list with pending applications enables remove-all
        // alone.
        m_ApplyAll.isEnabled = !full && hasApply;
        m_RemoveAll.isEnabled = hasApply;
    }

    void OnAllAgreeClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPAPPLY_OPER_All_AGREE_CLICK);
    }

    void OnAllDeleteClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPAPPLY_OPER_All_DELETE_CLICK);
    }
}
