/*
 * Controls the mahjong game-over settlement view. On init it attaches the shared show list to the
 * view and shows the local player's own slot with type 1. onShowSelectPlayer records the selected
 * slot, refreshes the player row, rebuilds the show list from the selected player's flows, then
 * refreshes the list and the details.
 */
using UnityEngine;

public class MJGameOverCalControl : BaseViewControl<MJGameOverCalView>
{
    public MJGameOverCalControl()
    {
    }
    
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        //创建
        AddCreateViewEvent(GameEvent.MJGAMEOVERCAL_VIEW_CREATE);
        //打开界面
        AddOpenViewEvent(GameEvent.MJGAMEOVERCAL_VIEW_OPEN);
        //关闭界面
        AddCloseViewEvent(GameEvent.MJGAMEOVERCAL_VIEW_CLOSE);
        //玩家选中
        AddSingleViewEvent(GameEvent.MJGAMEOVERCAL_VIEW_SHOW_SELECT_PLAYER, onShowSelectPlayer);
    }

    protected override void OnCreateView(params object[] objs)
    {

    }

	protected override void OnInitView(params object[] objs)
	{
		// Without acn nothing is attached or shown; the error goes to DebugLogError, whose body is
		// empty.
		if (acn != null)
		{
			MJGameOverCalData gameOverCalData = DataShortcut.M_MJGameOverCalData;

            acn.attachDataCollection(gameOverCalData.M_ShowList);
			//刷新玩家
			onShowSelectPlayer(DataShortcut.M_MahjongRoomData.M_MySlot, (byte)1);
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("MJGameOverCal View Missing!");
		}
	}

	/// <summary>
	/// 玩家按下.
	/// </summary>
	/// <param name="objs"></param>
	private void onShowSelectPlayer(params object[] objs)
	{
		// Both arguments must be boxed bytes; this is why OnInitView casts 1 to byte, since a
		// boxed int would fail to unbox here.
		byte selectSlot = (byte)objs[0];
		byte selectType = (byte)objs[1];

		//当前数据
        MJGameOverCalData gameOverCalData = DataShortcut.M_MJGameOverCalData;
		//记录当前选择
		gameOverCalData.M_SelectSlot = selectSlot;
		//刷新玩家
		byte mySlot = DataShortcut.M_MahjongRoomData.M_MySlot;
		// M_SelectSlot is assigned before getSelectPlayers is called below.
		acn.refreshPlayers(selectType, selectSlot, mySlot, gameOverCalData.getPlayers());
		//刷新详情
		PlayerOverData playerOverData = gameOverCalData.getSelectPlayers();
        // Clearing first leaves only the current player's flows in the list; without it, each new
        // selection would add to the entries of the last one.
        gameOverCalData.M_ShowList.Clear();
        //牌桌
        for (int i = 0; i < playerOverData.m_flows.count; i++)
        {
            MJCalEvdevanShuiCell calCell = playerOverData.m_flows.GetDataValueAt(i);
            gameOverCalData.M_ShowList.AddInformation(calCell);
        }
		acn.refreshCalList(gameOverCalData.M_ShowList);
		acn.refreshUI(playerOverData);
	}

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {

    }
}
