/// <summary>
/// Result code of the room replies; the server answers 0 on success.
/// </summary>
public enum e_ErrorCode
{
    ERROR_SUCCESS = 0,
}
