/*
 * Shows the end-of-round settlement screen: four MJGameOverCalPlayer panels, a score summary, a
 * bound entry list and the selected player's wall. Awake and OnDestroy announce the view with open
 * and close events. The refresh methods take PlayerOverData and CalInfosCollection values.
 */
using System;
using UnityEngine;

public class MJGameOverCalView : BaseView
{
	[SerializeField]
	private MJGameOverCalPlayer[] m_players;
	// 没有分数变化的时候,显示这个,和一个筹码图片
	[SerializeField]
	private UISprite m_heShow;
	// 有分数变化的时候,显示这些
	[SerializeField]
	private GameObject m_winFailShow;
	[SerializeField]
	private UILabel m_winFailCoinJin;
	[SerializeField]
	private UILabel m_winFailCoinYin;

	[SerializeField]
	private UIDataView m_dataView;

	[SerializeField]
	private MJPaiWall m_wall;

	void Awake()
	{
		// Passes itself with the open event so listeners can hold this view.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MJGAMEOVERCAL_VIEW_OPEN, this);
	}
	private void OnDestroy()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MJGAMEOVERCAL_VIEW_CLOSE);
	}
	
	/// <summary>
	/// Assumes four panels and four data entries. An isInit above zero also rebuilds names, scores
	/// and role models; otherwise only the selection frames change, so models are not recreated on
	/// every selection.
	/// </summary>
	public void refreshPlayers( Byte isInit, Byte selectIndex, Byte mySlot, PlayerOverData[] datas)
	{
		for (Byte i = 0; i < 4; ++i)
		{
			// 没有渲染模型的时候显示
			if (isInit > 0)
			{
				m_players[i].refreshNoChange(selectIndex, mySlot, datas[i]);
				m_players[i].refreshRenderShow(datas[i]);
			}
			m_players[i].refreshSelectUI(selectIndex, datas[i]);
		}
	}
	public void attachDataCollection(CalInfosCollection data)
	{
		m_dataView.DataCollection = data;
	}

	public void refreshCalList(CalInfosCollection data)
	{
		data.AcceptChanges();
	}

	public void onCloseJiesuan()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
			.TriggerEvent(GameEvent.MJGAMEOVERCAL_VIEW_SHOW, false);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
			.TriggerEvent(GameEvent.MAHJONGROOM_VIEW_RESET);
	}

	/// <summary>
	/// Zero change shows m_heShow; otherwise a gain goes to the Jin label and a loss to the Yin
	/// label. The wall is set in either case.
	/// </summary>
	public void refreshUI(PlayerOverData data)
	{
		
		Int32 totalChange = data.getTotalChangeScore();

		if (totalChange == 0)
		{
			m_heShow.alpha = 1;
			m_winFailShow.SetActive(false);
		}
		else
		{
			m_heShow.alpha = 0;
			m_winFailShow.SetActive(true);
			if (totalChange > 0)
			{
				m_winFailCoinJin.text = "+"+CommonUtil.ForMatCoinNumber(totalChange);
				m_winFailCoinYin.text = string.Empty;
			}
			else
			{
				m_winFailCoinJin.text = string.Empty;
				Int32 abs = Math.Abs(totalChange);
				m_winFailCoinYin.text = "-" + CommonUtil.ForMatCoinNumber(abs);
			}
		}
		m_wall.SetMJPaiWall(data.m_wall);
	}
}
