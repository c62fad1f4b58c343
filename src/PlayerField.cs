/// <summary>
/// Plain data for a player's gender, name, and 30-slot arrays of part items and part effects.
/// </summary>
public class PlayerField
{
    public int gender;
    public int Gender { get { return gender; } set { gender = value; } }

    public string name;
    public string PlayerName { get { return name; } set { name = value; } }

    public int[] parts = new int[30];

    public int[] partsEft = new int[30];
}
