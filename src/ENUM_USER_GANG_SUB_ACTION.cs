/// <summary>
/// Kind of kong in a settlement entry; a concealed kong reads as xiayu, any other as guafeng.
/// </summary>
public enum ENUM_USER_GANG_SUB_ACTION
{
	ENUM_DARK_GANG_ACTION = 1
}
