using System.Collections.Generic;

/// <summary>
/// The system songs, from the SongInfo config table, keyed by song id. Songs marked as background
/// music are also the lobby's background music list.
/// </summary>
public class MusicInfoManager : CollectionSingleton<MusicInfoManager, MusicInfoManager.SongInfo, int>
{
    public class SongInfo
    {
        public int songId;
        public string title = string.Empty;
        public string singer = string.Empty;
        public float bpm;
        public float startTime;
        public float endTime;
        public int notes;
        public int difficulty;
        public string cd = string.Empty;
        public string newHot = string.Empty;
        public int weight;
        /// <summary> 1 marks a background music song. </summary>
        public int isBgm;
    }

    protected override int indexerFieldID
    {
        get { return 1; }
    }

    public bool ContainsSongId(int songId)
    {
        return ContainsKey(songId);
    }

    SongInfo GetSong(int songId)
    {
        return ContainsKey(songId) ? this[songId] : null;
    }

    /// <summary> An unknown id gives an empty title. </summary>
    public string GetSongTitleByID(int songId)
    {
        SongInfo song = GetSong(songId);
        return song != null ? song.title : string.Empty;
    }

    public string GetSongTitleById(int songId)
    {
        return GetSongTitleByID(songId);
    }

    public string GetSinger(int songId)
    {
        SongInfo song = GetSong(songId);
        return song != null ? song.singer : string.Empty;
    }

    public float GetSongBPMByID(int songId)
    {
        SongInfo song = GetSong(songId);
        return song != null ? song.bpm : 0f;
    }

    public float GetSongStartTimeByID(int songId)
    {
        SongInfo song = GetSong(songId);
        return song != null ? song.startTime : 0f;
    }

    public float GetSongEndTimeByID(int songId)
    {
        SongInfo song = GetSong(songId);
        return song != null ? song.endTime : 0f;
    }

    public int GetSongNotesByID(int songId)
    {
        SongInfo song = GetSong(songId);
        return song != null ? song.notes : 0;
    }

    public int GetSongDiffByID(int songId)
    {
        SongInfo song = GetSong(songId);
        return song != null ? song.difficulty : 0;
    }

    public string GetSongCDByID(int songId)
    {
        SongInfo song = GetSong(songId);
        return song != null ? song.cd : string.Empty;
    }

    public string GetSongNewHotByID(int songId)
    {
        SongInfo song = GetSong(songId);
        return song != null ? song.newHot : string.Empty;
    }

    public int GetWeight(int songId)
    {
        SongInfo song = GetSong(songId);
        return song != null ? song.weight : 0;
    }

    /// <summary> The id of the first song with that title, or -1. </summary>
    public int GetSongIdByName(string songName)
    {
        foreach (int key in keys)
        {
            if (this[key].title == songName)
            {
                return key;
            }
        }
        return -1;
    }

    /// <summary> A random system song id, or -1 when the table is empty. </summary>
    public int RandomSong()
    {
        List<int> songIds = keys;
        if (songIds.Count == 0)
        {
            return -1;
        }
        return songIds[UnityEngine.Random.Range(0, songIds.Count)];
    }

    /// <summary> Background music songs, each under its own song id, in id order. </summary>
    public SortedDictionary<int, int> GetBgmInfos()
    {
        SortedDictionary<int, int> bgmInfos = new SortedDictionary<int, int>();
        foreach (int key in keys)
        {
            if (this[key].isBgm == 1)
            {
                bgmInfos[key] = key;
            }
        }
        return bgmInfos;
    }

    /// <summary> The first background music song, or -1 when none is marked. </summary>
    public int BgmSongID()
    {
        foreach (KeyValuePair<int, int> bgmInfo in GetBgmInfos())
        {
            return bgmInfo.Value;
        }
        return -1;
    }
}
