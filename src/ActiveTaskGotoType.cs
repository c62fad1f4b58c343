/// <summary>
/// ActiveTaskInfo.m_GotoType: 1 walks to a community building (m_Destination is its menu key),
/// 2 opens a prefab (m_Destination is "prefab;param").
/// </summary>
public enum ActiveTaskGotoType
{
	Community = 1,
	TargetPrefab = 2,
}
