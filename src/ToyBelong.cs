/// <summary>
/// Who a toy is for, as the toys table gives it.
/// </summary>
public enum ToyBelong
{
	Any,
	Man,
	Woman
}
