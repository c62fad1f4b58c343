/// <summary>
/// Owns the single scene list shared with the view and appends one cell per scene entry, marking as
/// current the cell whose ID equals the player's current scene ID.
/// </summary>
public class ActiveCommunitySceneListData:BaseData
{
	private CommunitySceneList m_sceneList = new CommunitySceneList();
	public ActiveCommunitySceneListData ()
	{ }
	public CommunitySceneList getSceneList()
	{
		return m_sceneList;
	}
	
	/// <summary>
	/// Cells are only appended here; a repeated ID gives a second cell.
	/// </summary>
	public void addSceneInfo(int cannelId,int nMaxCount, int nCount, string name)
	{
		bool isCurr = DataShortcut.M_InterActiveCommunityData.M_SceneId == cannelId ? true : false;
		CommunitySceneInfoCell cell = new CommunitySceneInfoCell();
		cell.setData(cannelId, nMaxCount, nCount, name, isCurr);
		m_sceneList.AddInformation(cell);
	}
	
	public void Reset ()
	{ }
}
