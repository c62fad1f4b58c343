/// <summary>
/// Gender codes as the role groups report them; compared as ints with Gender.
/// </summary>
public enum GENDER
{
    GENDER_FEMALE = (int)Gender.Female,
}
