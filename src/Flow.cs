/// <summary>
/// Invaild is 0, so an unset Flow reads as Invaild, and the five named steps follow as 1 to 5.
/// </summary>
public enum Flow
{
	Invaild,
	VersionCompare,
	PkgUpdate,
	ConfigTabelUpdate,
	ResUpdate,
	OBBUpdate
}
