/// <summary>
/// The guide's partners in the new player's room: one dancer of the other gender, unnamed (the
/// guide round calls it Partner0), wearing nothing of its own.
/// </summary>
public class NewPlayerRoomPartners : IFakeRoleDataSource
{
    public PlayerField[] GetFakePlayerField()
    {
        PlayerField partner = new PlayerField();
        partner.gender = (int)(DataShortcut.GetMyDatail().M_Gender == Gender.Male ? Gender.Female : Gender.Male);
        return new[] { partner };
    }
}
