/*
 * Keeps an ordered list of integer year, month or day entries with a selected position for a
 * birthday picker. AddInfo appends one entry, and Clear empties the list and puts the selection
 * back to 0.
 */
using System.Collections.Generic;

public class FriendsBlogBirthDayDataCollection : DataCollection<FriendsBlogBirthDayInfo> {
    private List<FriendsBlogBirthDayInfo> m_Infos = new List<FriendsBlogBirthDayInfo>();

    public override int count { get { return this.m_Infos.Count; } }

    /// <summary>
    /// Returns null when index is at or past the end.
    /// </summary>
    public override FriendsBlogBirthDayInfo GetDataValueAt(int index) { return this.m_Infos.Count > index ? this.m_Infos[index] : null; }

    private int m_SelectIndex = 0;
    public override int selectIndex { get { return this.m_SelectIndex; } set { this.m_SelectIndex = value; } }

    public void Clear() {
        this.m_SelectIndex = 0;
        this.m_Infos.Clear();
    }

    public void AddInfo(int day) {
        FriendsBlogBirthDayInfo info = new FriendsBlogBirthDayInfo();
        info.SetInfo(day);
        this.m_Infos.Add(info);
    }
}
