/*
 * Presents the ladder season reward panel and relays user input as game events to
 * LadderSeasonRewardControl. Enabling the panel registers it with PopupMask, announces it with
 * LADDER_SEASONREWARD_OPEN, hooks the grid and tip popup callbacks, and picks the title and avatar
 * sprites for the displayed season. Disabling undoes each of those registrations. Showing a tip is
 * split in two: ShowTips stores the text, moves the mask to the Notice layer and opens the popup.
 * OnPupupDidLoaded then writes the stored text into the popup's labels once opening finishes.
 */
using UnityEngine;

public class LadderSeasonRewardView : BaseView
{
	/// <summary>
    /// 标题图片
    /// </summary>
    public GameObject titleSprite;
    
    public UILabel timeLabel;

    //头像
    [SerializeField]
    private UISprite m_AvatarSprite;

    /// <summary>
    /// 排位赛奖励显示的GridView
    /// </summary>
    [SerializeField]
    private UIDataView m_RewardDataView;

    /// <summary>
    /// 排位赛奖励Item详情
    /// </summary>
    [SerializeField]
    private Popup m_RewardTips;

    [SerializeField]
    private PopupMask m_PopupMask;




    #region 角色组
    private RoleGroup m_RoleGroup;
    #endregion

    /// <summary>
    /// These hold the tip text between ShowTips and the PopupFinished callback that copies it into
    /// the popup's labels.
    /// </summary>
    private string m_TipsTitle = string.Empty;
    private string m_TipsContent = string.Empty;

    void OnEnable()
    {
        PopupMask.instance.Add(TransCache, string.Empty);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_SEASONREWARD_OPEN, this);

        m_RewardDataView.ItemClicked += OnRewardDataViewCellClicked;
        m_RewardTips.CloseFinished += OnPupupClose;
        m_RewardTips.PopupFinished += OnPupupDidLoaded;

        //根据赛季，显示对应的标题
        LadderData curLadderData = DataShortcut.M_LadderData;
        
        // The season is chosen by the same M_IsSwitchToNextSeason flag the control uses for the
        // time text, so the title matches the dates shown.
        byte seasonID=0;
        if (curLadderData.M_IsSwitchToNextSeason)
        {
            // The status table is read at the season ID minus one. For example, season 3 reads
            // entry 2.
            seasonID = (byte)(curLadderData.M_CurSeasonInfo.GetNextSeasonID() - 1);

        }
        else
        {
            seasonID = (byte)(curLadderData.M_CurSeasonInfo.GetSeasonID() - 1);

        }

        LadderCSVSeasonStatusNode node = Singleton<LadderCSVSeasonStatus>.instance.GetDataValueAt(seasonID);

