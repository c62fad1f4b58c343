/*
 * Drives the ladder season reward screen. When the view is initialised, it keeps the view passed
 * in the first event argument and reads the shared LadderData. It then writes the season time line
 * and points the LadderBonusSeasonData singleton at a season ID. M_IsSwitchToNextSeason picks the
 * same season for both, so the dates and the reward rows always agree. Reward-cell clicks arrive
 * with a row and an item index. They are resolved through that singleton to an item code and end
 * as a tip on the view.
 */
using UnityEngine;


//排位赛的SeasonReward界面数据处理
public class LadderSeasonRewardControl : BaseViewControl<LadderSeasonRewardView>
{
    private LadderSeasonRewardView m_View;

    public LadderData ladderData;

    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.LADDER_SEASONREWARD_OPEN);
        AddCloseViewEvent(GameEvent.LADDER_SEASONREWARD_CLOSE);
        AddSingleViewEvent(GameEvent.LADDER_SEASONREWARD_CLICK_CLOSE, OnClickCloseView);
        AddSingleViewEvent(GameEvent.LADDER_REWARD_CELL_CLICKED, OnRewardCellClicked);

    }

    public override void Reset()
    {

    }

    protected override void OnInitView(params object[] objs)
    {
        // objs[0] must be the LadderSeasonRewardView, which sends itself as the only argument when
        // it raises LADDER_SEASONREWARD_OPEN in OnEnable.
        m_View = (LadderSeasonRewardView)objs[0];

        ladderData = DataShortcut.M_LadderData;

        BasicInfoHandle();

    }

    protected override void OnUpdate()
    {

    }

    protected void OpenView(params object[] objs)
    {
        if (m_View)
        {
        }
    }

    /*------------------------------------------------------*/
    //私有方法
    //当前赛季时间结束之前，显示当前赛季的到期时间
    //切换到下一赛季后，显示下一赛季的到期时间
    private void BasicInfoHandle()
    {
        if (null != m_View)
        {
            string timeString = UserMgr.getInstance.languageReader[LanguageKey.Ladder_Season_Time];

            // After the switch, the next season's dates and ID are used. Before it, the current
            // season's are used. LadderSeasonRewardView.OnEnable chooses its title row with the
            // same flag.
            if (ladderData.M_IsSwitchToNextSeason)
            {
                timeString = string.Format(timeString, ladderData.M_nextSeasonState.start_data_format, ladderData.M_nextSeasonState.end_data_format);

                m_View.SetStateTime(timeString);

                Singleton<LadderBonusSeasonData>.instance.SetSeasonInfo(ladderData.M_CurSeasonInfo.GetNextSeasonID());
            }
            else
            {
                timeString = string.Format(timeString, ladderData.M_CurSeasonState.start_data_format, ladderData.M_CurSeasonState.end_data_format);

                m_View.SetStateTime(timeString);

                Singleton<LadderBonusSeasonData>.instance.SetSeasonInfo(ladderData.M_CurSeasonInfo.GetSeasonID());
            }

            // Both branches reach this call, so it runs after whichever season ID was just set.
            Singleton<LadderBonusSeasonData>.instance.AcceptChanges();

        }

    }

    //关闭界面
    private void OnClickCloseView(params object[] objs)
    {
        m_View.gameObject.SetActive(false);
    }

    //响应点击事件,此时打开详情界面
    private void OnRewardCellClicked(params object[] objs)
    {
        // These come from LadderSeasonRewardView.OnRewardDataViewCellClicked: [0] is the grid cell
        // index used as the bonus row, and [1] is the item index parsed from the cell message.
        int selectIndex = (int)objs[0]; //当前行
        int itemIndex = (int)objs[1];   //当前点击的Item

        LadderCSVBonusNode node = Singleton<LadderBonusSeasonData>.instance.GetDataValueAt(selectIndex);
        int itemCode = node.GetItemCode(itemIndex);

        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        // When the lookup yields null, the click is ignored and no tip appears.
        if (null != itemInfo)
        {
            m_View.ShowTips(itemInfo.itemName, itemInfo.tips);
        }
    }

}
