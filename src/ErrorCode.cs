/// <summary>
/// Errors of the update flow; RequestErrorCode asks the server for the text of a positive code
/// (VersionConfig.ErrorURL + the number).
/// </summary>
public enum ErrorCode
{
	Invaild = -1,
	None = 0,
	NetworkError,
	serverNoticeContext,
	GameNotice,
	UpdatePkgError,
	ConfigTabelError,
	ResPatchKeyMissing,
	Unzip,
	MD5,
	NotEnoughSpace,
}
