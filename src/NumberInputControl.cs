/*
 * Drives the number-pad dialog's life cycle and routes its button events to the caller's
 * callbacks. ShowNumberInputDlg stores the callbacks, position and layer, then loads the prefab
 * once and instantiates it. The view's Awake raises the open event, after which OnInitView places
 * the view and sets its layer. On OK, the OK callback runs, all three callbacks are cleared and
 * the view is destroyed.
 */
using System;
using UnityEngine;

public class NumberInputControl : BaseViewControl<NumberInputView>
{
    private const string Default_Layer = "Notice";
    private NumberInputControl.BtnNumberClick m_BtnNumberClick;
    private NumberInputControl.BtnDeleteClick m_BtnDeleteClick;
    private NumberInputControl.BtnOkClick m_BtnOkClick;
    /// <summary>
    /// Set when a load starts and cleared by UnloadPanelRes and Reset, so only one load is
    /// requested until the dialog closes.
    /// </summary>
    private bool isLoad;

    private int count = 1;
    public delegate void BtnNumberClick(string str = "");
    public delegate void BtnDeleteClick();
    public delegate void BtnOkClick();
    private Vector3 m_Pos = Vector3.zero;
    private string m_LayerName = Default_Layer;
    public NumberInputControl()
        : base()
    {
    }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.NUMBERINPUT_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.NUMBERINPUT_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.NUMBERINPUT_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.NUMBERINPUT_VIEW_NUMBERCLICK, OnNumberClicked);
        AddSingleViewEvent(GameEvent.NUMBERINPUT_VIEW_DELETE, OnDeleteClicked);
        AddSingleViewEvent(GameEvent.NUMBERINPUT_VIEW_SetMaxValue, OnSetMaxValue);
        AddSingleViewEvent(GameEvent.NUMBERINPUT_VIEW_OKCLICK, OnOkClick);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            acn.SetPos(m_Pos);
            // An empty layer name from the caller is replaced by the default before it is applied.
            if (m_LayerName == string.Empty)
            {
                m_LayerName = Default_Layer;
            }
            acn.SetLayer(m_LayerName);
        }
        else
        {
            LogManager.instance.DebugLogError("NumberInput View Missing!");
        }
    }



    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        isLoad = false;
        m_Pos = Vector3.zero;
        m_LayerName = Default_Layer;
        AssetManager<GameObject>.instance.Unload("DialogPrefabs/NumberInput/NumberInputDialog", "NumberInputDialog", OnDlgLoadFinish);
    }

    private void OnNumberClicked(params object[] objs)
    {
        // The digit reported is the clicked button's position in the view's array, so the first
        // button gives "0" and the fourth gives "3". A button that is not in the array reports
        // nothing.
        int index = Array.IndexOf((UIButtonMessage[])objs[0], (UIButtonMessage)objs[1]);
        if (index != -1 && this.m_BtnNumberClick != null)
        {
            this.m_BtnNumberClick(index.ToString());
        }

    }
    private void OnDeleteClicked(params object[] objs)
    {
        if (m_BtnDeleteClick != null)
        {

            this.m_BtnDeleteClick();
        }
    }
    private void OnSetMaxValue(params object[] objs)
    {
        count = ((int)objs[0]);
    }
    private void OnOkClick(params object[] objs)
    {
        if (this.m_BtnOkClick != null)
        {
            m_BtnOkClick();
            // The callbacks are cleared after the OK callback runs, so a later dialog cannot fire
            // the old ones. The view is unloaded even when no OK callback was set.
            m_BtnOkClick = null;
            m_BtnNumberClick = null;
            m_BtnDeleteClick = null;
        }

        UnloadPanelRes();

    }
    /// <summary>
    /// 弹出数字输入框
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="layerName"></param>
    /// <param name="okCallBack"></param>
    /// <param name="deleteCallBack"></param>
    /// <param name="numberClickCallBack"></param>
    public void ShowNumberInputDlg(Vector3 pos, string layerName, NumberInputControl.BtnOkClick okCallBack = null, NumberInputControl.BtnDeleteClick deleteCallBack = null, NumberInputControl.BtnNumberClick numberClickCallBack = null)
    {
        // While a view exists, the call only logs an error, so the callbacks of an open dialog are
        // never replaced.
        if (acn == null)
        {
            m_BtnNumberClick = numberClickCallBack;
            m_BtnDeleteClick = deleteCallBack;
            m_BtnOkClick = okCallBack;
            m_Pos = pos;
            m_LayerName = layerName;
            LoadNumberInputDlg();
        }
        else
        {
            LogManager.instance.DebugLogError("numberInput Already Exist!");
        }
    }
    private void LoadNumberInputDlg()
    {
        if (isLoad)
            return;
        isLoad = true;

        AssetManager<GameObject>.instance.folder = "Data";
        AssetManager<GameObject>.instance.LoadAsset(AssetUpdate.instance, "DialogPrefabs/NumberInput/NumberInputDialog", "NumberInputDialog", OnDlgLoadFinish);
    }

    private void OnDlgLoadFinish(GameObject asset, params object[] objs)
    {
        // The returned object is not kept. The new view's Awake raises the open event that hands
        // it to the control.
        GameObject.Instantiate(asset);
    }
    private void UnloadPanelRes()
    {

        isLoad = false;
        if (acn != null)
        {
            // Destroying the view runs its OnDestroy, which raises the close event.
            GameObject.DestroyImmediate(acn.gameObject);
        }
    }

}
