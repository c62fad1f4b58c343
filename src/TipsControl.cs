/*
 * Shows one item or text tip at a time. ShowTips stores the text, style, layer and callback, picks
 * the normal or avatar prefab bundle by style, and loads it. Instantiating the prefab lets the
 * view raise TIPS_VIEW_OPEN, which this control listens for, and OnInitView pushes the stored
 * content into the view once it exists. A button click runs the stored callback once with m_Params
 * and destroys the view. The same teardown, without the callback, happens when PopupMask reports a
 * selection.
 */
using UnityEngine;

public class TipsControl : BaseViewControl<TipsView>
{
    public delegate void TipsBtnClick(string what);

    public const string Default_Layer = "2D";

    private const string AssetFolder = "Data";
    private const string BundleNameNormal = "Tips/Tips";
    private const string AssetNameNormal = "Tips";
    private const string BundleNameAvatar = "Tips/TipsAvatar";
    private const string AssetNameAvatar = "TipsAvatar";
    /// <summary>
    /// Public so TipsSystem's event accessors can add and remove handlers, but ShowTips assigns it
    /// outright and replaces anything added earlier.
    /// </summary>
    public TipsBtnClick m_BtnClick;

    private int m_ItemCode;
    private string m_Name;
    private string m_Tips;
    private string m_Params;
    private string m_LayerName;
    private string m_BtnText;
    private TipsStyle m_TipsStyle;
    private float m_depth;
    private bool m_OnClick;

    /// <summary>
    /// Remembered between calls so Reset unloads the same bundle and asset that were last loaded.
    /// </summary>
    private string BundleName = BundleNameNormal;
    private string AssetName = AssetNameNormal;

    protected override void OnInit()
    {
        SetActive(true);
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.TIPS_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.TIPS_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.TIPS_CLICK, OnBtnClick);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            SetContent();
        }
        else 
        {
            Singleton<LogManager>.instance.DebugLogError("Tips View Missing!");
        }
        
    }

    protected override void OnUpdate()
    {
        if (acn != null)
        { 
            // Teardown on a PopupMask selection skips m_BtnClick, so the callback and m_Params
            // stay set until the next ShowTips or Reset.
            if(PopupMask.selected)
            {
                ResetPopupMask();                    
                UnloadPanelRes();
            }
        }
    }
    public override void Reset()
    {
        Singleton<AssetManager<GameObject>>.instance.Unload(BundleName, AssetName, OnLoadFinish);
        m_Params = null;
    }
    public void ShowTips(string name, string content, string layerName, string btnText, TipsStyle tipsStyle, TipsBtnClick tipsCallBack, int itemCode, float depth)
    {                     
        // While a view exists the request is logged and dropped rather than queued.
        if (acn == null)
        {
            m_Name = name;
            m_Tips = content;
            m_LayerName = layerName;
            m_BtnText = btnText;

            m_BtnClick = tipsCallBack;
            m_TipsStyle = tipsStyle;
            m_ItemCode = itemCode;
            m_depth = depth;

            if (m_TipsStyle == TipsStyle.Avatar)
            {
                BundleName = BundleNameAvatar;
                AssetName = AssetNameAvatar;
            }
            else
            {
                BundleName = BundleNameNormal;
                AssetName = AssetNameNormal;
            }

            LoadAsset();

        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("NoticeDlg Already Exist!");
        }
    }

    public void SetParams(string what)
    {
        m_Params = what;
    }
    private void LoadAsset()
    {
        // The folder is a shared setting on the AssetManager singleton, so it is set again before
        // every load.
        AssetManager<GameObject>.instance.folder = AssetFolder;
        AssetManager<GameObject>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, BundleName, AssetName, OnLoadFinish);
    }

    private void SetContent()
    {
        if (acn != null)
        {
            acn.SetType(m_TipsStyle, m_BtnText);

            if (m_TipsStyle == TipsStyle.Avatar)
            {
                acn.SetContent(m_ItemCode, m_Name, m_Tips);
            }
            else
            {
                acn.SetContent(m_Name, m_Tips);
            }

            acn.SetLayer(m_LayerName, m_depth);
        }
    }

    private void OnLoadFinish(GameObject asset, params object[] objs)
    {
        GameObject obj = GameObject.Instantiate(asset) as GameObject;       
    }

    private void OnBtnClick(params object[] objs)
    {      
        ResetPopupMask();
        // The callback is cleared after its one call, so a second click event cannot run it again.
        if (m_BtnClick != null)
        {
            m_BtnClick(m_Params);
            m_BtnClick = null;
        }
        UnloadPanelRes();        
    }

    private void ResetPopupMask()
    {
        acn.ResetPopupMask();
    }

    private void UnloadPanelRes()
    {
        // DestroyImmediate makes the view's OnDestroy run now, which raises TIPS_VIEW_CLOSE.
        if (acn != null)
        {
            GameObject.DestroyImmediate(acn.gameObject);
        }
    }
}
