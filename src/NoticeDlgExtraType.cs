/// <summary>
/// Extra notice dialog content: None is 0 and LeftTime is 1.
/// </summary>
public enum NoticeDlgExtraType
{
	None,
	LeftTime
}
