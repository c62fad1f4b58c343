/*
 * Main shop screen view. It shows currency and ticket counts through write-only properties and
 * switches title, backgrounds and filter panels between normal, VIP and Kitty layouts. It can also
 * swap the role preview for an effect preview. Enabling and disabling subscribe or unsubscribe its
 * two buttons and raise open/close events, with open passing the view. Disabling also deletes the
 * role group. Effect prefabs load through ObjectCreateSystem into the preview node, keeping a
 * handle so the previous one can be unloaded.
 */
using System.Collections;
using UnityEngine;

public class ShopMainView : ShopBaseView
{
    [SerializeField]
    private UIEventListener buttonVIPShopDetail;
    [SerializeField]
    private UILabel labelGold;
    [SerializeField]
    private UILabel labelDiamond;
    [SerializeField]
    private UILabel labelTicketTen;
    [SerializeField]
    private UILabel labelTicketHundred;
    [SerializeField]
    private GameObject objPopMessageNode;
    [SerializeField]
    private UIEventListener btnBuyAll;
    [SerializeField]
    private UIPanel m_PanelVIPNotice;
    [SerializeField]
    private Popup m_PopupVIP;
    [SerializeField]
    private UISprite m_SpriteShopType;
    [SerializeField]
    private GameObject m_ObjNormalBG;
    [SerializeField]
    private GameObject m_ObjVIPBG;
    [SerializeField]
    private GameObject m_ObjKittyBG;
    [SerializeField]
    private GameObject m_ObjNormalFilter;
    [SerializeField]
    private GameObject m_ObjVIPFilter;
    [SerializeField]
    private GameObject m_ObjkittyFiler;
    [SerializeField]
    private GameObject m_EffectCamera;
    [SerializeField]
    private GameObject m_EffectBg;
    [SerializeField]
    private GameObject m_EffectPreview;

    private float m_MaskDepth;
    private int m_MaskLayer;
    /// <summary>
    /// Handle of the currently loaded effect, passed to UnLoad before each new load.
    /// </summary>
    private ObjectCreateControl esControl;
    private int friendListIndex = -1;

