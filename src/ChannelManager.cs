/*
 * Keeps a separate table of channel records keyed by slot, independent of ChannelData, with its
 * own fill ratio and state text. AddChannelInfo creates a record for a new slot or overwrites the
 * fields of an existing one. Both the indexer and selectChannel return null for an unknown slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChannelManager : StateManager<ChannelManager>, ICollectionSingleton
{
    public class ChannelInfo
    {
        public int plant;
        public int channel;
        public string strName;
        public int nUserCount;
        public int nMaxUser;

        /// <summary>
        /// Fill ratio for a progress bar, e.g. 50 of 200 users gives 0.25.
        /// </summary>
        public float pro
        {
            get { return nUserCount / (float)nMaxUser; }
        }

        public string state
        {
            get
            {
                // Only an exact match of count and max gives STATE_1. A count above max fails the
                // two-thirds test and gets STATE_3; with max 200, the threshold is 133.
                if (nUserCount == nMaxUser)
                {
                    return UserMgr.getInstance.languageReader[LanguageKey.CHANNEL_MANAGER_STATE_1];
                }
                else if (nUserCount < nMaxUser * 2 / 3)
                {
                    return UserMgr.getInstance.languageReader[LanguageKey.CHANNEL_MANAGER_STATE_2];
                }
                else
                {
                    return UserMgr.getInstance.languageReader[LanguageKey.CHANNEL_MANAGER_STATE_3];
                }
            }
        }
    }

    private Dictionary<int, ChannelInfo> _ChannelInfo = new Dictionary<int, ChannelInfo>();

    public void clear()
    {
        _ChannelInfo.Clear();
    }

    public void AddChannelInfo(int bySlot, string strName, int nUserCount, int nMaxUser,int plant,int channel)
    {
        // A known slot keeps its existing object, so references handed out earlier see the new
        // values.
        if (!_ChannelInfo.ContainsKey(bySlot))
        {
            _ChannelInfo[bySlot] = new ChannelInfo();
        }
        _ChannelInfo[bySlot].strName = strName;
        _ChannelInfo[bySlot].nUserCount = nUserCount;
        _ChannelInfo[bySlot].nMaxUser = nMaxUser;
        _ChannelInfo[bySlot].plant = plant;
        _ChannelInfo[bySlot].channel = channel;
    }

	public ChannelInfo selectChannel(int index)
	{
       return _ChannelInfo.ContainsKey(index) ? _ChannelInfo[index] : null;
	}

    public ChannelInfo this[int bySlot]
    {
        get
        {
            return _ChannelInfo.ContainsKey(bySlot) ? _ChannelInfo[bySlot] : null;
        }
    }

    /// <summary>
    /// Number of distinct slots stored.
    /// </summary>
    public int channelCount
    {
        get { return _ChannelInfo.Count; }
    }

}
