/// <summary>
/// Single play mode, SICHUAN_XUEZHAN, which is also the default value 0.
/// </summary>
public enum MJPlayMode
{
	SICHUAN_XUEZHAN
}
