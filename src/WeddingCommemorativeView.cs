/*
 * Shows the commemorative list and asks for the next page while the user scrolls. Creation and
 * destruction raise the open and close events that attach the view to its control and detach it
 * again, and rows arrive through RefreshDataView.
 */
using UnityEngine;

using UDB = UIDragBase;
using BDB = ButtonDragBase;

public class WeddingCommemorativeView : BaseView
{

    [SerializeField]
    UIDataView m_dataview;
    
    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDINGCOMMEMORATIVE_VIEW_OPEN, this);

    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDINGCOMMEMORATIVE_VIEW_CLOSE);
    }

    void Start()
    {
        m_dataview.ItemTouched += this.OnItemTouched;
    }

    public void RefreshDataView(CommemorativeModel commemorativemodel)
    {
        // The first model is bound directly. Later calls pass the same instance back, so accepting
        // its changes is enough to redraw the rows.
        if (m_dataview.DataCollection == null)
        {
            m_dataview.DataCollection = commemorativemodel;            
        }
        else
        {
            commemorativemodel.AcceptChanges();
        }
    }

    private void OnItemTouched(int temp,int cellindex,string msg)
    {
        // Example: on page 2 with 10 per page the threshold is 2*10/2 = 10. Touching cell 11 or
        // later then requests page 3, provided page 2 is below the max page.
        if (cellindex > DataShortcut.M_WeddingCommemorativeData.GetCurrentPage() * DataShortcut.M_WeddingCommemorativeData.GetPrePageCount() / 2
            && DataShortcut.M_WeddingCommemorativeData.GetCurrentPage() < DataShortcut.M_WeddingCommemorativeData.GetMaxPage())
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDINGCOMMEMORATIVE_GETDATA, DataShortcut.M_WeddingCommemorativeData.GetCurrentPage()+1);
        }
    }
}
