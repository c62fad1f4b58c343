/*
 * Holds the server's channel list grouped by planet and exposes it as a paged collection for a
 * data view, with one page per planet. ChannelInfo is one channel record with a derived fill ratio
 * and crowd-state text. ChannelData wraps a ChannelDataCollection, which keeps a list per planet
 * and the planet IDs in arrival order. SetPage chooses the planet whose list count and
 * GetDataValueAt then serve.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChannelInfo {

    ushort m_PlanetID;
    ushort m_ChannelID;
    string m_StrChannelName;
    int m_MaxUser;
    int m_CurUser;
    int m_ExpMulti;
    int m_GBMulti;

    public ushort M_PlanetID {
        get {
            return m_PlanetID;
        }
    }

    public ushort M_ChannelID {
        get {
            return m_ChannelID;
        }
    }

    public string M_StrChannelName {
        get {
            return m_StrChannelName;
        }
    }

    /// <summary>
    /// Fill ratio for the progress bar, e.g. 150 of 300 users gives 0.5. Because the division is in
    /// float, a zero max yields Infinity or NaN instead of throwing.
    /// </summary>
    public float M_ProgressBarValue {
        get {
            return (float)m_CurUser / (float)m_MaxUser;
        }
    }

    /// <summary>
    /// Integer division sets the thresholds. With max 300, two thirds is 200, so 150 users gives
    /// STATE_2, 250 gives STATE_3, and 300 or more gives STATE_1.
    /// </summary>
    public string M_State {
        get {
            if (m_CurUser >= m_MaxUser) {
                return UserMgr.getInstance.languageReader[LanguageKey.CHANNEL_MANAGER_STATE_1];
            } else if (m_CurUser < (m_MaxUser * 2) / 3) {
                return UserMgr.getInstance.languageReader[LanguageKey.CHANNEL_MANAGER_STATE_2];
            } else {
                return UserMgr.getInstance.languageReader[LanguageKey.CHANNEL_MANAGER_STATE_3];
            }
        }
    }

    public void SetInfo(ushort planetid, ushort channelid, string channelname, int maxuser, int curuser, int expmulti, int gbmulti) {
        m_PlanetID = planetid;
        m_ChannelID = channelid;
        m_StrChannelName = channelname;
        m_MaxUser = maxuser;
        m_CurUser = curuser;
        m_ExpMulti = expmulti;
        m_GBMulti = gbmulti;
    }
}

public class ChannelData : BaseData {

    /// <summary>
    /// Number of planet names read and skipped in each planet-list message.
    /// </summary>
    public const int MAX_PLANET = 20;

    ChannelDataCollection m_DataCollection = new ChannelDataCollection();

    public void Reset() {
        m_DataCollection.Clear();
    }

    public void AddChannelInfo(ushort planetID, ushort channelID, string channelName, int maxUser, int curUser, int expMulti, int GBMulti) {
        ChannelInfo tmpCI = new ChannelInfo();
        tmpCI.SetInfo(planetID, channelID, channelName, maxUser, curUser, expMulti, GBMulti);
        // Records are only appended, so a channel sent twice appears twice in its planet's list.
        m_DataCollection.SetKey(planetID, tmpCI);
    }

    public string GetChannelName(ushort planetID, ushort channelid) {
        // The lookup returns null for an unknown channel ID, and reading the name then throws
        // NullReferenceException. An unknown planet ID throws KeyNotFoundException.
        return m_DataCollection.GetChannelInfoByPidAndCid(planetID, channelid).M_StrChannelName;
    }

    /// <summary>
    /// Uses the planet and channel stored in the player's details, which are set after a successful
    /// channel selection.
    /// </summary>
    public string GetMyChannelName() {
        UserDetail myUserDetail = DataShortcut.GetMyDatail();
        ushort planetID = myUserDetail.GetPlanetID();
        ushort channelid = myUserDetail.GetChannelID();
        return m_DataCollection.GetChannelInfoByPidAndCid(planetID, channelid).M_StrChannelName;
    }

    public int ChannelListCount() {
        return m_DataCollection.count;
    }

    public ChannelDataCollection GetChannelDataCollection() {
        return m_DataCollection;
    }

    public void AcceptChanges() {
        m_DataCollection.AcceptChanges();
    }

    public ChannelInfo GetChannelInfoByIndex(int index) {
        return m_DataCollection.GetDataValueAt(index);
    }

    public void SetPage(int page) {
        m_DataCollection.SetPage(page);
    }
}

public class ChannelDataCollection : DataCollection<ChannelInfo> {
    /// <summary>
    /// Planet currently shown. count and GetDataValueAt read only this planet's list.
    /// </summary>
    ushort m_planetID;
    Dictionary<ushort, List<ChannelInfo>> m_ChannelList = new Dictionary<ushort, List<ChannelInfo>>();
    /// <summary>
    /// Planet IDs in first-seen order. Page n maps to element n-1.
    /// </summary>
    List<ushort> m_planetIDs = new List<ushort>();

    public void Clear() {
        m_ChannelList.Clear();
    }

    /// <summary>
    /// SetPage must have chosen a planet present in m_ChannelList, or the lookup throws
    /// KeyNotFoundException.
    /// </summary>
    public override int count {
        get {
            return m_ChannelList[m_planetID].Count;
        }
    }

    public int PlanetNum {
        get {
            return m_ChannelList.Count;
        }
    }

    public void SetKey(ushort planetid, ChannelInfo key) {
        if (!m_ChannelList.ContainsKey(planetid)) {
            m_ChannelList.Add(planetid, new List<ChannelInfo>());
            m_planetIDs.Add(planetid);
        }
        m_ChannelList[planetid].Add(key);
    }

    public void SetPage(int curpage) {
        // Pages are one-based: page 1 gives m_planetIDs[0]. Page 0, or a page beyond the planet
        // count, throws ArgumentOutOfRangeException.
        m_planetID = m_planetIDs[curpage - 1];
        AcceptChanges();
    }

    public override ChannelInfo GetDataValueAt(int index) {
        return m_ChannelList[m_planetID][index];
    }

    public ChannelInfo GetChannelInfoByPidAndCid(ushort planetid, ushort channelid) {
        // Linear scan that returns the first channel with a matching ID, or null if there is none.
        for (int i = 0; i < m_ChannelList[planetid].Count; ++i) {
            if (m_ChannelList[planetid][i].M_ChannelID == channelid) {
                return m_ChannelList[planetid][i];
            }
        }
        return null;
    }
}
