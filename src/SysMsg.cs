/// <summary>
/// Majors of system messages. CL_ACTIVITY is the activity range; CL_HACK has no range named in the
/// client, so it takes one above every major.
/// </summary>
public enum SysMsg
{
    CL_ACTIVITY = Major.ACTIVITY_BASE,
    CL_HACK = 59000,
}
