/*
 * Prefab-side half of the tip popup. Awake attaches it under the object tagged Prompt and
 * announces it with TIPS_VIEW_OPEN. It then makes room for the button if the text overlaps it and
 * moves the panel next to the mouse. OnDestroy announces TIPS_VIEW_CLOSE. TipsControl fills the
 * view through SetType, SetContent and SetLayer, and SetLayer and ResetPopupMask register and
 * unregister it with PopupMask.
 */
using UnityEngine;

public class TipsView : BaseView
{
    [SerializeField]
    private UILabel m_TipsName;
    [SerializeField]
    private UILabel m_TipsText;
    [SerializeField]
    private UISlicedSprite m_Background;
    [SerializeField]
    private UIEventListener m_Btn;
    [SerializeField]
    private UILabel m_TipsBtnText;
    [SerializeField]
    private ResourceLoad m_ResIcon;

    private void Awake()
    {    
        m_Btn.onClick += OnBtnClick;
        GameObject promptRoot = GameObject.FindWithTag("Prompt");
        TransCache.parent = promptRoot.transform;
        TransCache.localPosition = Vector3.zero;
        TransCache.localScale = Vector3.one;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.TIPS_VIEW_OPEN, this);
        // Only when the button is visible: if the text's bottom edge sits below the button's top,
        // the button moves down by the overlap plus 4 and the background grows by the same amount.
        // For example, text min.y −50 and button max.y −40 move the button by −14 and add 14 to
        // the background.
        if (m_Btn.gameObject.activeSelf)
        {
            Bounds textBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, m_TipsText.transform);
            Bounds btnBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, m_Btn.transform);
            if (textBounds.min.y < btnBounds.max.y)
            {
                m_Btn.transform.localPosition += new Vector3(0f, textBounds.min.y - btnBounds.max.y - 4f);
                m_Background.transform.localScale += new Vector3(0f, btnBounds.max.y - textBounds.min.y + 4f);
                m_Background.MakePixelPerfect();
            }
        }
        // Anchors the corner nearest the mouse. In the left half of the viewport the panel's left
        // edge goes to the mouse so it opens rightward, otherwise its right edge; vertically the
        // bottom edge is used in the lower half and the top edge in the upper half.
        Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(transform);
        Vector3 mouse = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
        Vector3 mouseView3 = UICamera.currentCamera.ScreenToViewportPoint(Input.mousePosition);
        transform.position += new Vector3(mouseView3.x < 0.5f ? mouse.x - bounds.min.x : mouse.x - bounds.max.x,
                                            mouseView3.y < 0.5f ? mouse.y - bounds.min.y : mouse.y - bounds.max.y);
    }
    private void OnDestroy()
    {
        m_Btn.onClick -= OnBtnClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.TIPS_VIEW_CLOSE);
    }

    // CLEAR THE SELECTED OBJECT
    public void ResetPopupMask()
    {
        PopupMask.instance.Remove(TransCache);
    }
    private void UpdatePosition()
    {
    }

    public void SetType(TipsStyle style, string btnName)
    {
        // Any style other than None shows the button.
        m_Btn.gameObject.SetActive(style != TipsStyle.None);
        m_TipsBtnText.text = btnName;
    }

    public void SetContent(string name, string tips)
    {
        m_TipsName.text = name;
        m_TipsText.text = tips;
    }

    public void SetContent(int itemCode, string itemName, string tips)
    {
        // The icon loads by the item code as its resource name.
        m_ResIcon.resourceName = itemCode.ToString();
        m_TipsName.text = itemName;
        m_TipsText.text = tips;
    }

    /// <summary>
    /// Puts the view and the shared PopupMask on the same layer, replaces only the z coordinate
    /// with depth, then registers with PopupMask, which ResetPopupMask undoes.
    /// </summary>
    public void SetLayer(string layerName, float depth)
    {
        CommonUtil.ChangeLayer(TransCache, layerName);
        CommonUtil.ChangeLayer(PopupMask.instance.gameObject.transform, layerName);
        Vector3 position = TransCache.position;
        TransCache.position = new Vector3(position.x, position.y, depth);
        PopupMask.instance.Add(TransCache, string.Empty);
    }

    private void OnBtnClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.TIPS_CLICK);
    }
}
