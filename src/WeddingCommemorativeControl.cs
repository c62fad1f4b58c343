/*
 * Drives the wedding commemorative list. The view announces itself through open and close events.
 * On init this control clears the stored records, requests the first page and binds the resulting
 * model. Later page requests and server replies arrive as events that rebuild the model from
 * WeddingCommemorativeData and refresh the view. CommemorativeInfo is the row record the view
 * binds to, and CommemorativeModel is its collection keyed by row index.
 */
using UnityEngine;

/// <summary>
/// Row record. The properties only read the fields, which
/// WeddingCommemorativeData.GetWeddingCommemorativeData fills directly, and m_index holds the row's
/// position in the list.
/// </summary>
public class CommemorativeInfo
{
    public int m_index;
    public string m_MasterName;
    public string m_CoupleName;
    public string m_WeddingDate;
    public string m_Blessing;

    public string SetMasterName
    {
        get { return m_MasterName; }
    }

    public string SetCoupleName
    {
        get { return m_CoupleName; }
    }

    public string SetWeddingDate
    {
        get { return m_WeddingDate; }
    }

    public string SetBlessing
    {
        get { return m_Blessing; }
    }
}

public class CommemorativeModel : DataCollection<CommemorativeInfo,int>
{

}

public class WeddingCommemorativeControl : BaseViewControl<WeddingCommemorativeView>
{
    protected override void OnInit()
    {

    }
    protected override void AddEvent()
    {

        AddOpenViewEvent(GameEvent.WEDDINGCOMMEMORATIVE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.WEDDINGCOMMEMORATIVE_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.WEDDINGCOMMEMORATIVE_GETDATA, GetCommemorativeData);
        AddSingleViewEvent(GameEvent.WEDDINGCOMMEMORATIVE_ON_GETDATA_FINISHED, OnGetCommemorativeDataFinished);
    }

    /// <summary>
    /// Runs only with a view attached. Stale records are cleared before page 0 is requested, so the
    /// model built next holds no rows from an earlier session.
    /// </summary>
    protected override void OnInitView(params object[] objs)
    {
        if(acn != null)
        {
            DataShortcut.M_WeddingCommemorativeData.ClearWeddingCommemorativeData();
            GetCommemorativeData(0);
            CommemorativeModel commemorativemodel = DataShortcut.M_WeddingCommemorativeData.GetWeddingCommemorativeData();
            acn.RefreshDataView(commemorativemodel);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("WeddingCommemorative View Missing!");
        }
    }
    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {

    }

    private void GetCommemorativeData(params object[] objs)
    {
        // The page number must arrive as a boxed int in the first argument. The view sends current
        // page + 1 here once the list is scrolled far enough.
        int currentpage = (int)objs[0];

        LoversMessage.MR_CHECK_RECORD_REQ(currentpage);
    }

    private void OnGetCommemorativeDataFinished(params object[] objs)
    {
        // A result of 0 means success. Any other value leaves the view untouched and shows a
        // prompt instead.
        int ret = (int)objs[0];
        if (ret == 0)
        {
            CommemorativeModel commemorativemodel = DataShortcut.M_WeddingCommemorativeData.GetWeddingCommemorativeData();

            if (acn != null)
            {
                acn.RefreshDataView(commemorativemodel);
            }
        }
        else
        {

            PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_36, -250);
        }
    }
}