    private void OnEnable()
    {
        buttonVIPShopDetail.onClick += OnButtonVIPShopDetailClick;
        btnBuyAll.onClick += OnBtnBuyAllClick;
        friendListIndex = -1;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_MAINVIEW_OPEN, this);
    }

    private void OnDisable()
    {
        buttonVIPShopDetail.onClick -= OnButtonVIPShopDetailClick;
        btnBuyAll.onClick -= OnBtnBuyAllClick;
        DestroyRole();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_MAINVIEW_CLOSE);
    }

    /// <summary>
    /// Hides the main role avatar and render view, then shows the effect nodes before loading;
    /// CloseEffectPreview reverses these steps.
    /// </summary>
    public void ChangeEffectPreview(string icon)
    {
        m_RoleGroup.SetAvatarVisible(false, RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
        m_RenderShow.gameObject.SetActive(false);
        m_EffectPreview.SetActive(true);
        m_EffectBg.SetActive(true);
        m_EffectCamera.gameObject.SetActive(true);
        LoadEffect(icon);
    }

    private void LoadEffect(string icon)
    {
        // The previous effect is unloaded first, even when the new icon is "0", which then leaves
        // the preview empty.
        UnLoadEffect();
        if (icon == "0")
        {
            return;
        }
        string icon2 = icon;
        // OnLoadFinsh recentres the created instance under the preview node when loading finishes.
        esControl = Singleton<ObjectCreateSystem>.instance.Play(icon2, "AvatarPart/Prefabs", m_EffectPreview.transform, 0f, OnLoadFinsh);
    }

    private void OnLoadFinsh(GameObject asset, params object[] objs)
    {
        // Unity's bool conversion is false for a null or destroyed object, so a missing asset is
        // ignored.
        if ((bool)asset)
        {
            asset.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
    }

    public void UnLoadEffect()
    {
        Singleton<ObjectCreateSystem>.instance.UnLoad(esControl);
    }

    public void CloseEffectPreview()
    {
        m_EffectBg.gameObject.SetActive(false);
        m_EffectCamera.gameObject.SetActive(false);
        m_EffectPreview.SetActive(false);
        m_RenderShow.gameObject.SetActive(true);
        m_RoleGroup.SetAvatarVisible(true, RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
    }

    public bool buttonVIPShopDetailActive
    {
        set
        {
            buttonVIPShopDetail.gameObject.SetActive(value);
        }
    }

    public int goldCount
    {
        set
        {
            labelGold.text = value.ToString();
        }
    }

    public int diamondCount
    {
        set
        {
            labelDiamond.text = value.ToString();
        }
    }

    public int ticketTenCount
    {
        set
        {
            // Example: 5 shows x5.
            labelTicketTen.text = "x" + value;
        }
    }

    public int ticketHundredCount
    {
        set
        {
            labelTicketHundred.text = "x" + value;
        }
    }

    public void ShowItemDetail(int i, string detail)
    {
    }

    public void PopupMessage(string message)
    {
        PromptDlg.getInstance.init(message, new Vector3(0f, 90f, -10f), objPopMessageNode, -10, 0, "Notice");
    }

    public void PopUpNoticeDlg(string message)
    {
        // The title is empty, and PopupVIPPanel is handed to the notice system as the dialog's
        // callback.
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, message, "Notice", PopupVIPPanel);
    }

    public void PopupVIPPanel()
    {
        m_PopupVIP.Open();
    }

    public void DestroyRole()
    {
        // Deletes only when a role group exists; also called on every disable.
        if (m_RoleGroup != null)
        {
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
        }
    }

    private void OnButtonVIPShopDetailClick(GameObject obj)
    {
        // Skipped while the notice is already shown, so only one CheckMaskClose coroutine runs per
        // opening.
        if (!m_PanelVIPNotice.gameObject.activeSelf)
        {
            SetGameObjectActive(m_PanelVIPNotice.gameObject, true);
            StartCoroutine(CheckMaskClose());
        }
    }

    private void HidePanelVIPNotice()
    {
        SetGameObjectActive(m_PanelVIPNotice.gameObject, false);
    }

    private void OnResCellBtnClick(object content, Transform cell)
    {
        int num = (int)content;
    }

    /// <summary>
    /// Each of the three layout methods sets all six background and filter nodes so exactly one
    /// pair is active; only the VIP layout shows the VIP detail button.
    /// </summary>
    public void SetKittyShopUI()
    {
        m_SpriteShopType.spriteName = "KTShangCheng";
        m_ObjNormalBG.SetActive(false);
        m_ObjVIPBG.SetActive(false);
        m_ObjKittyBG.SetActive(true);
        buttonVIPShopDetailActive = false;
        m_ObjNormalFilter.SetActive(false);
        m_ObjVIPFilter.SetActive(false);
        m_ObjkittyFiler.SetActive(true);
    }

    public void SetNormalShopUI()
    {
        m_SpriteShopType.spriteName = "PuTongShangCheng";
        m_ObjNormalBG.SetActive(true);
        m_ObjVIPBG.SetActive(false);
        m_ObjKittyBG.SetActive(false);
        buttonVIPShopDetailActive = false;
        m_ObjNormalFilter.SetActive(true);
        m_ObjVIPFilter.SetActive(false);
        m_ObjkittyFiler.SetActive(false);
    }

    public void SetVIPShopUI()
    {
        m_SpriteShopType.spriteName = "VIPshopbiaoti";
        m_ObjNormalBG.SetActive(false);
        m_ObjVIPBG.SetActive(true);
        m_ObjKittyBG.SetActive(false);
        buttonVIPShopDetailActive = true;
        m_ObjNormalFilter.SetActive(false);
        m_ObjVIPFilter.SetActive(true);
        m_ObjkittyFiler.SetActive(false);
    }

    private void OnBtnBuyAllClick(GameObject obj)
    {
        // The clicked button object is passed along with the add-all-to-cart event.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_ALLADDCART_CLICK, obj);
    }

    private IEnumerator CheckMaskClose()
    {
        // Polls once per frame until PopupMask.selected becomes true, then hides the notice panel.
        while (!PopupMask.selected)
        {
            yield return 1;
        }
        HidePanelVIPNotice();
    }
}
