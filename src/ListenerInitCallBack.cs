/// <summary>
/// Callback that takes one integer state and returns nothing.
/// </summary>
public delegate void ListenerInitCallBack(int state);
