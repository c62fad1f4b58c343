/// <summary>
/// Result code of a server reply; any other value is a key of the error-code table (ErrorCodeModel).
/// </summary>
public enum ERROR_CODE
{
	SUCC = 0,
}
