/*
 * Drives the ladder result screen. The dance result event stores the win flag and extra rewards,
 * shows the screen and starts a timer. The ladder event classifies the score change and hands
 * every value to the matching LadderLevelStatis panel. Once danceCompleteTimeLadder seconds have
 * passed after the dance result, Update switches back to the ladder room a single time.
 */
using MyJSON;
using UnityEngine;

/// <summary>
/// 阶位赛结算
/// </summary>
public class LadderStatis : MonoBehaviour
{
	/// <summary>
	/// 阶位赛阶级结算
	/// </summary>
	[SerializeField]
	private LadderLevelStatis[] m_LadderLevelStatis;

	/// <summary>
	/// 时间
	/// </summary>
	private float m_Time;

	/// <summary>
	/// 结束舞蹈完成的时间
	/// </summary>
	private float m_DanceCompleteTime;

	/// <summary>
	/// 是否点击了返回
	/// </summary>
	private bool m_OnBackClick;

	/// <summary>
	/// 胜负标识
	/// </summary>
	private byte m_WinFlag;

	/// <summary>
	/// 额外金币
	/// </summary>
	private int m_extGold;

	/// <summary>
	/// 额外经验
	/// </summary>
	private int m_extExp;

	/// <summary>
	/// 阶位赛结算种类
	/// </summary>
	private enum StatisType
	{
		/// <summary>
		/// 阶级不变，星级上升
		/// </summary>
		WinStar,

		/// <summary>
		/// 比赛胜利，阶级上升
		/// </summary>
		WinUpStar,

		/// <summary>
		/// 最高阶级，胜利，名次和分数上升
		/// </summary>
		WinUpScore,

		/// <summary>
		/// 阶级不变，星级下降
		/// </summary>
		LoseStar,

		/// <summary>
		/// 比赛失败，阶级下降
		/// </summary>
		LoseDownStar,

		/// <summary>
		/// 最高阶级，同时失败或胜利，名次和分数上升或下降
		/// </summary>
		WinLoseScore,

		/// <summary>
		/// 无结算
		/// </summary>
		NONE
	}

	/// <summary>
	/// Awakes this instance.
	/// </summary>
	void Awake()
	{
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StatisDance, StatisScore);
		EventControl<DanceControl, int>.instance.AddEventHanlder(LadderStatisEvent.StatisDance, StatisLadder);

		m_DanceCompleteTime = Singleton<GlobalManager>.instance.danceCompleteTimeLadder;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// m_Time stays 0 until StatisScore runs, so the timer is idle before any result arrives;
		// m_OnBackClick limits the room change to one trigger.
		if (m_Time != 0 && !m_OnBackClick && EventControl<DanceControl, int>.instance.realTime - m_Time > m_DanceCompleteTime)
		{
			OnBackClick();
		}
	}

	/// <summary>
	/// 点击返回
	/// </summary>
	void OnBackClick()
	{
		m_OnBackClick = true;

		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_GOTO, State.StateLadder);
	}

	/// <summary>
	/// 跳舞结算
	/// </summary>
	/// <param name="args">数据</param>
	void StatisScore(object[] args)
	{
		string data = (string)args[0];
		JsonData jsonData = JsonMapper.ToObject(data);
		m_WinFlag = jsonData["win_flag"].ToByte();
		m_extGold = jsonData["ext_gold"].ToInt();
		m_extExp = jsonData["ext_exp"].ToInt();
		transform.GetChild(0).gameObject.SetActive(true);
		// StatisLadder reads the fields set here, so the dance result must arrive first, or the
		// panel gets zero for the win flag and extras.
		m_Time = EventControl<DanceControl, int>.instance.realTime;
	}

	/// <summary>
	/// 阶位赛分数统计
	/// </summary>
	void StatisLadder(object[] args)
	{
		string data = (string)args[0];
		JsonData jsonData = JsonMapper.ToObject(data);

		int lastScore = jsonData["last_score"].ToInt();
		int lastRank = jsonData["last_rank"].ToInt();
		int currentSocre = jsonData["cur_score"].ToInt();
		int currentRank = jsonData["cur_rank"].ToInt();

		// 上阶位的信息
		int lastLevel;
		int lastStar;
		// Both scores go through the same table lookup, so their levels and stars can be compared
		// directly.
		Singleton<LadderCSVLevel>.instance.GetLevelStarByScore(lastScore, out lastLevel, out lastStar);

		// 现在阶位的信息
		int currentLevel;
		int currentStar;
		Singleton<LadderCSVLevel>.instance.GetLevelStarByScore(currentSocre, out currentLevel, out currentStar);

		StatisType statisType = StatisType.NONE;
		// A score that holds or rises takes the win branches. Example: if both scores map to level
		// 3 and the new one is higher, the type is WinStar and panel 0 is used.
		if (currentSocre >= lastScore)
		{
			if (currentLevel == lastLevel)
			{
				if (currentLevel < 7)
				{
					statisType = StatisType.WinStar;
				}
				else
				{
					statisType = StatisType.WinLoseScore;
				}
			}
			else
			{
				if (currentLevel < 7)
				{
					statisType = StatisType.WinUpStar;
				}
				else
				{
					statisType = StatisType.WinUpScore;
				}
			}
		}
		else
		{
			if (currentLevel == lastLevel)
			{
				if (currentLevel < 7)
				{
					statisType = StatisType.LoseStar;
				}
				else
				{
					statisType = StatisType.WinLoseScore;
				}
			}
			else
			{
				// A loss that changes level is LoseDownStar at any level, including 7 and above.
				statisType = StatisType.LoseDownStar;
			}
		}

		if (statisType != StatisType.NONE)
		{
			// The enum value is the array index, so the panels must follow enum order, with six
			// entries covering every type this method assigns.
			m_LadderLevelStatis[(int)statisType].StatisDance(lastScore, lastRank, lastLevel, lastStar,
				currentSocre, currentRank, currentLevel, currentStar, m_WinFlag, m_extExp, m_extGold);
		}
	}
}
