/// <summary>
/// Rank-keyed collection, indexed by a byte, of result rows for the end-of-dance screen;
/// DanceStatis rebuilds it on each result and adds an empty row at key 0. Each StatisInformation
/// holds one or two players sharing a rank, with the second player's fields left empty for solo
/// entries. The derived properties join the two nicknames with "&amp;" for pairs, report whether a
/// second player exists, and compare either nickname with the local player's nickname to tell self
/// from others. The grade byte is also exposed cast to GradeLevel.
/// </summary>
public class DanceStatisManager : CollectionSingleton<DanceStatisManager, DanceStatisManager.StatisInformation, byte>
{
    public class StatisInformation
    {
        public byte rank;

        public string name { get { return string.IsNullOrEmpty(nickname2) ? nickname : nickname + "&" + nickname2; } }
        public bool group { get { return !string.IsNullOrEmpty(nickname2); } }
        public bool self { get { return nickname == DataShortcut.GetMyDatail().M_NickName || nickname2 == DataShortcut.GetMyDatail().M_NickName; } }
        public bool others { get { return nickname != DataShortcut.GetMyDatail().M_NickName || !string.IsNullOrEmpty(nickname2); } }
        public bool self1 { get { return nickname == DataShortcut.GetMyDatail().M_NickName; } }
        public bool others1 { get { return nickname != DataShortcut.GetMyDatail().M_NickName; } }
        public bool self2 { get { return nickname2 == DataShortcut.GetMyDatail().M_NickName; } }
        public bool others2 { get { return !string.IsNullOrEmpty(nickname2) && nickname2 != DataShortcut.GetMyDatail().M_NickName; } }


        public string nickname;
        public string nickname2;
        public string head;
        public string head2;
        public byte grade;
        public GradeLevel gradeLevel { get { return (GradeLevel)grade; } }
        public int combo;
        public int score;
        public int dressItemCode;
        public int dressItemCode2;
        public string serverName;
        public int gsCode;
        public uint memId;
        public int gsCode2;
        public uint memId2;
    }

    protected override int indexerFieldID { get { return 1; } }
}
