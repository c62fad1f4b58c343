/*
 * List-backed collection of plan rows. It exposes count and indexed access through DataCollection,
 * is filled by AddInformation, and is ordered by Sort.
 */
using System.Collections.Generic;

public class SuperTeamShowPlanDataCollection : DataCollection<SuperTeamShowPlanInfo> {
    private List<SuperTeamShowPlanInfo> _information = new List<SuperTeamShowPlanInfo>();

    public override int count {
        get { return _information.Count; }
    }

    public override SuperTeamShowPlanInfo GetDataValueAt(int index) {
        return _information[index];
    }

    public void AddInformation(SuperTeamShowPlanInfo info) {
        _information.Add(info);
    }

    public void Clear() {
        _information.Clear();
    }

    /// <summary>
    /// Orders rows ascending by screen, and by tNo within the same screen. For example, (screen 2,
    /// tNo 1), (1, 3), (1, 2) becomes (1, 2), (1, 3), (2, 1).
    /// </summary>
    public void Sort() {
        _information.Sort(delegate(SuperTeamShowPlanInfo a, SuperTeamShowPlanInfo b) {
            if (a.screen == b.screen) {
                return a.tNo - b.tNo;
            }
            else {
                return a.screen - b.screen;
            }
        });
    }
}
