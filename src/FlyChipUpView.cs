/*
 * Shows how many entries can go up, how many chips are held and how many more the selected entry
 * needs. Clicks and list changes go out as events, and all data comes from
 * DataShortcut.M_FlyChipUpData. RefreshUI stores the chip shortfall in m_diffChip, which
 * RefreshTip and the up button's popup event both read, so RefreshUI must run before them.
 */
using UnityEngine;

public class FlyChipUpView : BaseView {

	/// <summary>
	/// Base chip cost; ShowConfigUI scales it by the current entry's discount percentage.
	/// </summary>
	private const int FlyUpNeedChipCount = 100;

	[SerializeField]
	private UILabel m_HaveCanUpCount;
	[SerializeField]
	private UILabel m_HaveChipCount;
	[SerializeField]
	private UILabel m_NeedChipCount;
	[SerializeField]
	private UILabel m_NeedChipDetail1;
	[SerializeField]
	private UILabel m_NeedChipDetail2;
	[SerializeField]
	private GameObject m_NeedUI;
	[SerializeField]
	private GameObject m_UpButton;
	[SerializeField]
	private UISprite m_UpButtonSprite;
	[SerializeField]
	private UIResourceGrid m_Contents;
	[SerializeField]
	private UILabel[] m_tip;
	[SerializeField]
	private GameObject m_ConfigUI;
	[SerializeField]
	private UILabel m_NeedBuyChipCount;
	[SerializeField]
	private UILabel m_BuyNeedDiamondCount;
	[SerializeField]
	private UILabel m_UseChipCount;
	[SerializeField]
	private GameObject[] m_UI;	//0 load 1 popup

	/// <summary>
	/// Chips still missing for the selected entry: -1 when nothing is selected, 0 when enough are
	/// held, otherwise the positive shortfall.
	/// </summary>
	private int m_diffChip;
	private int m_haveChip;

	private PropType m_CurPropType;
	private FlyChipListModelnfo m_CurInfo;

	private void Awake(){
		// Passes the view itself as the event argument so listeners can call back into it.
		GameEventControl.instance.TriggerEvent(GameEvent.FLYCHIPUP_VIEW_OPEN, new object[]{this});
	}

	private void OnDestroy(){
		GameEventControl.instance.TriggerEvent(GameEvent.FLYCHIPUP_VIEW_CLOSE);
	}

	public void ShowConfigUI(){
		// M_Discount is a percentage and m_CurInfo must already be set; a discount of 80 gives
		// 0.8, so the label shows 80.
		float currDiscount = m_CurInfo.M_Discount / 100f;
		m_UseChipCount.text = (FlyUpNeedChipCount * currDiscount).ToString();
		m_UI[1].SetActive(true);
		SetGameObjectActive(m_ConfigUI, true);
	}
	
	public void OnConfigBuyClick() {
		GameEventControl.instance.TriggerEvent(GameEvent.FLYCHIPUP_UP_ONCLICK);
	}
	
	public void OnCloseConfigClick() {
		SetGameObjectActive(m_ConfigUI, false);
		// Hides both the load and popup roots along with the confirm panel.
		m_UI[0].SetActive(false);
		m_UI[1].SetActive(false);
	}

	public void OnShowUpList(bool check){
		// The checked state selects Ming and unchecked selects Mount; the list is rebuilt and the
		// selection cleared before the refresh reads them.
		m_CurPropType = check ? PropType.Ming : PropType.Mount;
		GameEventControl.instance.TriggerEvent(GameEvent.FLYCHIPUP_INIT_LIST, m_CurPropType);
		GameEventControl.instance.TriggerEvent(GameEvent.FLYCHIPUP_ClEAR_CURINFO);
		RefreshList();
	}

	public void RefreshList(){
		// Reset runs before the new cell count is set, so the grid rebuilds from the data just
		// initialized.
		m_Contents.Reset();
		m_Contents.refreshCount = DataShortcut.M_FlyChipUpData.GetDataCount();
		RefreshUI();
	}

