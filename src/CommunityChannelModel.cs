/*
 * Looks up CommunityChannel records by integer id and returns a channel's name, or an empty string
 * when that id is not loaded.
 */
using UnityEngine;

public class CommunityChannelModel : CollectionSingleton<CommunityChannelModel, CommunityChannel, int>
{
    protected override int indexerFieldID
    {
        get
        {
            return 1; // id
        }
    }

    public string  getCommunityName(int id) {
        if(ContainsKey(id))
        {
            CommunityChannel _mode = _informations[id];
            return _mode.m_name;
        }
        return string.Empty;
    }
}