        if (node != null)
        {
            //setTitleSprite
            titleSprite.GetComponent<UISprite>().spriteName = node.bonusTitle;

            m_AvatarSprite.spriteName = node.rewardShowIconName1;
            // Only mode 0 combined with gender value 0 swaps in the second avatar icon. Every
            // other combination keeps rewardShowIconName1.
            if (node.mode == 0 && (int)DataShortcut.GetMyDatail().M_Gender == 0)
            {
                m_AvatarSprite.spriteName = node.rewardShowIconName2;
            }
        }
       
       
	}
	
	void OnDisable()
	{
        // OnDisable reverses each OnEnable registration so that re-enabling the panel does not
        // attach the handlers twice.
        PopupMask.instance.Remove(TransCache);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_SEASONREWARD_CLOSE, new object[]{});

        m_RewardDataView.ItemClicked -= OnRewardDataViewCellClicked;
        m_RewardTips.CloseFinished -= OnPupupClose;
        m_RewardTips.PopupFinished -= OnPupupDidLoaded;
        
   	}

    //赛季时间显示
    public void SetStateTime(string time)
    {
        timeLabel.text = time;
    }

    //点击关闭按钮，关闭界面
    public void ClickBackBtn()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_SEASONREWARD_CLICK_CLOSE, new object[] { });
    }

    //奖励cell点击响应事件
    public void OnRewardDataViewCellClicked(int cellIndex, int dataIndex, string message)
    {
        // The cell message must hold the item's index within the row as digits. int.Parse throws
        // otherwise, and then no event is raised.
        int itemIndex = int.Parse(message);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_REWARD_CELL_CLICKED, new object[] { cellIndex, itemIndex});
       
    }

    /// <summary>
    /// 显示提示信息
    /// </summary>
    /// <param name="title"></param>
    /// <param name="tips"></param>
    public void ShowTips(string title, string tips)
    {
        m_TipsTitle = title;
        m_TipsContent = tips;
        // Auto check-up stays off while the tip is open. OnPupupClose turns it back on.
        PopupMask.autoCheckUp = false;
        // The mask and every child transform move to the Notice layer for the tip. OnPupupClose
        // moves them back to Dialog1.
        m_PopupMask.gameObject.layer = LayerMask.NameToLayer("Notice");
        foreach (Transform transTemp in m_PopupMask.GetComponentsInChildren<Transform>())
        {
            transTemp.gameObject.layer = LayerMask.NameToLayer("Notice");
        }
        m_RewardTips.Open();
        m_RewardTips.gameObject.layer = LayerMask.NameToLayer("Notice");


        // The popup is shifted by the gap between the pointer's world position and the top-right
        // (max) corner of its widget bounds, so that corner lands on the pointer. For example,
        // bounds max (2, 1) with the pointer at (0.5, 0.2) moves it by (-1.5, -0.8). The z offset
        // is 0.
        Bounds bd = NGUIMath.CalculateAbsoluteWidgetBounds(m_RewardTips.transform, false, false);
        Vector3 vec = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
        Transform transTempTwo = m_RewardTips.transform;
            transTempTwo.position = transTempTwo.position + new Vector3((vec.x - bd.max.x), vec.y - bd.max.y);
    }

    /// <summary>
    /// 纸娃娃加载完毕
    /// </summary>
    /// <param name="go"></param>
    private void OnPupupDidLoaded(GameObject go)
    {
        UILabel m_TipName = null;
        UILabel m_TipContent = null;
        UIButton m_UseBtn = null;
        UIButton m_UnUseBtn = null;
        // Children are matched by object name. If a name is absent, its variable stays null and
        // the null checks below skip it.
        foreach (UILabel label in m_RewardTips.GetComponentsInChildren<UILabel>())
        {
            if (label.name == "Labelname")
            {
                m_TipName = label;
            }
            if (label.name == "LabelTips")
            {
                m_TipContent = label;
            }
        }
        foreach (UIButton btn in m_RewardTips.GetComponentsInChildren<UIButton>())
        {
            if (btn.name == "ButtonUse")
            {
                m_UseBtn = btn;
            }
            if (btn.name == "ButtonUnUse")
            {
                m_UnUseBtn = btn;
            }
        }
        // Both use buttons are hidden in this tip, and only the title and text are filled.
        if (m_UseBtn != null)
        {
            m_UseBtn.gameObject.SetActive(false);
        }
        if (m_UnUseBtn != null)
        {
            m_UnUseBtn.gameObject.SetActive(false);
        }
        if (m_TipName != null)
        {
            m_TipName.text = m_TipsTitle;
        }
        if (m_TipContent != null)
        {
            m_TipContent.text = m_TipsContent;
        }
    }

    //关闭
    void OnPupupClose(GameObject go)
    {
        
        m_PopupMask.gameObject.layer = LayerMask.NameToLayer("Dialog1");
        foreach (Transform transTemp in m_PopupMask.GetComponentsInChildren<Transform>())
        {
            transTemp.gameObject.layer = LayerMask.NameToLayer("Dialog1");
        }
        PopupMask.autoCheckUp = true;
    }
}
