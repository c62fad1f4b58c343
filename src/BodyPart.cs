/// <summary>
/// Avatar slots that AvatarInfo.RestPart and ShowPart take (int): the mount is the rider slot; the
/// title and the name are no worn part and take the one slot past them, which nothing hides.
/// </summary>
public static class BodyPart
{
	public const int EBP_MOUNT = (int)PlayerPart.Rider;
	public const int EBP_TITLE = (int)PlayerPart._Last;
	public const int EBP_NICKNAME = (int)PlayerPart._Last;
}
