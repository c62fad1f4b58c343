/*
 * Keyed table of MusicInfo records with int keys, using field index 1 as the key; both handler
 * overrides just call the base.
 */
using UnityEngine;

public class PlayerMusicInfoModel : CollectionSingleton<PlayerMusicInfoModel, MusicInfo, int>
{
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }

    protected override bool OnInformationHanlder(MusicInfo information)
    {
        return base.OnInformationHanlder(information);
    }

    protected override void AllInformationHanlder()
    {
        base.AllInformationHanlder();
    }
}
