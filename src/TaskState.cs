/// <summary>
/// State of a community or normal task. The numbers are the server's: a closed task is -2, an
/// untouched activity task -1, a task not yet taken 0, then taken, done and rewarded. Callers
/// compare against 0 and cast -1, -2 and 3, so the values must stay.
/// </summary>
public enum TaskState
{
    Invalid = -2,
    Default = -1,
    None = 0,
    NotAccept = 0,
    OnGoing = 1,
    Accomplish = 2,
    RewardAccepted = 3,
}
