/// <summary>
/// Starts at 100 so these values stay clear of the other event set at 200.
/// </summary>
internal enum RoleEvent
{
	SignUp = 100,//角色报名
	CreateBadge,//请求创建旗帜
};
