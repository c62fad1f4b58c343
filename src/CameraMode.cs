/// <summary>
/// How the community camera follows its target.
/// </summary>
public enum CameraMode
{
	Follow,
	FixedAngleFollow,
	CloseUp
}
