
/// <summary>
/// Lists four codes, 0 to 3, with each request name even and its acknowledgment the next odd value.
/// </summary>
public enum GUIDE_BASE
{
	GUIDE_GET_STEP_ID_REQ,
	GUIDE_GET_STEP_ID_ACK,
	GUIDE_GET_SET_ID_REQ,
	GUIDE_GET_SET_ID_ACK
}
