/// <summary>
/// Empty singleton with only a parameterless constructor and no members.
/// </summary>
public class FamilyDetailManager : Singleton<FamilyDetailManager> {
    public FamilyDetailManager ()
    { }
}
