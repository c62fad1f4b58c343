/*
 * Popup listing the wedding wish items in three tabs, plus a confirmation panel for buying one. On
 * start it registers itself through WEDDING_SHOW_WISHPANEL, loads the shop data, remembers the
 * scroll panel's starting position and clip, and shows tab 2. Each tab switch stores the tab index
 * that the cells read and reloads the grid. While the confirmation panel is open the popup's
 * auto-close is turned off, and closing the panel or buying turns it back on.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeddingWishView : BaseView
{
	[SerializeField]
	private UIPanel m_draggablePanel;
	[SerializeField]
	private UILabel lblInfo;
	[SerializeField]
	private UICheckbox cbNoAgain;
    [SerializeField]
    private GridIntContents m_gridIntContents;
    WeddingData m_weddingdata;
	Vector3 m_draggablePanelPos;
	Vector4 m_draggablePanelClipping;
	[SerializeField]
	GameObject WishConfirmPanel;
	private int currentBuyProductID;
	private PopupClose _popupClose;

	void Start ()
	{
         m_weddingdata = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetWeddingData();
        Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_SHOW_WISHPANEL,this);
        m_weddingdata.InitAllMarryShopData();
		// Saved once so every tab switch can scroll back to the top.
		m_draggablePanelPos = m_draggablePanel.transform.localPosition;
		m_draggablePanelClipping = m_draggablePanel.clipRange;
		ResetDragPanelPos (2);
		_popupClose = this.GetComponent<PopupClose>();
	}

	void TabOneActivate(bool isChecked)
	{
		if(isChecked)
		{
            m_weddingdata.SetCurrnetSelectTabIndex(1);
			ResetDragPanelPos(1);
		}
	}

	void TabTwoActivate(bool isChecked)
	{
		if(isChecked)
		{
            m_weddingdata.SetCurrnetSelectTabIndex(2);
			ResetDragPanelPos(2);
		}
	}

	void TabThreeActivate(bool isChecked)
	{
		if(isChecked)
		{
            m_weddingdata.SetCurrnetSelectTabIndex(3);
			ResetDragPanelPos(3);
		}
	}
	/// <summary>
	/// The panel is moved back before the grid is reset and given the new count and item codes for
	/// the tab type.
	/// </summary>
	public void ResetDragPanelPos(int type)
	{
		m_draggablePanel.transform.localPosition = m_draggablePanelPos;
		m_draggablePanel.clipRange = m_draggablePanelClipping;
		this.m_gridIntContents.resourceGrid.Reset();
        this.m_gridIntContents.resourceGrid.refreshCount = m_weddingdata.GetDicItemCodeListCountByType(type);
        this.m_gridIntContents.intContents = m_weddingdata.GetDicItemCodeListByType(type);  		
	}
	
	public void CloseView()
	{
		SetGameObjectActive(WishConfirmPanel,false);
		PopupMask.instance.Remove (transform);
		GameObject.Destroy(gameObject);
	}

	private void CloseWishConfirmPanel()
	{
		// Writes the WishConfirm key only when the box is checked; the key's presence is what
		// makes wish cells skip this panel.
		if(cbNoAgain.isChecked && !PlayerPrefs.HasKey("WishConfirm"))
		{
			PlayerPrefs.SetInt("WishConfirm",0);
		}
		SetGameObjectActive(WishConfirmPanel,false);
		this._popupClose.popupParent.autoClose = true;
	}
	public void ShowWishConfirmPanel(string price,string type,string itemname,int pid,int blessing)
	{
		string tmpstr = UserMgr.getInstance.languageReader[LanguageKey.MARRY_SPENG_GET_FLOWER];

		// The language text takes price, currency name, item name and blessing as arguments 0 to
		// 3.
		lblInfo.text = string.Format(tmpstr,price,type,itemname,blessing);
		currentBuyProductID = pid;
		SetGameObjectActive(WishConfirmPanel,true);

		// Fetched here too in case this runs before Start.
		if(this._popupClose == null)
		{
			this._popupClose = this.GetComponent<PopupClose>();
		}
		this._popupClose.popupParent.autoClose = false;
	}

	private void BuyWish()
	{
		if(cbNoAgain.isChecked)
		{
			PlayerPrefs.SetInt("WishConfirm",0);
		}        
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_BUYITEM, currentBuyProductID);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_CLOSE_WISHPANEL);
		this._popupClose.popupParent.autoClose = true;
	}
}
