/// <summary>
/// Gift rank kind; the value indexes two-slot arrays (0 or 1) and is the server's valType.
/// </summary>
public enum EFrisBlogRankKind
{
    EFrisBlogRankKind_Send = 0,     //赠送榜
    EFrisBlogRankKind_Recv = 1,     //接收榜
}
