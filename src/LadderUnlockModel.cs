/// <summary>
/// Record for one ladder unlock entry, held in a collection keyed by an int.
/// </summary>
public class LadderUnlockInfo
{
	public int m_Season;

	public int m_Slot;

	public int m_NeedUnlock;

	public int m_Credits;

	public int m_ProductID;
}
public class LadderUnlockModel : CollectionSingleton<LadderUnlockModel, LadderUnlockInfo, int>
{
	protected override int indexerFieldID
	{
		get
		{
			return 5;
		}
	}
}
