/*
 * Shows per-slot chat bubbles and a head frame with an effect prefab. A bubble index selects
 * matching entries of m_QiPao, m_QiPao_Di and m_nguiHtml. The backing sprite is the icon name plus
 * "d", and the text colour comes from DressUpColorModel keyed by the icon. Awake and OnDestroy
 * fire the open and close events.
 */
using UnityEngine;

public class DressUpSpecificView : BaseView
{
    [SerializeField]
    float Y_Offset = 8.1f;

    [SerializeField]
    float X_Offset = 5;
    [SerializeField]
    UISprite[] m_QiPao;
    [SerializeField]
    UISprite[] m_QiPao_Di;
    [SerializeField]
    NGUIHTML[] m_nguiHtml;
    [SerializeField]
    UISprite m_HeadFrame;

    private ObjectCreateControl esControl;

    void Awake()
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.DRESSUPSPECIFIC_VIEW_OPEN, this);    
    }

    void OnDestroy()
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.DRESSUPSPECIFIC_VIEW_CLOSE);
    }

    public void UpdateChatBubble(int index, string icon)
    {
        // Only m_QiPao_Di's length is checked, so m_QiPao and m_nguiHtml need at least as many
        // entries.
        if (m_QiPao_Di.Length > index)
        {
            m_QiPao[index].spriteName = icon;
            m_QiPao_Di[index].spriteName = icon + "d";
            // A custom bubble backing sits at the serialized offsets, while the default backing
            // sits at (0, 2).
            m_QiPao_Di[index].transform.localPosition = new Vector3(X_Offset, Y_Offset, 0);
            m_nguiHtml[index].fontColor = Singleton<DressUpColorModel>.instance.GetColor(icon);
        }
    }

    public void SetDefaultBubble(int index)
    {
        if (m_QiPao_Di.Length > index)
        {
            m_QiPao[index].spriteName = "default";
            m_QiPao_Di[index].spriteName = "defaultd";
            m_QiPao_Di[index].transform.localPosition = new Vector3(0, 2.0f, 0);
            // Key "0" picks the default text colour, which falls back to white when absent.
            m_nguiHtml[index].fontColor = Singleton<DressUpColorModel>.instance.GetColor("0");
        }
    }

    public void HideEffect(bool isshow) {
        if (esControl != null && esControl.m_Go != null) {
            esControl.m_Go.SetActive(isshow);
        }
    }

    public void UpdateHeadFrame(string icon)
    {
       m_HeadFrame.spriteName = icon;
       LoadHeadFrameEffect(icon);
    }

    private void LoadHeadFrameEffect(string icon)
    {
        // The old effect is always unloaded first, so "0" clears the effect and loads nothing.
        UnLoadHeadFrame();
        if (icon == "0") {
            return;
        }
        string l_EffectName = "xiangkuang_" + icon;
        esControl = Singleton<ObjectCreateSystem>.instance.Play(l_EffectName, "EffectPrefab/DressUp",m_HeadFrame.transform,
                                                               0f, OnLoadFinsh);
    }

    private void OnLoadFinsh(GameObject asset, params object[] objs)
    {
        if (asset) {
            // The effect sits at local z 30 with rotation reset, and its EffectLayout size is set
            // to 150.
            asset.transform.localPosition = new Vector3(0, 0, 30);
            asset.transform.localEulerAngles = Vector3.zero;
            EffectLayout effect = asset.GetComponentInChildren<EffectLayout>();
            effect.InitialSize = 150;
        }
    }

    public void UnLoadHeadFrame()
    {
        Singleton<ObjectCreateSystem>.instance.UnLoad(esControl);
        esControl = null;
    }
}
