/// <summary>
/// Request and acknowledgement codes in pairs: each _REQ value is even and its matching _ACK is the
/// next odd value.
/// </summary>
public enum MG_BASE
{
	MG_MRGAPP_REQ,
	MG_MRGAPP_ACK,
	MG_MRGDIV_REQ,
	MG_MRGDIV_ACK,
	MG_MRGACP_REQ,
	MG_MRGACP_ACK,
	MG_CHANGERING_REQ,
	MG_CHANGERING_ACK,
	MG_ESCAPE_REQ,
	MG_ESCAPE_ACK,
	MG_CHECK_ROOM_REQ,
	MG_CHECK_ROOM_ACK,
	MG_MRGWAITACP_REQ,
	MG_MRGWAITACP_ACK
}
