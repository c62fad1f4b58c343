/// <summary>
/// Two move directions: Up is 0, and so the default, and Down is 1.
/// </summary>
public enum MoveType
{
	Up,
	Down
}
