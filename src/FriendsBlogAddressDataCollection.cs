/*
 * Keeps an ordered list of address strings, each wrapped in a FriendsBlogAddressInfo, with a
 * selected position that the DataCollection accessors expose. Items are only ever appended, so to
 * replace the list a caller runs Clear before SetInfos.
 */
using System.Collections.Generic;

public class FriendsBlogAddressDataCollection : DataCollection<FriendsBlogAddressInfo> {
    private List<FriendsBlogAddressInfo> m_Infos = new List<FriendsBlogAddressInfo>();

    public override int count { get { return this.m_Infos.Count; } }

    private int m_SelectIndex = 0;
    public override int selectIndex { get { return this.m_SelectIndex; } set { this.m_SelectIndex = value; } }

    public void Clear() {
        this.m_SelectIndex = 0;
        this.m_Infos.Clear();
    }

    /// <summary>
    /// Returns null, instead of throwing, when index is at or past the end.
    /// </summary>
    public override FriendsBlogAddressInfo GetDataValueAt(int index) { return this.m_Infos.Count > index ? this.m_Infos[index] : null; }

    public void AddInfo(string address) {
        FriendsBlogAddressInfo info = new FriendsBlogAddressInfo();
        info.SetInfo(address);
        this.m_Infos.Add(info);
    }

    public void SetInfos(List<string> address) {
        for (int i = 0; i < address.Count; i++) {
            FriendsBlogAddressInfo info = new FriendsBlogAddressInfo();
            info.SetInfo(address[i]);
            this.m_Infos.Add(info);
        }
    }
}
