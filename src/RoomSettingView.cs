/*
 * Runs the room settings dialog, where a scene, a dance mode and a song are picked and song-star
 * rewards are claimed. Awake reads the room data and positions the scene and mode carousels on the
 * current values. It then hooks their centering events so the left and right arrows hide at either
 * end. OnEnable refreshes the star total and reward buttons each time the dialog opens. The song
 * tab handlers filter the room's song list into the grid, and clicks record the chosen song.
 * Confirm and reward clicks raise game events instead of changing room data directly, and a public
 * method marks a reward claimed afterwards.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 主界面房间设置
/// </summary>
public class RoomSettingView : BaseView
{
	/// <summary>
	/// Maps carousel column to dance mode number; filled by ModeInit and read by every mode index
	/// lookup.
	/// </summary>
	protected byte[] sortedMode;

    [SerializeField]
    private UILabel m_labelStarTotalNum;

	[SerializeField]
	private UICenterOnChild m_SceneSelect;
    [SerializeField]
    private UICenterOnChild m_RewardSelect;
    [SerializeField]
    private GameObject m_SceneLeft;
    [SerializeField]
    private GameObject m_SceneRight;
    [SerializeField]
    private GameObject m_ModelLeft;
    [SerializeField]
    private GameObject m_ModelRight;
    [SerializeField]
    private GameObject m_RewardLeft;
    [SerializeField]
    private GameObject m_RewardRight;

    [SerializeField]
    private GridIntContents m_songIDContents;
    [SerializeField]
    private UICheckbox[] m_songTabGroup;
    [SerializeField]
    private ResourceLoad[] m_rewardAvatar2DGroup;
    [SerializeField]
    private UIButton[] m_rewardGetBtnGroup;

    [SerializeField]
    private GameObject m_UploadSong;

    [SerializeField]
    private GameObject m_tips;

    [SerializeField]
    protected UICenterOnChild m_ModelSelect;
    [SerializeField]
    protected GameObject[] m_ModeUI;

    private RoomData m_roomData;

    private SONG_TYPE m_songTabType;
    private int m_songKey;
    private SONG_TYPE m_songTabTypeSelect;

    /// <summary>
    /// Star totals needed for rewards 0, 1 and 2; rewards past the third have no star condition.
    /// </summary>
    private readonly int[] RewardStarNum = new int[]{20, 40, 60 };

    /// <summary>
    /// Original reward button captions, kept so OnInitReward can restore them after a state caption
    /// was shown.
    /// </summary>
    private string[] m_rewardBtnDefaultText;
	
    /// <summary>
    /// 唱歌界面初始化
    /// </summary>
    private void Awake()
    {
        m_roomData = DataShortcut.M_RoomData;

        // Captions must be captured before OnInitReward first overwrites the labels in OnEnable.
        m_rewardBtnDefaultText = new string[m_rewardGetBtnGroup.Length];
        for (int i = 0; i != m_rewardGetBtnGroup.Length; ++i)
        {
            m_rewardBtnDefaultText[i] = m_rewardGetBtnGroup[i].transform.GetComponentInChildren<UILabel>().text;
        }

        // OnInitMode must run before RefreshMode and before any mode centering event, since both
        // read sortedMode.
        OnInitTab();
        OnInitScene();
        OnInitMode();
        
        OnInitModeUIGridCenterComp();
        OnInitUIGridCenterComp(m_SceneSelect, m_SceneLeft, m_SceneRight, 0);
        // Offset 1 makes a reward child whose name ends in 01 count as index 0, so it hides the
        // left arrow.
        OnInitUIGridCenterComp(m_RewardSelect, m_RewardLeft, m_RewardRight, 1);
        RefreshMode();
    }
	
    /// <summary>
    /// 打开唱歌设置界面
    /// </summary>
	void OnEnable()
    {
        OnInitSongMask();
        OnInitSongStarInfo();
        OnInitReward();
        // Registered here and removed in OnDisable, so the popup mask tracks the dialog only while
        // it is shown.
        PopupMask.instance.Add(TransCache);
    }
    
	void OnDisable()
	{
		PopupMask.instance.Remove(TransCache);
	}

    protected virtual void OnInitSongMask()
    {
        
    }

    protected virtual void RefreshSongMask(int index)
    {
        
    }

    protected virtual void ModeInit()
    {
		// Each entry is a mode number in display order. For example, {"2","0","1"} puts
		// m_ModeUI[2] at x 0 and m_ModeUI[0] at one cell width, and gives sortedMode {2,0,1}.
		string[] modeSort = Singleton<GlobalManager>.instance.M_RoomModeSort;
		float cellWidth = m_ModelSelect.GetComponent<UIGrid>().cellWidth;
		sortedMode = new byte[modeSort.Length];
		for(int i = 0;i < modeSort.Length; i++)
		{
			int modeNum = int.Parse(modeSort[i]);
			m_ModeUI[modeNum].transform.localPosition = new Vector3(cellWidth * i, 0);
			m_ModeUI[modeNum].SetActive(true);
			sortedMode[i] = (byte)modeNum;
		}
    }

    /// <summary>
    /// 初始化Tab
    /// </summary>
    private void OnInitTab()
    {
        RoomData roomData = DataShortcut.M_RoomData;
        // Random type 0 selects tab type 1 with checkbox 0 checked; otherwise type N checks
        // checkbox N-1. For example, type 3 checks checkbox 2.
        m_songTabTypeSelect = (SONG_TYPE)(roomData.M_SongRandType == 0 ? 1 : roomData.M_SongRandType);
        int songTabType = roomData.M_SongRandType == 0 ? 0 : roomData.M_SongRandType - 1;

        for (int i = 0; i != m_songTabGroup.Length; ++i)
        {
            UICheckbox checkBox = m_songTabGroup[i];
            checkBox.startsChecked = i == songTabType;
        }
    }

    /// <summary>
    /// 初始化场景
    /// </summary>
    private void OnInitScene()
    {
        RoomData roomData = DataShortcut.M_RoomData;
        // The random map takes column 0 and fixed maps follow at ID+1. The grid moves left by that
        // many cells while the clip range moves right by the same amount, so the chosen cell lands
        // in the visible window. For example, cell width 200 and map ID 2 give posX 600.
        int curRoomMapID = roomData.MapIsRand ? 0 : roomData.M_RoomMapID + 1;
        
        float cellWidth = m_SceneSelect.GetComponent<UIGrid>().cellWidth;
        float posX = cellWidth * curRoomMapID;

        m_SceneSelect.transform.localPosition += new Vector3(-posX, 0);
        m_SceneSelect.GetComponent<UIPanel>().clipRange += new Vector4(posX, 0);
    }
	
	/// <summary>
	/// 初始化模式
	/// </summary>
	private void OnInitMode()
	{
		ModeInit();

		// Converts the stored dance mode into its carousel column, then shifts the grid and clip
		// range the same way OnInitScene does.
		int modeIndex = Array.IndexOf<byte>(sortedMode, (byte)DataShortcut.M_RoomData.M_DanceMode);
		float cellWidth = m_ModelSelect.GetComponent<UIGrid>().cellWidth;
		float posX = cellWidth * modeIndex;
		m_ModelSelect.transform.localPosition += new Vector3(-posX, 0);
		m_ModelSelect.GetComponent<UIPanel>().clipRange += new Vector4(posX, 0);
    }
	
	protected virtual void RefreshMode()
	{
		int modeIndex = Array.IndexOf<byte>(sortedMode, (byte)m_roomData.M_DanceMode);
    	// Arrows hide at the first and last columns of the sorted mode list.
    	m_ModelLeft.SetActive(modeIndex != 0);
    	m_ModelRight.SetActive(modeIndex != sortedMode.Length - 1);
	}
	
    private void OnInitModeUIGridCenterComp()
    {
		m_ModelSelect.onFinished += () =>
		{
			// Mode children are identified by mode number, so isMode maps the name back to its
			// column before the arrows and song mask are updated.
			int modeIndex = SelectObjectToIndex(m_ModelSelect, true);
			m_ModelLeft.SetActive(modeIndex != 0);
			m_ModelRight.SetActive(modeIndex != sortedMode.Length - 1);
			RefreshSongMask(modeIndex);
		};
    }

    private void OnInitUIGridCenterComp(UICenterOnChild gridCenterComp, GameObject left, GameObject right,int offset = 0)
    {
        gridCenterComp.onFinished += () =>
        {
            int index = SelectObjectToIndex(gridCenterComp) - offset;
            left.SetActive(index != 0);
            // The last valid index is childCount - 1; with offset 1, the reward grid's names must
            // run from 01 upward to line up with this check.
            right.SetActive(index != gridCenterComp.transform.childCount - 1);
        };
    }

    private void OnInitSongStarInfo()
    {
        RoomData roomData = DataShortcut.M_RoomData;
        // A song key is kept only for type 0, a specific song; for random types it stays 0,
        // meaning no song chosen.
        m_songKey = roomData.M_SongRandType == 0 ? roomData.M_SongTitle : 0;
        m_labelStarTotalNum.text = roomData.GetSongStarTotalNum().ToString();
    }

    private void OnInitReward()
    {
        RoomData roomData = DataShortcut.M_RoomData;

        for (int i = 0; i != m_rewardAvatar2DGroup.Length; ++i)
        {
            KeyValuePair<int, byte> rewardInfo = roomData.GetSongRewardInfo(i);

            // -1说明没有该奖励
            if (rewardInfo.Key == -1 || rewardInfo.Value == 0xFF)
            {
                continue;
            }

            m_rewardAvatar2DGroup[i].resourceName = rewardInfo.Key.ToString();

            UIButton button = m_rewardGetBtnGroup[i];
            UILabel label = button.transform.GetComponentInChildren<UILabel>();

            // 已领取
            if (rewardInfo.Value == 1)
            {
                label.text = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_PARSE_GET_BUTTON_TIP2];
                button.isEnabled = false;
            }
            // 领取条件星星不够
            else if (i < RewardStarNum.Length && roomData.GetSongStarTotalNum() < RewardStarNum[i])
            {
                label.text = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_PARSE_GET_BUTTON_TIP1];
                button.isEnabled = false;
            }
            else
            {
                label.text = m_rewardBtnDefaultText[i];
                button.isEnabled = true;
            }
        }
    }
    #region 歌曲选择tab按钮或者顶部按钮回调
    /// <summary>
    /// 按分类选择歌曲
    /// </summary>
    private void OnMusicTypeSekectAll(bool check)
    {
        // Toggle callbacks also fire on uncheck, so only the newly checked tab does any work.
        if (!check)
        {
            return;
        }

        List<int> songIDs = DataShortcut.M_RoomData.m_songIDs;
        SwitchSongTabType(SONG_TYPE.ALL, songIDs);
    }

    /// <summary>
    /// 按最新新歌选择歌曲
    /// </summary>
    private void OnMusicTypeSekectNew(bool check)
    {
        if (!check)
        {
            return;
        }
        List<int> songIDs = DataShortcut.M_RoomData.m_songIDs
            .FindAll(songID => Singleton<MusicInfoManager>.instance.GetSongNewHotByID(songID).Contains("new"));
        SwitchSongTabType(SONG_TYPE.NEW, songIDs);
    }

    /// <summary>
    /// 按难度为简单选择歌曲
    /// </summary>
    private void OnMusicTypeSekectEasy(bool check)
    {
        if (!check)
        {
            return;
        }
        List<int> songIDs = DataShortcut.M_RoomData.m_songIDs
            .FindAll(songID => Singleton<MusicInfoManager>.instance.GetSongDiffByID(songID) < 4);
        SwitchSongTabType(SONG_TYPE.EASY, songIDs);
    }

    /// <summary>
    /// 按难度为困难选择歌曲
    /// </summary>
    private void OnMusicTypeSekectDiff(bool check)
    {
        if (!check)
        {
            return;
        }
        List<int> songIDs = DataShortcut.M_RoomData.m_songIDs
            .FindAll(songID => Singleton<MusicInfoManager>.instance.GetSongDiffByID(songID) >= 4);
        SwitchSongTabType(SONG_TYPE.DIFF, songIDs);
    }

    /// <summary>
    /// 切换歌曲筛选方式
    /// </summary>
    private void SwitchSongTabType(SONG_TYPE songTabType, List<int> songIDs)
    {
        // Reselecting the current tab keeps the grid and its selection as they are.
        if (m_songTabType == songTabType)
        {
            return;
        }

        List<int> songIDList = new List<int>();
        if (songIDs.Count != 0)
        {
            // A non-empty list gets a leading 0 entry, which becomes grid index 0 and shifts every
            // song by one.
            songIDList.Add(0);
        }

        songIDList.AddRange(songIDs);
        m_songIDContents.resourceGrid.Reset();
        m_songIDContents.intContents = songIDList;
        m_songIDContents.resourceGrid.refreshCount = m_songIDContents.intContents.Count;

        // With no chosen song, index 0 is selected only on the tab the last choice came from.
        // Otherwise the chosen song's position is used; for example, {0,12,30} with key 30 selects
        // 2, and a song missing from this tab gives -1.
        if (m_songKey == 0)
        {
            if (songTabType == m_songTabTypeSelect)
            {
                m_songIDContents.resourceGrid.selectionIndex = 0;
            }
            
        }
        else
        {
            m_songIDContents.resourceGrid.selectionIndex = songIDList.IndexOf(m_songKey);
        }

        m_songTabType = songTabType;
    }
    
    /// <summary>
    /// 选择歌曲点击
    /// </summary>
    private void ChooseSongClick(GameObject go)
    {
        // Remembering the tab as well lets SwitchSongTabType restore the selection when that tab
        // is shown again.
        m_songKey = (int)m_songIDContents.selectedItem;
        m_songTabTypeSelect = m_songTabType;
        m_songIDContents.resourceGrid.RefreshCells();
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    private void GetSongReward(GameObject go)
    {
        string resName = go.name;
        // The reward index is the last character of the button name, so only indexes 0 to 9 can be
        // expressed; a name ending in 2 raises index 2.
        byte rewardIndex = byte.Parse(resName.Substring(resName.Length - 1));
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_SONG_STAR_GET_REWARD_CLICK, rewardIndex);
    }

    /// <summary>
    /// 领取奖励结果
    /// </summary>
    /// <param name="rewardIndex"></param>
    public void GetSongRewardResult(byte rewardIndex)
    {
        // rewardIndex indexes the button array directly, so it must be below
        // m_rewardGetBtnGroup.Length.
        UIButton button = m_rewardGetBtnGroup[rewardIndex];
        UILabel label = button.transform.GetComponentInChildren<UILabel>();
        label.text = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_PARSE_GET_BUTTON_TIP2];
        button.isEnabled = false;
    }

    /// <summary>
    /// 关闭对话框
    /// </summary>
    private void Close()
    {
        gameObject.SetActive(false);
    }
    #endregion

    #region 底部按钮
    /// <summary>
    /// 确定修改房间设置
    /// </summary>
    private void OnPanelSongBaseOK()
    {
        int sceneIndex = SelectObjectToIndex(m_SceneSelect);
		int modeIndex = SelectObjectToIndex(m_ModelSelect,true);
		// Index -1 means nothing is centered, so the stored dance mode is kept; otherwise the
		// column maps back through sortedMode to a mode number.
		byte modeSelect =  (byte)(modeIndex == -1 ? DataShortcut.M_RoomData.M_DanceMode : (DANCE_MODE)sortedMode[modeIndex]);
        // Passes the scene index, the scene count, the mode, the song key and the current tab
        // type; the dialog closes without waiting for a reply.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CONFIRM_SETTING,
            sceneIndex, m_SceneSelect.transform.childCount, modeSelect, m_songKey, (byte)m_songTabType);
        Close();
    }
    #endregion

    #region 其他方法
    /// <summary>
    /// 选择场景地图idx及总数
    /// </summary>
    /// <param name="isMode">是否是选择模式，模式要反查表</param>
    private int SelectObjectToIndex(UICenterOnChild selection, bool isMode = false)
    {
        // Nothing centered yields -1, which callers check or compare against the 0 and last-index
        // limits.
        if (selection.centeredObject == null)
        {
            return -1;
        }

        string resName = selection.centeredObject.name;
        if (isMode)
        {
            // The name's last two characters are a mode number; for example, a name ending in 03
            // gives mode 3, and its position in sortedMode is returned, or -1 if it is not listed.
            int mode = int.Parse(resName.Substring(resName.Length - 2));
			return Array.IndexOf(sortedMode, (byte)mode);
        }
        
        // For other carousels the last two characters are the index itself, so names must end in
        // two digits.
        return int.Parse(resName.Substring(resName.Length - 2));
    }
    
    /// <summary>
    /// 打开上传歌曲说明
    /// </summary>
    private void OnUploadSongOpenClick()
    {
        SetGameObjectActive(m_UploadSong, true, "Dialog1");
    }

    /// <summary>
    /// 关闭上传歌曲说明
    /// </summary>
    private void OnUploadSongCloseClick()
    {
        SetGameObjectActive(m_UploadSong, false);
    }

    private void OpenTip()
    {
        SetGameObjectActive(m_tips, true, "Dialog1");
    }

    private void CloseTip()
    {
        SetGameObjectActive(m_tips, false);  
    }
    #endregion
}
