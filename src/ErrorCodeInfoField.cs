/// <summary>
/// Public fields of ErrorCodeInfo, counted from 1 as CollectionSingleton.indexerFieldID counts them.
/// </summary>
public enum ErrorCodeInfoField
{
	ERROR_CODE = 1,
}
