/// <summary>
/// The choice lists of the player info panel: provinces with their cities (strCity runs parallel to
/// strProvince), the cities of the chosen province and the zodiac signs. Entry 0 of strProvince
/// is also shown for a value not set. The game's own place lists are not in the project: only the
/// "not set" entry stands here.
/// </summary>
public class PlayerInfoManger : Singleton<PlayerInfoManger>
{
    public string[] strProvince = { "-" };
    public string[][] strCity = { new string[] { "-" } };
    public string[] chooseCity = { "-" };
    public string[] strZodiac = { "Aries", "Taurus", "Gemini", "Cancer", "Leo", "Virgo", "Libra", "Scorpio", "Sagittarius", "Capricorn", "Aquarius", "Pisces" };

    /// <summary>
    /// Cells of the choice grid; it covers the longest list.
    /// </summary>
    public int nDesCount = 12;

    /// <summary>
    /// The list shown: 0 provinces, 1 cities, 2 zodiac signs.
    /// </summary>
    public int nSelect;
}
