/*
 * Drives the shop's category filter in one of two layouts, chosen by whether m_BtnAll is assigned.
 * Without it, m_ButtonSelection opens a popup panel of category buttons; with it, a row of tab
 * buttons switches indicator objects directly. Handlers never filter anything themselves: they
 * only trigger GameEvent events on the shared GameEventControl singleton, with FILTER_CONFIRM
 * following a completed choice. OnEnable and OnDisable add and remove the same click handlers and
 * announce the view opening and closing. The popup panel is registered with PopupMask, and a
 * per-frame coroutine closes it once PopupMask reports a selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopFilterSingleSelectionView :BaseView
{
    /// <summary>
    /// Category buttons inside the popup panel. All twelve are subscribed without a null check, so
    /// each must be assigned in every layout.
    /// </summary>
    [SerializeField]
    UIEventListener m_ButtonAll;
    [SerializeField]
    UIEventListener m_ButtonCloth;
    [SerializeField]
    UIEventListener m_ButtonHair;
    [SerializeField]
    UIEventListener m_ButtonCoat;
    [SerializeField]
    UIEventListener m_ButtonPants;
    [SerializeField]
    UIEventListener m_ButtonShoes;
    [SerializeField]
    UIEventListener m_ButtonDecotation;
    [SerializeField]
    UIEventListener m_ButtonRider;
    [SerializeField]
    UIEventListener m_ButtonWings;
    [SerializeField]
    UIEventListener m_ButtonAccessory;
    [SerializeField]
    UIEventListener m_ButtonFace;
    [SerializeField]
    UIEventListener m_ButtonProp;

    /// <summary>
    /// Each popup category handler rewrites the spriteName of these two sprites with a pair of
    /// names for that category, so the selector shows the current choice.
    /// </summary>
    [SerializeField]
    UISprite m_SpriteSelectionCheck;
    [SerializeField]
    UISprite m_SpriteSelectionUnCheck;
    /// <summary>
    /// Marker for the combined selection tab. HighLightBtnSelection turns it on, and TabSwitch
    /// shows it only for TabType.All.
    /// </summary>
    [SerializeField]
    GameObject m_ObjSelection;

    /// <summary>
    /// Indicator objects, one for each TabType value after All. TabSwitch activates at most one of
    /// them, and any left unassigned are skipped.
    /// </summary>
    [SerializeField]
    GameObject m_ObjNotForSale;
    [SerializeField]
    GameObject m_ObjDiscount;
    [SerializeField]
    GameObject m_ObjHair;
    [SerializeField]
    GameObject m_ObjCloth;
    [SerializeField]
    GameObject m_ObjCoat;
    [SerializeField]
    GameObject m_ObjPants;
    [SerializeField]
    GameObject m_ObjShoes;
    [SerializeField]
    GameObject m_ObjDecoration;
    [SerializeField]
    GameObject m_ObjMaterial;

    /// <summary>
    /// Opens the popup panel. It is subscribed only when m_BtnAll is null, which is how this view
    /// tells the popup layout from the tab layout.
    /// </summary>
    [SerializeField]
    UIEventListener m_ButtonSelection;
    [SerializeField]
    UIEventListener m_ButtonNotForSale;
    [SerializeField]
    UIEventListener m_ButtonDiscount;
    /// <summary>
    /// Tab buttons, each optional. A click triggers its category event, switches the indicators
    /// with TabSwitch, then triggers FILTER_CONFIRM.
    /// </summary>
    [SerializeField]
    UIEventListener m_BtnAll;
    [SerializeField]
    UIEventListener m_BtnHair;
    [SerializeField]
    UIEventListener m_BtnCloth;
    [SerializeField]
    UIEventListener m_BtnCoat;
    [SerializeField]
    UIEventListener m_BtnPants;
    [SerializeField]
    UIEventListener m_BtnShoes;
    [SerializeField]
    UIEventListener m_BtnDecoration;
    [SerializeField]
    UIEventListener m_BtnMaterial;

    [SerializeField]
	UIEventListener m_ButtonEffect;

	/// <summary>
	/// Popup panel holding the category buttons. ShowPanelFilter and HidePanelFilter use it without
	/// a null check, so it must be assigned.
	/// </summary>
	[SerializeField]
    GameObject m_ObjPanelFilter;
	/// <summary>
	/// Handlers are added on every enable and removed in OnDisable. Without that removal, a second
	/// enable would add each delegate again and one click would run its handler twice.
	/// </summary>
	void OnEnable()
    {
        // m_ButtonSelection belongs only to the popup layout, so it is subscribed only when there
        // are no tab buttons. OnDisable repeats this exact test so the add and remove stay paired.
        if(m_BtnAll==null)
        {
            m_ButtonSelection.onClick += OnCheckBoxSelectionClick;
        }
        if(m_ButtonDiscount!=null)
        {
            m_ButtonDiscount.onClick += OnCheckBoxDiscountClick;
        }
        if(m_ButtonNotForSale!=null)
        {
            m_ButtonNotForSale.onClick += OnCheckBoxNotForSaleClick;
        }
        if(m_BtnAll!=null)
        {
            m_BtnAll.onClick += OnCheckBoxAllClick;
        }

        if (m_BtnHair != null)
        {
            m_BtnHair.onClick += OnCheckBoxHairClick;
        }

        if (m_BtnCloth != null)
        {
            m_BtnCloth.onClick += OnCheckBoxClothClick;
        }

        if (m_BtnCoat != null)
        {
            m_BtnCoat.onClick += OnCheckBoxCoatClick;
        }

        if (m_BtnPants != null)
        {
            m_BtnPants.onClick += OnCheckBoxPantsClick;
        }

        if (m_BtnShoes != null)
        {
            m_BtnShoes.onClick += OnCheckBoxShoesClick;
        }

        if (m_BtnDecoration != null)
        {
            m_BtnDecoration.onClick += OnCheckBoxDecorationClick;
        }

        if (m_BtnMaterial != null)
        {
            m_BtnMaterial.onClick += OnCheckBoxMaterialClick;
        }

        m_ButtonAll.onClick += OnCheckBoxAll;
        m_ButtonCloth.onClick += OnCheckBoxCloth;
        m_ButtonHair.onClick += OnCheckBoxHair;
        m_ButtonCoat.onClick += OnCheckBoxCoat;
        m_ButtonPants.onClick += OnCheckBoxPants;
        m_ButtonShoes.onClick += OnCheckBoxShoes;
        m_ButtonDecotation.onClick += OnCheckBoxDecoration;
        m_ButtonRider.onClick += OnCheckBoxRider;
        m_ButtonWings.onClick += OnCheckBoxWings;
        m_ButtonAccessory.onClick += OnCheckBoxAccessory;
        m_ButtonFace.onClick += OnCheckBoxFace;
        m_ButtonProp.onClick += OnCheckBoxProp;
        // The effect button is optional, so its handler is added and removed only when assigned.
        if (m_ButtonEffect != null)
        {
            m_ButtonEffect.onClick += OnCheckBoxEffect;
        }
        // The open event passes this view as its single argument, while the close event in
        // OnDisable passes an empty array.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERSINGLESELECTION_VIEW_OPEN, new object[] { this });
	 }


	/// <summary>
	/// Announces the close first, then removes every handler OnEnable added, under the same null
	/// checks. If these checks drift from those in OnEnable, a handler can stay subscribed after
	/// the view is disabled.
	/// </summary>
	void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERSINGLESELECTION_VIEW_CLOSE, new object[] { });
        if (m_BtnAll == null)
        {
            m_ButtonSelection.onClick -= OnCheckBoxSelectionClick;
        }
        if (m_ButtonDiscount != null)
        {
            m_ButtonDiscount.onClick -= OnCheckBoxDiscountClick;
        }
        if (m_ButtonNotForSale != null)
        {
            m_ButtonNotForSale.onClick -= OnCheckBoxNotForSaleClick;
        }
        if (m_BtnAll != null)
        {
            m_BtnAll.onClick -= OnCheckBoxAllClick;
        }

        if (m_BtnHair != null)
        {
            m_BtnHair.onClick -= OnCheckBoxHairClick;
        }

        if (m_BtnCloth != null)
        {
            m_BtnCloth.onClick -= OnCheckBoxClothClick;
        }

        if (m_BtnCoat != null)
        {
            m_BtnCoat.onClick -= OnCheckBoxCoatClick;
        }

        if (m_BtnPants != null)
        {
            m_BtnPants.onClick -= OnCheckBoxPantsClick;
        }

        if (m_BtnShoes != null)
        {
            m_BtnShoes.onClick -= OnCheckBoxShoesClick;
        }

        if (m_BtnDecoration != null)
        {
            m_BtnDecoration.onClick -= OnCheckBoxDecorationClick;
        }

        if (m_BtnMaterial != null)
        {
            m_BtnMaterial.onClick -= OnCheckBoxMaterialClick;
        }
        m_ButtonAll.onClick -= OnCheckBoxAll;
        m_ButtonCloth.onClick -= OnCheckBoxCloth;
        m_ButtonHair.onClick -= OnCheckBoxHair;
        m_ButtonCoat.onClick -= OnCheckBoxCoat;
        m_ButtonPants.onClick -= OnCheckBoxPants;
        m_ButtonShoes.onClick -= OnCheckBoxShoes;
        m_ButtonDecotation.onClick -= OnCheckBoxDecoration;
        m_ButtonRider.onClick -= OnCheckBoxRider;
        m_ButtonWings.onClick -= OnCheckBoxWings;
        m_ButtonAccessory.onClick -= OnCheckBoxAccessory;
        m_ButtonFace.onClick -= OnCheckBoxFace;
        m_ButtonProp.onClick -= OnCheckBoxProp;
        if (m_ButtonEffect != null)
        {
            m_ButtonEffect.onClick -= OnCheckBoxEffect;
        }
    }

    /// <summary>
    /// Returns to the unfiltered state. OnCheckBoxAll runs with its default null argument,
    /// resetting the selector sprites and closing the panel if it is open. In the popup layout,
    /// FILTER_CONFIRM is sent only if the panel was open; in the tab layout it is also selected as
    /// TabType.All and confirmed explicitly.
    /// </summary>
    public void ResetView()
    {
        OnCheckBoxAll();
        if (m_BtnAll != null)
        {
            TabSwitch(TabType.All);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
        }
    }

    /// <summary>
    /// In the popup layout this button only opens the panel. The category itself is chosen by the
    /// buttons inside it.
    /// </summary>
    void OnCheckBoxSelectionClick(GameObject obj)
    {
        ShowPanelFilter();
    }

    /// <summary>
    /// Tab handlers share one order: category event, indicator switch, FILTER_CONFIRM. Listeners
    /// therefore receive the new category before the confirm arrives.
    /// </summary>
    void OnCheckBoxNotForSaleClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTNOTFORSALE_CLICK);
        TabSwitch(TabType.NotForSale);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
    }

    void OnCheckBoxDiscountClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTDISCOUNT_CLICK);
        TabSwitch(TabType.Discount);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
    }

    /// <summary>
    /// Unlike the popup's OnCheckBoxAll, this tab handler does not trigger SHOP_PRODUCTALL_CLICK.
    /// </summary>
    void OnCheckBoxAllClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPEALL_CLICK);
        TabSwitch(TabType.All);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
    }

    /// <summary>
    /// Hair, Coat, Pants and Shoes share SHOPFILTERITEMTYPE_CLICK with a FilterType argument. All,
    /// Cloth, Decoration and Material each trigger their own event with no argument.
    /// </summary>
    void OnCheckBoxHairClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, FilterType.HAIR);
        TabSwitch(TabType.Hair);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
    }

    void OnCheckBoxClothClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPECLOTH_CLICK);
        TabSwitch(TabType.Cloth);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
    }

    void OnCheckBoxCoatClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, FilterType.COAT);
        TabSwitch(TabType.Coat);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
    }

    void OnCheckBoxPantsClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, FilterType.PANTS);
        TabSwitch(TabType.Pants);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
    }

    void OnCheckBoxShoesClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, FilterType.SHOES);
        TabSwitch(TabType.Shoes);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
    }

    void OnCheckBoxDecorationClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPEDECO_CLICK);
        TabSwitch(TabType.Decoration);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
    }

    void OnCheckBoxMaterialClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPEDMATERIAL_CLICK);
        TabSwitch(TabType.Material);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
    }

    /// <summary>
    /// Popup handlers follow one pattern: SHOP_PRODUCTALL_CLICK, the category event,
    /// HighLightBtnSelection, HidePanelFilter, then the selector sprite names. The null default
    /// lets ResetView call this directly, and this is the only popup handler that null-checks the
    /// two sprites.
    /// </summary>
    void OnCheckBoxAll(GameObject obj = null)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTALL_CLICK);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPEALL_CLICK);
        HighLightBtnSelection();
        HidePanelFilter();
        if (m_SpriteSelectionCheck != null)
        {
            m_SpriteSelectionCheck.spriteName = "Quanbu01";
        }
        if (m_SpriteSelectionUnCheck != null)
        {
            m_SpriteSelectionUnCheck.spriteName = "Quanbu02";
        }
    }

    /// <summary>
    /// From here on the sprites are written without a check, so both must be assigned wherever
    /// these category buttons can be clicked.
    /// </summary>
    void OnCheckBoxCloth(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTALL_CLICK);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPECLOTH_CLICK);
        HighLightBtnSelection();
        // If the panel is open, closing it here triggers FILTER_CONFIRM after both category
        // events. If the panel is already closed, no confirm is sent.
        HidePanelFilter();
        m_SpriteSelectionCheck.spriteName = "Fuzhuang";
        m_SpriteSelectionUnCheck.spriteName = "Fuzhuang2";
    }

    void OnCheckBoxHair(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTALL_CLICK);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK,FilterType.HAIR);
        HighLightBtnSelection();
        HidePanelFilter();
        m_SpriteSelectionCheck.spriteName = "Toufa";
        m_SpriteSelectionUnCheck.spriteName = "Toufa2";
    }

    void OnCheckBoxCoat(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTALL_CLICK);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK,FilterType.COAT);
        HighLightBtnSelection();
        HidePanelFilter();
        m_SpriteSelectionCheck.spriteName = "Yifu";
        m_SpriteSelectionUnCheck.spriteName = "Yifu2";
    }

    void OnCheckBoxPants(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTALL_CLICK);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK,FilterType.PANTS);
        HighLightBtnSelection();
        HidePanelFilter();
        m_SpriteSelectionCheck.spriteName = "Kuzi";
        m_SpriteSelectionUnCheck.spriteName = "Kuzi2";
    }

    void OnCheckBoxShoes(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTALL_CLICK);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK,FilterType.SHOES);
        HighLightBtnSelection();
        HidePanelFilter();
        m_SpriteSelectionCheck.spriteName = "Xiezi";
        m_SpriteSelectionUnCheck.spriteName = "Xiezi2";
    }

    void OnCheckBoxDecoration(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTALL_CLICK);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPEDECO_CLICK);
        HighLightBtnSelection();
        HidePanelFilter();
        m_SpriteSelectionCheck.spriteName = "Zhuangshi";
        m_SpriteSelectionUnCheck.spriteName = "Zhuangshi2";
    }

    /// <summary>
    /// Rider, Wings, Accessory, Face, Prop and Effect exist only in the popup, with no matching
    /// TabType value or tab button.
    /// </summary>
    void OnCheckBoxRider(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTALL_CLICK);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK,FilterType.RIDER);
        HighLightBtnSelection();
        HidePanelFilter();
        m_SpriteSelectionCheck.spriteName = "Zuoji";
        m_SpriteSelectionUnCheck.spriteName = "Zuoji2";
    }

    void OnCheckBoxWings(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTALL_CLICK);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK,FilterType.WING);
        HighLightBtnSelection();
        HidePanelFilter();
        m_SpriteSelectionCheck.spriteName = "Chibang";
        m_SpriteSelectionUnCheck.spriteName = "Chibang2";
    }

    void OnCheckBoxAccessory(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTALL_CLICK);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK,FilterType.ACCESSORY);
        HighLightBtnSelection();
        HidePanelFilter();
        m_SpriteSelectionCheck.spriteName = "Peishi";
        m_SpriteSelectionUnCheck.spriteName = "Peishi2";
    }

    void OnCheckBoxFace(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTALL_CLICK);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK,FilterType.FACE);
        HighLightBtnSelection();
        HidePanelFilter();
        m_SpriteSelectionCheck.spriteName = "Biaoqing";
        m_SpriteSelectionUnCheck.spriteName = "Biaoqing2";
    }

    void OnCheckBoxProp(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTALL_CLICK);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK,FilterType.PROP);
        HighLightBtnSelection();
        HidePanelFilter();
        m_SpriteSelectionCheck.spriteName = "Daoju";
        m_SpriteSelectionUnCheck.spriteName = "Daoju2";
    }

	/// <summary>
	/// Reached only when m_ButtonEffect is assigned. It writes the same sprite name to both
	/// sprites.
	/// </summary>
	void OnCheckBoxEffect(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTALL_CLICK);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK,FilterType.EFFECT);
        HighLightBtnSelection();
        HidePanelFilter();
		m_SpriteSelectionCheck.spriteName = "guangxiao";
        m_SpriteSelectionUnCheck.spriteName = "guangxiao";
    }

    /// <summary>
    /// Marks the selection tab after a popup choice by showing m_ObjSelection and hiding the
    /// not-for-sale and discount markers. The category indicators that TabSwitch drives are left as
    /// they are.
    /// </summary>
    void HighLightBtnSelection()
    {
        if(m_ObjSelection!=null)
        {
            m_ObjSelection.SetActive(true);
        }
        if(m_ObjNotForSale!=null)
        {
            m_ObjNotForSale.SetActive(false);
        }
        if(m_ObjDiscount!=null)
        {
            m_ObjDiscount.SetActive(false);
        }
    }

    /// <summary>
    /// The activeSelf guard stops a repeated click, while the panel is open, from adding it to
    /// PopupMask again or starting a second CheckMaskClose.
    /// </summary>
    void ShowPanelFilter()
    {
        if (!m_ObjPanelFilter.activeSelf)
        {
            m_ObjPanelFilter.SetActive(true);
            PopupMask.instance.Add(m_ObjPanelFilter.transform, string.Empty);
            PopupMask.autoCheckUp = true;
            StartCoroutine(CheckMaskClose());
        }
    }

    /// <summary>
    /// Reverses ShowPanelFilter: hides the panel, removes it from PopupMask, clears autoCheckUp and
    /// triggers FILTER_CONFIRM. When the panel is already hidden nothing happens, so the confirm is
    /// sent at most once per opening even though every category handler and CheckMaskClose call
    /// this.
    /// </summary>
    void HidePanelFilter()
    {
        if (m_ObjPanelFilter.activeSelf)
        {
            m_ObjPanelFilter.SetActive(false);
            PopupMask.instance.Remove(m_ObjPanelFilter.transform);
            PopupMask.autoCheckUp = false;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
        }
    }

    /// <summary>
    /// Waits one frame per iteration, since Unity treats a yielded plain value as a one-frame wait,
    /// until PopupMask.selected becomes true, then closes the panel. If a category button already
    /// closed it, the final call finds the panel inactive and does nothing, but the loop still runs
    /// until selected turns true.
    /// </summary>
    IEnumerator CheckMaskClose()
    {
        while(!PopupMask.selected)
        {
            yield return 1;
        }
        HidePanelFilter();
    }

    /// <summary>
    /// Sets each assigned indicator active exactly when it matches tabType, so at most one is
    /// visible afterwards. For example, TabSwitch(TabType.Coat) activates only m_ObjCoat and
    /// deactivates m_ObjSelection, m_ObjNotForSale and the rest.
    /// </summary>
    void TabSwitch(TabType tabType)
    {
        if (m_ObjSelection != null)
        {
            m_ObjSelection.SetActive(tabType == TabType.All);
        }

        if (m_ObjNotForSale != null)
        {
            m_ObjNotForSale.SetActive(tabType == TabType.NotForSale);
        }

        if (m_ObjDiscount!=null)
        {
            m_ObjDiscount.SetActive(tabType == TabType.Discount);
        }

        if (m_ObjHair != null)
        {
            m_ObjHair.SetActive(tabType == TabType.Hair);
        }

        if (m_ObjCloth!=null)
        {
            m_ObjCloth.SetActive(tabType == TabType.Cloth);
        }

        if (m_ObjCoat != null)
        {
            m_ObjCoat.SetActive(tabType == TabType.Coat);
        }

        if (m_ObjPants != null)
        {
            m_ObjPants.SetActive(tabType == TabType.Pants);
        }

        if (m_ObjShoes != null)
        {
            m_ObjShoes.SetActive(tabType == TabType.Shoes);
        }

        if (m_ObjDecoration != null)
        {
            m_ObjDecoration.SetActive(tabType == TabType.Decoration);
        }

        if (m_ObjMaterial != null)
        {
            m_ObjMaterial.SetActive(tabType == TabType.Material);
        }
    }

    /// <summary>
    /// One value per tab. All pairs with m_ObjSelection, and each other value pairs with the m_Obj
    /// field of the same name in TabSwitch.
    /// </summary>
    enum TabType
    {
        All,
        NotForSale,
        Discount,
        Hair,
        Cloth,
        Coat,
        Pants,
        Shoes,
        Decoration,
        Material
    }
}
