
/// <summary>
/// Lists four codes, 0 to 3, with each request name followed by its acknowledgment name.
/// </summary>
public enum FIRST_PAY_BASE
{
	FP_GETINFO_REQ,
	FP_GETINFO_ACK,
	FP_GETREWARD_REQ,
	FP_GETREWARD_ACK,
}
