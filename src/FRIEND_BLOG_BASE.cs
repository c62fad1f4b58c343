
/// <summary>
/// Lists ten codes, 0 to 9, so each request name has an even value and its acknowledgment the next
/// odd value.
/// </summary>
public enum FRIEND_BLOG_BASE
{
	FC_LOGIN_REQ,
	FC_LOGIN_ACK,
	FC_ADD_DYNAMIC_REQ,
	FC_ADD_DYNAMIC_ACK,
	FC_DEL_DYNAMIC_REQ,
	FC_DEL_DYNAMIC_ACK,
	FC_DYNAMIC_LIST_REQ,
	FC_DYNAMIC_LIST_ACK,
	FC_DYNAMIC_DETAIL_REQ,
	FC_DYNAMIC_DETAIL_ACK,
}
