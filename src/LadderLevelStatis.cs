/*
 * Fills one ladder result panel from the previous and current level, stars, rank and score.
 * StatisDance picks a layout by comparing the two levels. Below level 7 it arranges star and
 * max-star objects through the three Format helpers, which hide objects, highlight sprites and
 * retime tween delays. From level 7 up it shows ranks and runs AnimateScore, which counts the
 * score label between two values over m_Duration. It then sets both level icons, the win flag and
 * the extra reward line.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 阶位赛等级结算
/// </summary>
public class LadderLevelStatis : MonoBehaviour
{
	/// <summary>
	/// 胜负标志
	/// </summary>
	[SerializeField]
	private UISprite m_WinFlag;

	/// <summary>
	/// 上一星级图标
	/// </summary>
	[SerializeField]
	private UISprite m_LastIcon;

	/// <summary>
	/// 当前星级图标
	/// </summary>
	[SerializeField]
	private UISprite m_CurIcon;

	/// <summary>
	/// 胜负标志图片名称数组
	/// 0：胜利，1：失败，2：平局，3：连胜
	/// </summary>
	private readonly string[] FlagName = new string[] { "Shenli", "Shibai", "Pingju", "Liansheng" };

	/// <summary>
	/// 上一名次
	/// </summary>
	[SerializeField]
	private UILabel m_LastRank;

	/// <summary>
	/// 当前名次
	/// </summary>
	[SerializeField]
	private UILabel m_CurRank;

	/// <summary>
	/// 当前分数
	/// </summary>
	[SerializeField]
	private UILabel m_CurScore;

	/// <summary>
	/// 上个阶级的星
	/// </summary>
	[SerializeField]
	private GameObject[] m_LastStars;

	/// <summary>
	/// 上个阶级的最大显示的星
	/// </summary>
	[SerializeField]
	private GameObject[] m_LastMaxStars;

	/// <summary>
	/// 当前的星
	/// </summary>
	[SerializeField]
	private GameObject[] m_CurStars;

	/// <summary>
	/// 当前的最大显示的星
	/// </summary>
	[SerializeField]
	private GameObject[] m_CurMaxStars;

	/// <summary>
	/// 额外奖励
	/// </summary>
	[SerializeField]
	private GameObject m_ExtGet;
	/// <summary>
	/// 额外金币
	/// </summary>
	[SerializeField]
	private GameObject m_extGold;
	/// <summary>
	/// 额外经验
	/// </summary>
	[SerializeField]
	private GameObject m_extExp;

	/// <summary>
	/// 额外标题
	/// </summary>
	[SerializeField]
	private UILabel m_extTitel;

	/// <summary>
	/// 动画时间
	/// </summary>
	[SerializeField]
	private float m_Duration = 0.5f;

	/// <summary>
	/// 高亮星图片名称
	/// </summary>
	private const string highlightStar = "Icon_Star";

	/// <summary>
	/// 显示结算
	/// </summary>
	/// <param name="lastScore">上一分数</param>
	/// <param name="lastRank">上一名次</param>
	/// <param name="lastLevel">上一阶级</param>
	/// <param name="lastStar">上一个阶级显示星的数量</param>
	/// <param name="currentScore">分数</param>
	/// <param name="currentRank">名次</param>
	/// <param name="currentLevel">阶级</param>
	/// <param name="currentStar">当前阶级显示星的数量</param>
	/// <param name="winFlag">胜负标识，0为胜，1为负，2为平</param>
	public void StatisDance(int lastScore, int lastRank, int lastLevel, int lastStar, int currentScore, int currentRank, int currentLevel, int currentStar, byte winFlag, int extExp, int extGold)
	{
		// The panel must be active before the StartCoroutine calls below, because Unity does not
		// start coroutines on an inactive object.
		gameObject.SetActive(true);

		if (currentLevel == lastLevel)
		{
			// 前六个阶级，单独播放
			if (currentLevel < 7)
			{
				// Same level below 7: the stars between lastStar and currentStar are left to
				// animate. Example with lastStar 2, currentStar 3 and MaxStar 5: stars 0 and 1 are
				// hidden and their max stars highlighted, stars from index 3 up are hidden, and
				// max stars from index 5 up are hidden, so only star 2 plays.
				int leftMaxStar = Singleton<LadderCSVLevel>.instance[currentLevel].MaxStar;

				if (currentStar > lastStar)
				{
					FormatLeftStarUp(m_CurStars, m_CurMaxStars, lastStar);
					FormatRightStar(m_CurStars, m_CurMaxStars, currentStar, leftMaxStar);
				}
				else if (currentStar < lastStar)
				{
					// On a drop the roles swap: the first currentStar stars keep only their
					// position tweens and lose their max stars, and stars from lastStar up are
					// hidden, so the stars between the two counts play.
					FormatLeftStarDown(m_CurStars, m_CurMaxStars, currentStar);
					FormatRightStar(m_CurStars, m_CurMaxStars, lastStar, leftMaxStar);
				}
				else
				{
					for (int i = 0; i < m_CurStars.Length; i++)
					{
						m_CurStars[i].SetActive(false);
					}

					for (int i = 0; i < m_CurMaxStars.Length; i++)
					{
						GameObject maxStar = m_CurMaxStars[i];
						if (i < currentStar)
						{
							UISprite sprite = maxStar.GetComponent<UISprite>();
							if (sprite != null)
							{
								sprite.spriteName = highlightStar;
							}
						}
						else if (i >= leftMaxStar)
						{
							maxStar.SetActive(false);
						}
					}
				}
			}
			else
			{
				m_LastRank.text = lastRank == -1 ? "--" : lastRank.ToString();
				m_CurRank.text = currentRank == -1 ? "--" : currentRank.ToString();
				StartCoroutine(AnimateScore(lastScore, currentScore));
			}
		}
		else if (currentLevel > lastLevel)
		{
			// Level up: the previous row shows stars from lastStar up to its MaxStar animating to
			// full. The current row shows its currentStar stars, or from level 7 its rank and a
			// score counting up from that level's score value.
			int rightMaxStar = Singleton<LadderCSVLevel>.instance[lastLevel].MaxStar;
			FormatLeftStarUp(m_LastStars, m_LastMaxStars, lastStar);
			FormatRightStar(m_LastStars, m_LastMaxStars, rightMaxStar, rightMaxStar);

			if (currentLevel < 7)
			{
				int leftMaxStar = Singleton<LadderCSVLevel>.instance[currentLevel].MaxStar;
				FormatRightStar(m_CurStars, m_CurMaxStars, currentStar, leftMaxStar);
			}
			else
			{
				m_CurRank.text = currentRank == -1 ? "--" : currentRank.ToString();
				int leftMaxStar = Singleton<LadderCSVLevel>.instance[currentLevel].score;
				StartCoroutine(AnimateScore(leftMaxStar, currentScore));
			}
		}
		// 距离下降一个级别
		else
		{
			// Level down: on the previous row, stars 0 to lastStar-1 stay to animate. On the
			// current row every star below its MaxStar stays active, but the first currentStar of
			// them keep only their position tweens and lose their max stars.
			int rightMaxStar = Singleton<LadderCSVLevel>.instance[lastLevel].MaxStar;
			FormatRightStar(m_LastStars, m_LastMaxStars, lastStar, rightMaxStar);
			int leftMaxStar = Singleton<LadderCSVLevel>.instance[currentLevel].MaxStar;
			FormatLeftStarDown(m_CurStars, m_CurMaxStars, currentStar);
			FormatRightStar(m_CurStars, m_CurMaxStars, leftMaxStar, leftMaxStar);
		}
		m_LastIcon.spriteName = Singleton<LadderCSVLevel>.instance[lastLevel].iconName;
		m_CurIcon.spriteName = Singleton<LadderCSVLevel>.instance[currentLevel].iconName;
		// winFlag indexes FlagName directly, so it must be 0 to 3 or the lookup throws.
		m_WinFlag.spriteName = FlagName[winFlag];

		setExtUIInfo(extGold,extExp);
	}
	/// <summary>
	/// 设置额外的显示信息
	/// </summary>
	/// <param name="extGold"></param>
	/// <param name="extExp"></param>
	private void setExtUIInfo(int extGold, int extExp) {
		// Only one extra line is shown, and gold takes precedence when both are positive. Example:
		// gold 50 and exp 20 give "+50" with the gold object shown.
		if (extGold > 0 || extExp > 0)
		{
			m_ExtGet.SetActive(true);
			string gold_custom = "+";
			if (extGold > 0)
			{
				m_extGold.SetActive(true);
				m_extExp.SetActive(false);
				gold_custom += extGold.ToString();
			}
			else
			{
				m_extGold.SetActive(false);
				m_extExp.SetActive(true);
				gold_custom += extExp.ToString();
			}
			m_extTitel.text = gold_custom;
		}
		else
		{
			m_ExtGet.SetActive(false);
		}
	}
	/// <summary>
	/// 上升一个级别，格式化左边的星级
	/// </summary>
	/// <param name="leftStars">左边星</param>
	/// <param name="leftMaxStars">左边最多显示星</param>
	/// <param name="leftStar">左边星的数量</param>
	private void FormatLeftStarUp(GameObject[] leftStars, GameObject[] leftMaxStars, int leftStar)
	{
		for (int i = 0; i < leftStar; i++)
		{
			float delay = 0;

			if (i < leftStars.Length)
			{
				TweenAlpha tweenAlpha = leftStars[i].GetComponent<TweenAlpha>();
				if (tweenAlpha != null)
				{
					delay += tweenAlpha.delay;
				}
				Delay delay1 = leftStars[i].GetComponent<Delay>();
				if (delay1 != null)
				{
					delay += delay1.delayTime;
				}
				leftStars[i].SetActive(false);
			}

			if (i < leftMaxStars.Length)
			{
				UISprite sprite = leftMaxStars[i].GetComponent<UISprite>();
				if (sprite != null)
				{
					sprite.spriteName = highlightStar;
				}
				TweenAlpha tweenAlpha2 = leftMaxStars[i].GetComponent<TweenAlpha>();
				if (tweenAlpha2 != null)
				{
					Delay delay2 = leftMaxStars[i].GetComponent<Delay>();
					if (delay2 != null)
					{
						// The max star's fade delay becomes the star's TweenAlpha delay plus its
						// Delay time, less the max star's own Delay time; a star at 0.2 plus 0.3
						// with a max star Delay of 0.1 gives a fade delay of 0.4.
						delay -= delay2.delayTime;
					}
					tweenAlpha2.delay = delay;
				}
			}
		}
	}

	/// <summary>
	/// 下降一个级别，格式化左边的星级
	/// </summary>
	/// <param name="leftStars">左边星</param>
	/// <param name="leftMaxStars">左边最多显示星</param>
	/// <param name="leftStar">左边星的数量</param>
	private void FormatLeftStarDown(GameObject[] leftStars, GameObject[] leftMaxStars, int leftStar)
	{
		for (int i = 0; i < leftStar; i++)
		{
			if (i < leftStars.Length)
			{
				UITweener[] uiTweens = leftStars[i].GetComponents<UITweener>();
				foreach (var v in uiTweens)
				{
					if (v is TweenPosition)
					{
						continue;
					}
					// Every tweener except TweenPosition is disabled, so these stars stay visible
					// and keep moving without their other effects.
					v.enabled = false;
				}
			}
			
			if (i < leftMaxStars.Length)
			{
				leftMaxStars[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// 右边格式化上星级
	/// </summary>
	/// <param name="rightStars">右边星</param>
	/// <param name="rightMaxStars">右边最多显示星</param>
	/// <param name="rightStar">右边星的数量</param>
	/// <param name="rightMaxStar">右边最多显示星的数量</param>
	private void FormatRightStar(GameObject[] rightStars, GameObject[] rightMaxStars, int rightStar, int rightMaxStar)
	{
		// Stars from index rightStar onward are hidden. Max stars from rightMaxStar onward are
		// hidden too, and each one kept below it has its Delay time lowered to at most that of the
		// matching hidden star.
		for (int i = rightStar; i < rightStars.Length; i++)
		{
			Delay delay = rightStars[i].GetComponent<Delay>();
			rightStars[i].SetActive(false);

			if (i < rightMaxStars.Length)
			{
				if (i >= rightMaxStar)
				{
					rightMaxStars[i].SetActive(false);
				}
				else if (delay != null)
				{
					Delay delay2 = rightMaxStars[i].GetComponent<Delay>();
					if (delay2 != null)
					{
						delay2.delayTime = Mathf.Min(delay2.delayTime, delay.delayTime);
					}
				}
			}
		}
	}

	/// <summary>
	/// 动画分数
	/// </summary>
	/// <param name="from">从</param>
	/// <param name="to">到</param>
	/// <returns></returns>
	IEnumerator AnimateScore(int from, int to)
	{
		if (from != to)
		{
			// Both numbers are padded to fixed widths so the label keeps its layout while
			// counting. Example, 1200 to 1350: digit 4, difference 150, digitDiff 3, sign "+",
			// giving "1200 [00FF00]+150".
			int digit = Mathf.Max(from, to).ToString().Length;
			int difference = Mathf.Abs(to - from);
			int digitDiff = (difference).ToString().Length;
			string sign = to > from ? "+" : "-";
			m_CurScore.text = from.ToString().PadLeft(digit, ' ') + " [00FF00]" + sign + difference.ToString().PadLeft(digitDiff, ' ');
			UITweener tween = m_CurScore.GetComponent<UITweener>();
			while (tween.enabled)
			{
				yield return 1;
			}
			float time = EventControl<DanceControl, int>.instance.realTime;
			float passTime = 0;
			do
			{
				yield return 1;
				passTime = EventControl<DanceControl, int>.instance.realTime - time;

				float factor = passTime / m_Duration;

				// Mathf.Lerp clamps factor at 1, so the last frame lands on to; halfway through
				// the example it shows 1275 and +75, padded to three places.
				int score = (int)Mathf.Lerp(from, to, factor);
				int curDiff = Mathf.Abs(to - score);
				m_CurScore.text = score.ToString().PadLeft(digit, ' ') + " [00FF00]" + sign + curDiff.ToString().PadLeft(digitDiff, ' ');
			} while (passTime < m_Duration);
		}
		// Ends on the bare score, which is also the only text shown when from equals to.
		m_CurScore.text = to.ToString();
	}
}
