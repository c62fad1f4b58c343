/// <summary>
/// Key columns (indexerFieldID) of config tables: the number of the public field, counting from 1,
/// that keys each row.
/// </summary>
public enum MODEL_FIELD
{
	/// <summary> CommunityMenu rows are keyed by m_Id, their second field. </summary>
	COMMUNITY_MENU = 2
}
