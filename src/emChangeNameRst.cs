/// <summary>
/// Result of a rename-card request, as the server sends it.
/// </summary>
public enum emChangeNameRst
{
    emNicknameRenameOK = 0,
    emNicknameRenameNameExist,
    emNicknameRenameErrorDBError,
    emNicknameRenameErrorNameLength,
    emNicknameRenameErrorNoCard,
    emNicknameRenameDataNotRefesh,
}
