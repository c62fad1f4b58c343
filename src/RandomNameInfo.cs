/// <summary>
/// Data row for one random-name entry: an id and four strings.
/// </summary>
public class RandomNameInfo
{
    public int id;
    public string preFix;
    public string symbol;
    public string maleName;
    public string femaleName;
}
