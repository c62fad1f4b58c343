/// <summary>
/// Login states numbered in declared order, from Inactive at 0 to Finish at 5.
/// </summary>
internal enum LoginState
{
	Inactive,
	Prepare,
	Loading,
	RequestChannel,
	RequestVersionShiled,
	Finish
}
