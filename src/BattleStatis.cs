/*
 * Receives the StatisDance event and hands the roles array to one score panel: the score-mode
 * panel in ladder score mode, otherwise a panel chosen by player count.
 */
using UnityEngine;
using MyJSON;

public class BattleStatis : MonoBehaviour
{
    [SerializeField]
    private BattleScoreStatis[] m_BattleScoreStatis;

    [SerializeField]
    private BattleScoreStatis m_ScoreModeStatis;

    void Awake()
    {
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StatisDance, StatisDance);
    }

    void StatisDance(params object[] args)
    {
        string json = (string)args[0];
        MyJSON.JsonData data = MyJSON.JsonMapper.ToObject(json);
        MyJSON.JsonData rolesData = data["roles"];
        if (DataShortcut.M_LadderData.IsLadderScoreMode)
        {
            m_ScoreModeStatis.StatisDance(rolesData);
        }
        else 
        {
            // Example: 1 or 2 roles use panel 0 and 3 or 4 use panel 1; an empty array gives (0 -
            // 1) / 2 = 0 under integer division.
            m_BattleScoreStatis[(rolesData.Count - 1) / 2].StatisDance(rolesData);
        }
    }
}
