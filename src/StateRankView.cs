using UnityEngine;

/// <summary>
/// 国服新国战界面
/// </summary>
public class StateRankView : StateRankBaseView
{
    /// <summary>
    /// 帮助按钮
    /// </summary>
    [SerializeField]
    private GameObject m_HelpBtn;
    /// <summary>
    /// 列表内的帮助界面
    /// </summary>
    [SerializeField]
    private GameObject PanelHelpOnList;
    /// <summary>
    /// 列表外的帮助界面
    /// </summary>
    [SerializeField]
    private GameObject PanelHelpNotOnList;
    /// <summary>
    /// 列表外帮助界面的奖励背景
    /// </summary>
    [SerializeField]
    private GameObject[] HelpReward;
    /// <summary>
    /// 列表外帮助界面的奖励图标
    /// </summary>
    [SerializeField]
    private ResourceLoad[] HelpRewardAvatar;
    /// <summary>
    /// 列表外帮助界面的奖励名称
    /// </summary>
    [SerializeField]
    private UILabel[] HelpRewardName;
    /// <summary>
    /// 列表外帮助界面的奖励数字
    /// </summary>
    [SerializeField]
    private UILabel[] HelpRewardCount;
    /// <summary>
    /// 列表外帮助界面的列表序号文字
    /// </summary>
    [SerializeField]
    private UILabel HelpListNo;

    /// <summary>
    /// Init runs before the help button is wired and before the open event fires, so listeners of
    /// STATERANK_VIEW_OPEN receive a view whose tab buttons and back button are already bound.
    /// </summary>
    private void Awake()
    {
        Init();
        UIEventListener.Get(m_HelpBtn).onClick = OpenHelpDialog;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_VIEW_OPEN, this);
    }

    /// <summary>
    /// Pending picture tasks are cleared and the role is deleted before the close event, so
    /// handlers of STATERANK_VIEW_CLOSE never see a live role from this view.
    /// </summary>
    private void OnDestroy()
    {
        Singleton<PictureChatManager>.instance.ClearTasks();
        this.DeleteRole();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STATERANK_VIEW_CLOSE);
    }

    /// <summary>
    /// 获取当前排序：国服新国战的飘带排序为总值
    /// </summary>
    /// <returns></returns>
    protected override StateRankData.RankSort GetCurSort()
    {
        // This view always uses the Total sort, so every data collection the base class builds
        // here is taken from the Total ranking.
        return StateRankData.RankSort.Total;
    }

    /// <summary>
    /// 帮助按钮和玩家框的开关
    /// </summary>
    /// <param name="active"></param>
    public void HelpButtonSwitch(bool active) { }

    /// <summary>
    /// 打开帮助按钮
    /// </summary>
    /// <param name="btn"></param>
    private void OpenHelpDialog(GameObject btn)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STARRANK_OPENHELP_CLICK);
    }

    /// <summary>
    /// 给帮助界面奖励图标赋值
    /// </summary>
    /// <param name="index"></param>
    /// <param name="resName"></param>
    /// <param name="itemName"></param>
    /// <param name="cnt"></param>
    public void SetReWardData(int index, string resName, string itemName, string cnt)
    {
        this.HelpRewardAvatar[index].resourceName = resName.ToString();
        this.HelpRewardName[index].text = itemName;
        this.HelpRewardCount[index].text = cnt;
    }

    /// <summary>
    /// 奖励开关
    /// </summary>
    /// <param name="index"></param>
    /// <param name="isShow"></param>
    public void SetRewardActive(int index, bool isShow)
    {
        this.HelpReward[index].SetActive(isShow);
    }

    /// <summary>
    /// 设置帮助界面列表外的序列文字
    /// </summary>
    /// <param name="txt"></param>
    public void SetHelpListNo(string txt)
    {
        HelpListNo.text = txt;
    }

    /// <summary>
    /// 打开帮助界面
    /// </summary>
    /// <param name="haveRank"></param>
    public void OpenHelpPanel(bool haveRank)
    {
        SetGameObjectActive(haveRank ? PanelHelpOnList : PanelHelpNotOnList, true);
    }

    /// <summary>
    /// 关闭帮助界面
    /// </summary>
    public void CloseHelpPanel()
    {
        SetGameObjectActive(PanelHelpOnList, false);
        SetGameObjectActive(PanelHelpNotOnList, false);
    }
}
