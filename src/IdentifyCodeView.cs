/*
 * Pick dialog showing three, four or five item avatars under a title line. The controller sets the
 * size, then each avatar, then calls showDialog. showDialog shows only the slot group for that
 * size and replays the open tweens. Each item's click handler reports its slot index, 0 to 4, and
 * hideDialog closes the dialog again.
 */
using UnityEngine;

public class IdentifyCodeView : BaseView
{
	public enum EIdentifyTypeDef
	{
		/// <summary>
		/// Each value equals its option count, so setShowSize casts the count directly; any other
		/// count leaves no group shown and no avatar set.
		/// </summary>
		EIdentifyTypeDef_Three = 3,		//三选一
		EIdentifyTypeDef_Four	= 4,		//四选一
		EIdentifyTypeDef_Five	= 5,		//五选一
	}

	[SerializeField]
	GameObject m_allShow;
	[SerializeField]
	UILabel m_labalTitle;
	[SerializeField]
	GameObject m_threeAllShow;
	[SerializeField]
	ResourceLoad[] m_threeIems;

	[SerializeField]
	GameObject m_fourAllShow;
	[SerializeField]
	ResourceLoad[] m_FourItems;

	[SerializeField]
	GameObject m_fiveAllShow;
	[SerializeField]
	ResourceLoad[] m_fiveItems;

	[SerializeField]
	TweenScale m_BG;
	[SerializeField]
	TweenAlpha m_spritePanel;


	EIdentifyTypeDef m_currType;

	public IdentifyCodeView() : base() 
	{

	}

	public void setShowSize(byte nSize)
	{
		m_currType = (EIdentifyTypeDef)nSize;
	}

	public byte getCurrShowType()
	{
		return (byte)m_currType;
	}

	public void setPosAvatar(int idx, int itemCode)
	{
		if (m_currType == EIdentifyTypeDef.EIdentifyTypeDef_Three)
		{
			// idx must be within the group's array. The item code, written as a decimal string,
			// becomes the resource name to load.
			m_threeIems[idx].resourceName = itemCode.ToString();
		}
		else if (m_currType == EIdentifyTypeDef.EIdentifyTypeDef_Four)
		{
			m_FourItems[idx].resourceName = itemCode.ToString();
		}
		else if (m_currType == EIdentifyTypeDef.EIdentifyTypeDef_Five)
		{
			m_fiveItems[idx].resourceName = itemCode.ToString();
		}
	}

	public void playAni()
	{
		// The tweens are reset first so each showing plays from the start.
		m_BG.Reset();
		m_spritePanel.Reset();
		//播放动画
		m_spritePanel.GetComponent<UIPanelAlpha>().inactiveWhenHide = false;
		m_BG.Play(true);
		m_spritePanel.Play(true);
	}


	public void setSelectItem(string txt)
	{
		m_labalTitle.text = txt;
	}

	void Awake()
	{
		Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.IDENTIFYCODE_VIEW_OPEN, this);
	}

	void OnDestroy()
	{
		Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.IDENTIFYCODE_VIEW_CLOSE);
	}

	void OnItemClick1(GameObject go)
	{
		// The controller's oneCheckFinish compares these slot indices with the round's required
		// index.
		Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.IDENTIFYCODE_VIEW_ONECHECKFINISH,(byte)0);
	}

	void OnItemClick2(GameObject go)
	{
		Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.IDENTIFYCODE_VIEW_ONECHECKFINISH, (byte)1);
	}

	void OnItemClick3(GameObject go)
	{
		Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.IDENTIFYCODE_VIEW_ONECHECKFINISH, (byte)2);
	}

	void OnItemClick4(GameObject go)
	{
		Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.IDENTIFYCODE_VIEW_ONECHECKFINISH, (byte)3);
	}

	void OnItemClick5(GameObject go)
	{
		Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.IDENTIFYCODE_VIEW_ONECHECKFINISH, (byte)4);
	}

	public void showDialog()
	{
		// The popup mask turns fully transparent while the dialog shows, and returns to 70 percent
		// black when it is hidden.
		PopupMask.colorTint = new Color(0, 0, 0, 0);
		SetGameObjectActive(m_allShow, true);
		m_threeAllShow.SetActive(m_currType == EIdentifyTypeDef.EIdentifyTypeDef_Three);
		m_fourAllShow.SetActive(m_currType == EIdentifyTypeDef.EIdentifyTypeDef_Four);
		m_fiveAllShow.SetActive(m_currType == EIdentifyTypeDef.EIdentifyTypeDef_Five);
		playAni();
	}

	public void hideDialog()
	{
		PopupMask.colorTint = new Color(0, 0, 0, 0.7f);
		SetGameObjectActive(m_allShow, false);
	}
}
