/*
 * Main family screen view. Checkbox tabs switch between the family list, the invite list and the
 * player's own family. It also shows two currency amounts, a task red dot and result prompts, and
 * opens or closes the rules panel. Its own opening and closing, the list and invite tab clicks and
 * the leave action go out as game events. The controller updates it through the public Refresh and
 * Show methods.
 */
using UnityEngine;

public class FamilyView : BaseView
{
    //族长/非族长任务的红点
    public UISprite M_TaskRedDot;
	[SerializeField] GameObject m_FamilyList;
	[SerializeField] GameObject m_MyFamily;

	[SerializeField] GameObject m_MyInviteBtn;
	[SerializeField] GameObject m_MyFamilyBtn;

	//战功
	[SerializeField] UILabel m_GCash;
	//魔法币
	[SerializeField] UILabel m_MCash;

	[SerializeField] UICheckbox m_CheckBoxFamilyList;
	[SerializeField] UICheckbox m_CheckBoxMyFamily;

	[SerializeField] UIEventListener m_OpenEvent;
	[SerializeField] UIEventListener m_CloseEvent;
	/// <summary>
	///家族规则 
	/// </summary>
	[SerializeField] GameObject m_HelpObj;

	/// <summary>
	/// 家族搜索 
	/// </summary>
	[SerializeField] GameObject m_FamilySearch;

    private void Awake()
	{
		m_OpenEvent.onClick += OnOpenHelp;
		m_CloseEvent.onClick += OnCloseHelp;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILY_VIEW_OPEN, this);
	}

	private void OnDestroy()
	{
		m_OpenEvent.onClick -= OnOpenHelp;
		m_CloseEvent.onClick -= OnCloseHelp;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILY_VIEW_CLOSE, this);
	}


    /// <summary>
    /// 设置族长的红点
    /// </summary>
    /// <param name="objs"></param>
    public void RefreshTaskRedDot(params object[] objs)
    {
        // The first argument must be boxed as a byte, or the unboxing cast throws. A value of 0
        // hides the dot and 1 shows it.
        byte alpha = (byte) objs[0];
        M_TaskRedDot.alpha = alpha;
    }

	public void RefreshInfo (int nRet)
	{
		// Result 0 shows nothing, 1 shows one localized message, and any other code shows a
		// generic error prompt.
		switch (nRet)
		{
		case 0:
			break;
		case 1:
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.FMLY_CS_94 ], -250);
			break;
		default:
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.DATE_ERROR ], -250);
			break;
		}
	}

	public void RefreshMoney (userProperty property , int value)
	{
		// Other properties are ignored.
		switch (property)
		{
		case userProperty.GCash:
			m_GCash.text = value.ToString();
			break;
		case userProperty.MCash:
			m_MCash.text = value.ToString();
			break;
		}
	}

	public void RefreshMyFamilyBtnState (bool hasFamily)
	{
		// Exactly one of the two buttons is active: the invite button when the player has no
		// family, the my-family button otherwise.
		m_MyInviteBtn.SetActive (!hasFamily);
		m_MyFamilyBtn.SetActive (hasFamily);
	}

	private void OnFamilyListClick (bool check)
	{
		// Only the checked state acts, so switching away from this tab does nothing here.
		if (check) {
			m_FamilySearch.SetActive(true);
			m_FamilyList.SetActive (true);
			m_MyFamily.SetActive (false);
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.FAMILY_RANK_LIST_CLICK);
		}
	}

	private void OnMyInviteClick (bool check)
	{
		if (check) {
			// The invite tab hides search but leaves the list and family panels as they are.
			m_FamilySearch.SetActive(false);
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.FAMILY_INVITE_LIST_CLICK);
		}
	}

	private void OnMyFamilyClick (bool check)
	{
		if (check) {
			m_FamilySearch.SetActive(false);
			m_FamilyList.SetActive (false);
			m_MyFamily.SetActive (true);
		}
	}

	public void ShowFamilyList ()
	{
		// Selects the tab from code, for example when the controller needs a specific tab shown.
		m_CheckBoxFamilyList.isChecked = true;
		m_CheckBoxFamilyList.startsTween = true;
	}

	public void ShowMyFamily ()
	{
		m_CheckBoxMyFamily.isChecked = true;
		m_CheckBoxMyFamily.startsTween = true;
	}

	void OnLeaveFamily()
	{
		// Leaving the screen here only requests a return to the previous scene.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_PREVIOUS);
	}

	/// <summary>
	/// 开始帮助
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnOpenHelp (GameObject obj)
	{
		SetGameObjectActive (m_HelpObj, true, string.Empty);
	}

	/// <summary>
	/// 关闭帮助
	/// </summary>
	/// <param name="obj">Object.</param>
	private void OnCloseHelp (GameObject obj)
	{
		SetGameObjectActive (m_HelpObj, false, string.Empty);
	}

}
