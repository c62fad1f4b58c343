/*
 * Holds the 3D first-place models and their name labels on the rank entry screen, and switches to
 * the ranking list panel. Awake announces the view through the open event so the control can bind
 * to it, then blanks the labels and hides the name anchors until CreatRole fills a slot. A click
 * on the rank button or on a model sets StateRankData.CurRankType, hides this screen and deletes
 * the models.
 */
using UnityEngine;

public class RankRoleShowView : BaseView
{

	/// <summary>
	/// One model slot per rank type index; slots with no model stay null.
	/// </summary>
	RoleGroup[] m_FirstRoleGrop = new RoleGroup[8];

    [SerializeField]
    private RoleShowRule roleShowRule;
    [SerializeField]
    private Transform[] m_FirstPos;
	[SerializeField]
	private UILabel[] m_FirstNameLabel;
	[SerializeField]
	private GameObject m_TotalPanel;
	[SerializeField]
	private UIEventListener m_ExitBtn;
	[SerializeField]
	private UIEventListener m_RankBtn;
	[SerializeField]
	private GameObject m_3DPanel;
	[SerializeField]
	private Transform[] m_NameTrans;
	[SerializeField]
	private GameObject m_BG1;
	[SerializeField]
	private GameObject m_BG2;
	
	private void Awake()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RANKROLESHOW_VIEW_OPEN, this);
		
		m_ExitBtn.onClick = OnExitBtnClick;
		m_RankBtn.onClick = OnRankBtnClick;
		foreach (UILabel nl in m_FirstNameLabel)
		{
			if (nl != null)
			{
				nl.text = string.Empty;
			}
		}
		
		foreach (Transform nt in m_NameTrans)
		{
			if (nt != null)
			{
				nt.gameObject.SetActive(false);
			}
		}
	}

	private void OnDestroy()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RANKROLESHOW_VIEW_CLOSE);
	}
	
	private void OnRankBtnClick(GameObject btn)
	{
		DataShortcut.M_StateRankData.CurRankType = StateRankData.RankListType.Consumption;
		OpenList();
	}
	
	private void OpenList()
	{
		m_TotalPanel.SetActive(true);
		m_3DPanel.SetActive(false);
		gameObject.SetActive(false);
		m_BG1.SetActive(false);
		m_BG2.SetActive(true);
		DeleteRole();
	}

	private void ManClick(int index)
	{
		// The slot index is the rank type's numeric value, so clicking a model opens the list for
		// that rank type.
		DataShortcut.M_StateRankData.CurRankType = (StateRankData.RankListType)index;
		OpenList();
	}

	private void OnExitBtnClick(GameObject btn)
	{
		// Detaching the handler first keeps a second click from raising the exit event again.
		m_ExitBtn.onClick = null;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RANKENTRY_EXIST_CLICK);
	}

	public void DeleteRole()
	{
		foreach (RoleGroup rg in m_FirstRoleGrop)
		{
			SingletonBehaviour<RoleFactory>.instance.DeleteRole(rg);
		}
	}

	public void CreatRole(RoleInfo roleInfoMain, RoleInfo roleInfoPartner, int i)
    {

		// Any model already in slot i is removed first, so a repeated reply replaces models
		// instead of stacking them.
		SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_FirstRoleGrop[i]);
		m_FirstRoleGrop[i] = SingletonBehaviour<RoleFactory>.instance.CreateRoles(roleInfoMain, roleInfoPartner, roleShowRule, true, false);
		m_FirstRoleGrop[i].transform.parent = m_FirstPos[i];
		// The lambda captures this call's i, so each model reports its own slot when clicked.
		m_FirstRoleGrop[i].SetAvatarClickCallback(delegate(RoleGroup r) {ManClick(i);});
		if (roleInfoPartner == null)
			m_FirstRoleGrop[i].transform.localPosition = new Vector3(-58.1f, -28.0f, -102.7f);
		else	
			m_FirstRoleGrop[i].transform.localPosition = new Vector3(-71.6f, -28.0f, -97.0f);
		m_FirstRoleGrop[i].ChangeLayer("3D");
		m_NameTrans[i].gameObject.SetActive(true);
		m_FirstRoleGrop[i].AddExTrans(m_NameTrans[i]);
    }
	
	public void SetName(string name, int i)
	{
		m_FirstNameLabel[i].text = name;
	}
}
