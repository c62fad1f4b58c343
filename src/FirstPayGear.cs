
/// <summary>
/// The member names do not set the values: Six is 0 and Twelve is 1.
/// </summary>
public enum FirstPayGear
{
	Six,
	Twelve
}
