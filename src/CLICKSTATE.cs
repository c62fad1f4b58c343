/// <summary>
/// State of a forwarded Android key, as the keyState field of AndroidHandleEvent gives it: 0 when
/// the key goes down, 1 when it is released.
/// </summary>
public enum CLICKSTATE
{
    Began = 0,
    Ended = 1,
}
