/// <summary>
/// Small types of action items.
/// </summary>
public enum ITEM_ACTION_TYPE
{
	CURTAIN_CALL_EFFECT = 1
}
