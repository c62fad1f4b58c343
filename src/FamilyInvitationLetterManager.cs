/// <summary>
/// Singleton with no members of its own, also marked as a collection singleton.
/// </summary>
public class FamilyInvitationLetterManager : Singleton<FamilyInvitationLetterManager>, ICollectionSingleton {
    public FamilyInvitationLetterManager () { }
}
