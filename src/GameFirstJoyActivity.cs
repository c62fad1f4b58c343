
/// <summary>
/// Holds six friend-blog enums, each numbered from 0; None is 0 in two of them but 4 in
/// FriendsBlogSettingType.
/// </summary>
public enum FriendsBlogEntryType
{
	FirstPage,
	SelfHomePage,
	OtherHomePage
}

public enum FriendsBlogRelation
{
	None,
	Attention,
	CommonAttention
}

public enum FriendsBlogSettingType
{
	All,
	Attention,
	Fans,
	My,
	None
}

public enum FriendsBlogSocialType
{
	RecentlyVisit,
	Attention,
	Fans,
	CommonAttention,
	Forbidden,
	/// <summary>
	/// Count equals 5, the number of members before it.
	/// </summary>
	Count
}

public enum FriendsListType
{
	All,
	Hot,
	Attention,
	My,
	MyMessage,
	MyMarkPost
}

public enum FriendsDressUpType
{
	None,
	Dynamic,
	Comment,
	Flotage,
	Head,
	HomePage
}