	public void RefreshUI(){
		FlyChipUpData m_FlyChipUpData = DataShortcut.M_FlyChipUpData;
		m_CurInfo = m_FlyChipUpData.GetCurInfo();
		m_haveChip = m_FlyChipUpData.GetFlyChipCount();
		// Starts at -1 so that with no selection RefreshTip shows the select prompt.
		m_diffChip = -1;
		if(m_CurInfo != null){
			float currDiscount = m_CurInfo.M_Discount / 100f;
			// Example: a discount of 80 with 30 chips held gives 80 - 30 = 50; with 95 held it
			// gives -15, which is clamped to 0 below.
			m_diffChip = (int)(100f * currDiscount - m_haveChip);
			if(m_diffChip < 0)
				m_diffChip = 0;
			m_NeedChipCount.text = UserMgr.getInstance.languageReader["LANGUUAGE_KEY_ASIA_139"]+m_diffChip.ToString() +" =";
			m_NeedChipDetail1.text = UserMgr.getInstance.languageReader["FLYCHIPUP_CHIP_NO_ENOUGH"];
			m_NeedChipDetail2.text = string.Format(UserMgr.getInstance.languageReader["FLYCHIPUP_NEED_CAN_UP"], m_diffChip);
			m_NeedUI.SetActive(m_diffChip == 0 ? false : true);
		}
		else{
			m_NeedUI.SetActive(false);
		}
		m_HaveCanUpCount.text = UserMgr.getInstance.languageReader["LANGUUAGE_KEY_ASIA_139"]+m_FlyChipUpData.GetCanUpCount();
		m_HaveChipCount.text = UserMgr.getInstance.languageReader["LANGUUAGE_KEY_ASIA_139"]+m_haveChip;
		RefreshTip();
	}

	private void RefreshTip(){
		FlyChipUpData m_FlyChipUpData = DataShortcut.M_FlyChipUpData;
		// Reads m_CurPropType and the m_diffChip left by RefreshUI, so it must follow that method.
		m_tip[1].text = UserMgr.getInstance.languageReader[m_CurPropType == PropType.Ming ? "FLYCHIPUP_CAN_UP_MING" : "FLYCHIPUP_CAN_UP_MOUNT"];
		m_tip[2].text = string.Empty;
		// With an empty list, both tip labels show the no-entry text and the shortfall tips are
		// skipped.
		if(m_FlyChipUpData.GetDataCount() == 0){
			m_tip[2].text = UserMgr.getInstance.languageReader[m_CurPropType == PropType.Ming ? "FLYCHIPUP_NO_HAVE_MING" : "FLYCHIPUP_NO_HAVE_MOUNT"];
			m_tip[0].text = UserMgr.getInstance.languageReader[m_CurPropType == PropType.Ming ? "FLYCHIPUP_NO_HAVE_MING" : "FLYCHIPUP_NO_HAVE_MOUNT"];
			return;
		}
		m_tip[0].text = string.Empty;
		if(m_diffChip == 0){
			m_tip[2].text = UserMgr.getInstance.languageReader["FLYCHIPUP_CHIP_ENOUGH"];
		}
		else if(m_diffChip == -1){
			m_tip[2].text = UserMgr.getInstance.languageReader[m_CurPropType == PropType.Ming ? "FLYCHIPUP_SELECT_MING" : "FLYCHIPUP_SELECT_MOUNT"];
		}

		// Runs last, so when entries exist but none can go up, this text overrides whatever tip 2
		// was set to above.
		if(m_FlyChipUpData.GetDataCount() != 0 && m_FlyChipUpData.GetCanUpCount() == 0){
			m_tip[2].text = UserMgr.getInstance.languageReader[m_CurPropType == PropType.Ming ? "FLYCHIPUP_NO_HAVE_CAN_UP_MING" : "FLYCHIPUP_NO_HAVE_CAN_UP_MOUNT"];
		}
	}

	/// <summary>
	/// Only swaps the button sprite between the lit and grey names; nothing else changes.
	/// </summary>
	public void UpButtonSwitch(bool isOpen){
		if(isOpen){
			m_UpButtonSprite.spriteName = "Liang_Btn";
		}
		else{
			m_UpButtonSprite.spriteName = "Hui_Btn";
		}
	}

	private void OnItemClick(){
		// touchIndex is zero-based and the event takes a one-based position, so the first cell
		// sends 1; the cells and labels are then redrawn from the new selection.
		GameEventControl.instance.TriggerEvent(GameEvent.FLYCHIPUP_UPDATE_CURINFO, m_Contents.touchIndex+1);
		m_Contents.RefreshCells();
		RefreshUI();
	}

	public void OnUpButtonClick(){
		// Sends the shortfall from the last RefreshUI, which is -1 if no entry is selected.
		GameEventControl.instance.TriggerEvent(GameEvent.FLYCHIPUP_SHOW_POPUP, m_diffChip);
	}
}
