/// <summary>
/// State of the VIP sweep claim; the claim reply reports success as CanGet.
/// </summary>
public enum CleanState
{
	CanGet = 1,
}
