/*
 * Displays two team score bars, index 0 for red and 1 for blue, against a target score.
 * SetTargetScore resets every bar to zero. UpdateScore parses the shared dance data and takes the
 * first slot of each team. The bar whose player worldName equals the scoring nickname then
 * animates to the new score, shows the master-zone effect and picks a fill sprite.
 */
using MyJSON;
using UnityEngine;

public class DanceBattleScore : DanceBaseScore
{
	[SerializeField]
	private UILabel[] m_nowProgressLabel;
	[SerializeField]
	private UILabel[] m_targetProgressLabel;
	[SerializeField]
	private UISlider[] m_scoreSlider;
	[SerializeField]
	private UISprite[] m_foreground;

	[SerializeField]
	private GameObject[] m_masterZone;

	[SerializeField]
	private ParticleSystem[] m_particles;

	protected override void SetTargetScore(object[] args)
	{
		base.SetTargetScore(args);
		// The label, slider, foreground, master-zone and particle arrays are indexed together and
		// must be at least as long as m_nowProgressLabel.
		for(int i = 0; i < m_nowProgressLabel.Length; ++i)
		{
			m_nowProgressLabel[i].text = "0";
			m_targetProgressLabel[i].text = "/" + m_targetScore;
			m_scoreSlider[i].sliderValue = 0;
		}
	}

	protected override void UpdateScore(int score, string nickName)
	{
		string jsonString = EventControl<DanceControl,int>.instance.danceData;
		JsonData originalData = JsonMapper.ToObject(jsonString);
		// Nothing updates unless both team keys exist; an empty team array would fail at index 0.
		if(originalData.ContainsKey("red_team") && originalData.ContainsKey("blue_team"))
		{
			var redTeamObj = originalData["red_team"];
			var blueTeamObj = originalData["blue_team"];
			var rolesData = originalData["roles"];

			UpdateUserScore(0,redTeamObj[0].ToInt(), rolesData, score, nickName);	
			UpdateUserScore(1,blueTeamObj[0].ToInt(), rolesData, score, nickName);	
		}
	}

	private void UpdateUserScore(int index, int slot, JsonData rolesData, int score, string nickName)
	{
		if(rolesData.ContainsKey(slot.ToString()))
		{	
			var playerInfo = rolesData[slot.ToString()];
			if(nickName == playerInfo["worldName"].ToString())
			{
				m_nowProgressLabel[index].text = score.ToString();
				int targetDistance = Mathf.Abs(m_targetScore - score);
				// Within QTEMasterZone of the target on either side counts as master zone, so
				// overshooting also qualifies.
				bool isMasterZone = Singleton<GlobalManager>.instance.QTEMasterZone >= targetDistance;
				m_masterZone[index].SetActive(isMasterZone);
				m_particles[index].gameObject.SetActive(isMasterZone);
				if(isMasterZone)
					m_particles[index].Play();
				// Closeness, not progress: with target 1000, both 800 and 1200 give distance 200,
				// ratio 0.8 and sprite "8". A score beyond twice the target gives a negative
				// ratio, which the clamp raises to sprite "1".
				float ratio = (m_targetScore - targetDistance)/ (m_targetScore * 1f);
				int mask = Mathf.FloorToInt(ratio * 10);
				mask = mask < 1 ? 1 : mask > 10 ? 10 : mask;
				m_foreground[index].spriteName = mask + "";
				StartCoroutine(NumberChangeTo(m_nowProgressLabel[index], score, m_Duration));
				StartCoroutine(RatioChangeTo(m_scoreSlider[index], ratio, m_Duration));
			}
		}
	}
}
