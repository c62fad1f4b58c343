/*
 * Base for list views whose rows are paged. Awake hooks the data view's touch, select and click
 * events to virtual handlers. Touches are broadcast with m_Obj so a controller can find the paging
 * tasks registered under that key.
 */
using UnityEngine;

public class PagingView : BaseView
{
    [SerializeField]
    protected UIBaseDataView m_DataView;
    /// <summary>
    /// Key set by the controller through SetObj. It must match the key the tasks were added under,
    /// or touches start no paging.
    /// </summary>
    protected object m_Obj;
    void Awake()
    {
        OnAwake();
    }

    protected virtual void OnAwake()
    {
        if (m_DataView != null)
        {
            m_DataView.ItemTouched += OnItemTouch;
            m_DataView.ItemSelected += OnItemSelect;
            m_DataView.ItemClicked += OnItemClick;
        }
    }


    public void Init(IDataCollection data)
    {
        m_DataView.DataCollection = data;
    }

    public void SetObj(object obj)
    {
        m_Obj = obj;
    }

    protected virtual void OnItemTouch(int cellindex, int index, string msg)
    {
        // Sends the data index; the paging tasks compare it against row counts.
        Util.SendMessage(GameEvent.FRIENDSBLOG_ITEMTOUCH, index, this, m_Obj);
    }


    protected virtual void OnItemSelect(int cellindex, int index, string msg)
    {

    }

    protected virtual void OnItemClick(int cellindex, int index, string msg)
    {

    }

    /// <summary>
    /// Toggling enabled makes Unity call the data view's OnDisable and then its OnEnable.
    /// Subclasses with enable handlers, such as IceBoxSingleView, send their open and close events
    /// again.
    /// </summary>
    public void ResetView()
    {
        m_DataView.enabled = false;
        m_DataView.enabled = true;
    }
}
