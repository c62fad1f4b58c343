namespace Utility
{
    /// <summary>
    /// Called by Timers with the parameter it was added with.
    /// </summary>
    public delegate void TimerCallback(object param);
}
