/*
 * Shows the panels a player uses to set up a team show: the shower lineup with its avatar picker,
 * scene and music selection, the curtain call, and the commit button. Awake binds the data views
 * to collections from M_SuperTeamShowLeaderData and wires click and grid handlers. Each handler
 * turns a click into a GameEvent, so state changes made elsewhere come back through the public
 * setters here. The shower, scene-and-music and curtain-call panels are shown one at a time, and
 * several actions are accepted only while the team status is DressUpStart.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuperTeamShowLeaderView : BaseView
{
	[SerializeField]
	private GameObject m_ShowerPanel;

	[SerializeField]
	private GridIntContents m_ShowerGridContent;

	[SerializeField]
	private GameObject m_TopGo;

	[SerializeField]
	private TweenPosition m_AvatarListPanel;

	[SerializeField]
	private UIExtendDataView m_NameDataView;

	[SerializeField]
	private GridIntContents m_AvatarGridContent;

	[SerializeField]
	private GameObject m_SceneAndMusicPanel;

	[SerializeField]
	private UIExtendDataView m_SceneDataView;

	[SerializeField]
	private GameObject m_selectSceneBtn;

	[SerializeField]
	private UIExtendDataView m_musicDataView;

	[SerializeField]
	private List<UISprite> m_SelectMusicSpriteList;

	[SerializeField]
	private UISprite m_ScenePreviewSprite;

	[SerializeField]
	private GameObject m_SelectCoutainCallPanel;

	[SerializeField]
	private UILabel m_curtainNum;

	[SerializeField]
	private UISprite m_CoutainCallPreView;

	[SerializeField]
	private GameObject m_CoutainCallSelectBtn;

	[SerializeField]
	private GameObject m_helpBtn;

	[SerializeField]
	private PopupClose m_popupClose;

	[SerializeField]
	private UITweener m_CommitBtnTween;

	[SerializeField]
	private GameObject m_CommitBtn;

	[SerializeField]
	private SuperTeamRoles m_teamRole;

	/// <summary>
	/// This is the 1-based curtain-call page number, and it is written only by SetCurtainPage;
	/// totalCnt holds the page count that the paging checks compare against.
	/// </summary>
	private int curPage;

	private int totalCnt;

	/// <summary>
	/// This holds the commit tween's current direction and starts false, so the first toggle plays
	/// the tween forward.
	/// </summary>
	private bool m_commitbtnShow;

	private void Awake()
	{
		// Collections and handlers are bound before VIEW_OPEN fires with this view, so listeners
		// get a view that is already wired.
		m_musicDataView.DataCollection = DataShortcut.M_SuperTeamShowLeaderData.GetMusicDataCollection();
		m_SceneDataView.DataCollection = DataShortcut.M_SuperTeamShowLeaderData.GetSceneDataCollection();
		m_SceneDataView.ItemClicked = SceneTouchItem;
		m_musicDataView.ItemClicked = MusicTouchItem;
		m_NameDataView.ItemClicked = NameItemClick;
		m_NameDataView.DataCollection = DataShortcut.M_SuperTeamShowLeaderData.GetUserNameDataCollection();
		m_ShowerGridContent.resourceGrid.ItemSelected += ItemSelected;
		m_AvatarGridContent.resourceGrid.ItemSelected += AvatarItemSelected;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_VIEW_OPEN, this);
	}

	public void PlayMotion(int itemcode, int slot)
	{
		// The slot goes to PlayShowMotion first, which is the reverse of this method's parameter
		// order.
		m_teamRole.PlayShowMotion(slot, itemcode);
	}

	public void CreateRole(AvatarInfo avatarInfo, int slot)
	{
		m_teamRole.CreatePlayer(avatarInfo, slot);
	}

	public void ClearRoles()
	{
		m_teamRole.ClearRoles();
	}

	public void LinkRender(RenderShow rendershow, int slot)
	{
		m_teamRole.LinkRenderShow(slot, rendershow);
	}

	private void NameItemClick(int index, int cellindex, string msg)
	{
		// Only the "getAvatar" message reacts, and it passes on the row index.
		if (msg == "getAvatar")
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_GETAVATARBYNAME_CLICK, index);
		}
	}

	protected void AvatarItemSelected(object content, Transform tran)
	{
		// Only the child named "SelectBtn" reacts, and the grid content is passed on unchanged
		// with SelectMode.Add.
		if (tran.name == "SelectBtn")
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_ADDSHOWER_CLICK, content, SelectMode.Add);
		}
	}

	protected void ItemSelected(object content, Transform tran)
	{
		if (tran.name == "AddBtn")
		{
			// The content must be a boxed int slot here, or the cast throws InvalidCastException;
			// the delete branch passes it on uncast.
			OnShowAvatarList((int)content);
		}
		else if (tran.name == "DelBtn")
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_ADDSHOWER_CLICK, content, SelectMode.Remove);
		}
	}

	private void MusicTouchItem(int index, int cellindex, string msg)
	{
		// Music changes go through only while the team status is DressUpStart. Scene select and
		// remove, and curtain change and remove, are gated the same way, but scene preview is not.
		if (DataShortcut.M_SuperGroupData.GetTeamStatus() == SuperTeamMatchStatus.DressUpStart)
		{
			if (msg == "SelectMusic")
			{
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_MUSICSELECT_CLICK, index, SelectMode.Add);
			}
			else if (msg == "removeMusic")
			{
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_MUSICSELECT_CLICK, index, SelectMode.Remove);
			}
		}
	}

	private void SceneTouchItem(int index, int cellindex, string msg)
	{
		if (msg == "SelectScene")
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_SCENEPREVIEW_CLICK, index);
		}
	}

	private void SelectScene()
	{
		if (DataShortcut.M_SuperGroupData.GetTeamStatus() == SuperTeamMatchStatus.DressUpStart)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_SCENESELECT_CLICK);
		}
	}

	private void RemoveScene()
	{
		if (DataShortcut.M_SuperGroupData.GetTeamStatus() == SuperTeamMatchStatus.DressUpStart)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_SCENEREMOVE_CLICK);
		}
	}

	public void ChangeSceneSelectBtn(bool isshow)
	{
		m_selectSceneBtn.SetActive(isshow);
	}

	public void ChangePreViewScene(string icon)
	{
		m_ScenePreviewSprite.spriteName = icon;
	}

	private void OnDestroy()
	{
		// VIEW_CLOSE fires first, and the grid handlers added in Awake are then removed so the
		// grids hold no delegates to this destroyed view.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_VIEW_CLOSE);
		m_ShowerGridContent.resourceGrid.ItemSelected -= ItemSelected;
		m_AvatarGridContent.resourceGrid.ItemSelected -= AvatarItemSelected;
	}

	private void OnShowAvatarList(int slot)
	{
		// Switching to the avatar picker resets and hides the shower grid, slides the list panel
		// in, hides the top bar, and then asks for the avatars of that slot.
		ResetShower();
		m_ShowerPanel.SetActive(value: false);
		m_AvatarListPanel.Play(true);
		m_TopGo.SetActive(value: false);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_SHOWAVATARLIST_CLICK, slot);
	}

	public void OnHideAvatarPanel()
	{
		m_TopGo.SetActive(value: true);
		m_AvatarListPanel.Play(false);
		// An empty list leaves the avatar grid with nothing to show and refresh.
		SetAvatarData(new List<int>());
	}

	private void OnSceneAndMusicClick()
	{
		HideToggleViewShow();
		m_SceneAndMusicPanel.SetActive(value: true);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_SCENEANDMUSIC_CLICK);
	}

	private void OnAllMusicClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_MUSICTYPE_CLICK, SONG_TYPE.ALL);
	}

	private void OnDiffMusicClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_MUSICTYPE_CLICK, SONG_TYPE.DIFF);
	}

	private void OnNewMusicClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_MUSICTYPE_CLICK, SONG_TYPE.NEW);
	}

	private void OnEasyMusicClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_MUSICTYPE_CLICK, SONG_TYPE.EASY);
	}

	private void OnCoutainCallClick()
	{
		HideToggleViewShow();
		m_SelectCoutainCallPanel.SetActive(value: true);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_CURTAINCALL_CLICK);
	}

	private void OnShowerClick(bool show)
	{
		if (show)
		{
			HideToggleViewShow();
			m_ShowerPanel.SetActive(value: true);
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_SHOWER_CLICK);
		}
	}

	/// <summary>
	/// This undoes OnShowAvatarList and then reopens the shower panel through OnShowerClick(true),
	/// which also raises SHOWER_CLICK.
	/// </summary>
	public void BackShow()
	{
		OnHideAvatarPanel();
		OnShowerClick(show: true);
	}

	public void ShowShower()
	{
		ResetAvatar();
		m_ShowerPanel.SetActive(value: true);
	}

	public void OnExitBtn()
	{
		// Resources.UnloadUnusedAssets frees assets that nothing references anymore before the
		// popup closes.
		Resources.UnloadUnusedAssets();
		m_popupClose.Close();
	}

	/// <summary>
	/// Every tab opener calls this first, so at most one of the three panels is active afterwards.
	/// </summary>
	private void HideToggleViewShow()
	{
		ResetShower();
		m_ShowerPanel.SetActive(value: false);
		m_SceneAndMusicPanel.SetActive(value: false);
		m_SelectCoutainCallPanel.SetActive(value: false);
	}

	public void ResetMusicDataView()
	{
		// Turning the object off and on again runs Unity's OnDisable and OnEnable on its
		// components.
		m_musicDataView.gameObject.SetActive(value: false);
		m_musicDataView.gameObject.SetActive(value: true);
	}

	public void SetMusicOrder(int index, bool status)
	{
		// The index must be inside m_SelectMusicSpriteList, or the list indexer throws
		// ArgumentOutOfRangeException.
		m_SelectMusicSpriteList[index].gameObject.SetActive(status);
	}

	public void SetCurtainPage(int index, int cnt)
	{
		// For example, SetCurtainPage(2, 5) shows "2/5" and stores both numbers for the paging
		// checks.
		m_curtainNum.text = index + "/" + cnt;
		curPage = index;
		totalCnt = cnt;
	}

	public void SetCurtainCallBtn(bool isSelect)
	{
		m_CoutainCallSelectBtn.SetActive(isSelect);
	}

	public void SetCurtainPreView(string img)
	{
		m_CoutainCallPreView.spriteName = img;
	}

	private void NextCurtainCall()
	{
		// At page 3 of 3 this does nothing, and PreCurtainCall likewise stops at page 1, so
		// requested pages stay within 1 to totalCnt.
		if (curPage < totalCnt)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_CURTAINCALLNEXT_CLICK, curPage + 1);
		}
	}

	private void PreCurtainCall()
	{
		if (curPage > 1)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_CURTAINCALLNEXT_CLICK, curPage - 1);
		}
	}

	private void OnChangeCurtainCallClick()
	{
		if (DataShortcut.M_SuperGroupData.GetTeamStatus() == SuperTeamMatchStatus.DressUpStart)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_SELECTCURTAINCALL_CLICK, curPage);
		}
	}

	private void OnRemoveCurtainCallClick()
	{
		if (DataShortcut.M_SuperGroupData.GetTeamStatus() == SuperTeamMatchStatus.DressUpStart)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_REMOVECURTAINCALL_CLICK);
		}
	}

	public void SetShowerData(List<int> itemList)
	{
		// The grid is reset first, and its refreshCount is set to the list size before the list
		// itself is assigned.
		m_ShowerGridContent.resourceGrid.Reset();
		m_ShowerGridContent.resourceGrid.refreshCount = itemList.Count;
		m_ShowerGridContent.intContents = itemList;
	}

	public void ResetAvatar()
	{
		m_AvatarGridContent.resourceGrid.Reset();
	}

	public void ResetShower()
	{
		m_ShowerGridContent.resourceGrid.Reset();
	}

	public void SetAvatarData(List<int> itemList)
	{
		m_AvatarGridContent.resourceGrid.Reset();
		m_AvatarGridContent.resourceGrid.refreshCount = itemList.Count;
		m_AvatarGridContent.intContents = itemList;
		Resources.UnloadUnusedAssets();
	}

	private void OnCommitClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWLEADER_COMMIT_CLICK);
	}

	private void OnCommitBtnTween()
	{
		m_commitbtnShow = !m_commitbtnShow;
		// The flag is flipped before Play, so alternating calls slide the commit button forward
		// and back.
		m_CommitBtnTween.Play(m_commitbtnShow);
	}

	public void SetCommitStatus(bool status)
	{
		// Exactly one of the commit button and the tweened button is active after this call.
		m_CommitBtn.SetActive(status);
		m_CommitBtnTween.gameObject.SetActive(!status);
	}

	public void IsCommit()
	{
		// After a commit both buttons are hidden, and the group status refresh is requested.
		m_CommitBtn.SetActive(value: false);
		m_CommitBtnTween.gameObject.SetActive(value: false);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_SET_GROUP_STATUS);
	}

	private void TipHelp1()
	{
		// TipHelp1 and TipHelp2 open the same tutorial view with different tutorial pages.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWTUTORIAL_VIEW_CREATE, SuperTeamShowTutorial.MasterDressUp);
	}

	private void TipHelp2()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWTUTORIAL_VIEW_CREATE, SuperTeamShowTutorial.MasterDressUpMember);
	}
}
