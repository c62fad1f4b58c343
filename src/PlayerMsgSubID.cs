/// <summary>
/// Minors of MsgID.Player for renaming: a request is even and its reply the next number.
/// </summary>
public enum PlayerMsgSubID
{
    emPlayerCheckRandomName = 190,
    emPlayerRename = 192,
}
