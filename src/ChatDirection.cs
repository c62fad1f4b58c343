/// <summary>
/// Direction of a chat line; ChatInfo reads 0 as received and 1 as sent.
/// </summary>
public enum ChatDirection
{
    Receive = 0,
    Send = 1,
}
