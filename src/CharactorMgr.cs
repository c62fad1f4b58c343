/*
 * Declares an event-controller singleton keyed by int, and a charm table keyed by byte whose rows
 * give the charm value for each charm level. The table also exposes the maximum charm level read
 * from global settings.
 */
using UnityEngine;

public class CharactorEventController : EventControlSingleton<CharactorEventController, int>
{
}

public class CharmTableData : CollectionSingleton<CharmTableData, CharmInfomation, byte>
{
    protected override int indexerFieldID
    {
        get { return 1; }
    }

   public int GetCharm(byte charmLv)
    {
        // An unknown level yields 0 instead of throwing.
        if (_informations.ContainsKey(charmLv))
            return _informations[charmLv].m_Charm;
        return 0;
    }

    public int M_MaxCharmLv
    {
        get {
            GlobalManager.GlobalData tmpGD = Singleton<GlobalManager>.instance["present_charm_lvup"];
            if (tmpGD == null) {
                // Falls back to 80 when the global entry is absent. A non-numeric value makes
                // int.Parse throw FormatException.
                return 80;
            }
            return int.Parse(tmpGD.value);
        }
    }
}

public class CharmInfomation{
    public byte m_CharmLv;
    public int m_Charm;

    public string m_Data;
    public string m_Data2;

    public byte m_StarNum;
    public int m_Score;
}
