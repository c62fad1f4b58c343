/*
 * Keeps the player's saved post drafts in memory and in a binary file under the base path.
 * ReadText is a coroutine that refills the collection from the file, keeping only entries whose
 * member id matches the player and loading each photo from its own file named by timestamp and
 * index. AddInfoToWrite and Remove change the list and then rewrite the whole file through
 * WriteText, which preserves entries that belong to other member ids. Each entry is an
 * int32-counted record of member id, timestamp, text, song id and photo count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class FriendsBlogDraftBoxData : BaseData
{
    const string CONST_DRAFT_BOX = "FriendImage/DraftBox/";
    const string CONST_DRAFT_BOX_FILENAME = "DraftBox.txt";

    FriendsBlogDraftBoxDataCollection m_Info = new FriendsBlogDraftBoxDataCollection();

    public FriendsBlogDraftBoxData()
    {

    }

    public FriendsBlogDraftBoxDataCollection GetDraftBoxDataCollection()
    {
        return m_Info;
    }

    public FriendsBlogDraftBoxInfo GetInfo(int index)
    {
        return m_Info.GetDataValueAt(index);
    }

    /// <summary>
    /// The photo count is read before the entry is removed, because it decides how many
    /// timestamp_index files to delete. Example: a draft with 3 photos and timestamp T deletes T_0,
    /// T_1 and T_2. An index past the end does nothing.
    /// </summary>
    public void Remove(int index)
    {
        var info = m_Info.GetDataValueAt(index);
        if (info != null)
        {
            int count = info.M_PhotoCount;
            m_Info.RemoveAt(index);
            m_Info.AcceptChanges();

            string nameWithoutPriex = CONST_DRAFT_BOX + info.M_TimeStamp;
            for (int i = 0; i < count; i++)
            {
                TxtFileHelper.DeleteFile(nameWithoutPriex + "_" + i);
            }

            WriteText();
        }
    }

    /// <summary>
    /// Sets the flag on each draft, then calls AcceptChanges on the collection, as Remove does
    /// after a change.
    /// </summary>
    public void SetEditState(bool isEdit)
    {
        for (int i = 0; i < m_Info.count; i++)
        {
            m_Info.GetDataValueAt(i).SetEdit(isEdit);
        }
        m_Info.AcceptChanges();
    }

    /// <summary>
    /// New drafts go to the front of the list; when 30 are already held, the last one is dropped
    /// first.
    /// </summary>
    public void AddInfoToWrite(string content, int songId, List<FriendsBlogPhotoInfo> photos)
    {
        m_Info.Insert(DateTime.Now, content, songId, photos);
        WriteText();
    }

    public IEnumerator ReadText(Action act)
    {
        string pathName = VersionConfig.GetBasePath() + CONST_DRAFT_BOX;
        string fileName = pathName + CONST_DRAFT_BOX_FILENAME;

        // A missing file ends the coroutine without calling act.
        if (!File.Exists(fileName))
        {
            Singleton<LogManager>.instance.DebugLogError("Could not find file " + fileName);
            yield break;
        }

        using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
        {
            BinaryReader br = new BinaryReader(fs);
            m_Info.Clear();

            // One list is reused for every entry; this works because SetInfo copies the photos it
            // keeps into the draft's own list.
            List<FriendsBlogPhotoInfo> photos = new List<FriendsBlogPhotoInfo>();

            // Field order here must match what WriteText writes: member id, timestamp, string,
            // song id, photo count.
            int count = br.ReadInt32();

            for (int i = 0; i < count; i++)
            {
                long memberId = br.ReadInt64();
                long timeStamp = br.ReadInt64();
                string inputContent = br.ReadString();
                int songId = br.ReadInt32();
                int photoCount = br.ReadInt32();

                photos.Clear();
                var first = new FriendsBlogPhotoInfo();
                // Photo k of an entry is read from "<timestamp>_<k>" in the draft folder through a
                // file URL.
                if (photoCount > 0)
                {
                    for (int k = 0; k < photoCount; k++)
                    {
                        string fileName1 = pathName + timeStamp + "_" + k;
                        using (WWW www = new WWW("file:///" + fileName1))
                        {
                            yield return www;
                            if (www.isDone)
                            {
                                var it = new FriendsBlogPhotoInfo();
                                it.SetByteData(www.texture, www.bytes);
                                photos.Add(it);
                            }
                        }
                        // The first photo is kept separately as the draft's thumbnail, which
                        // M_Texture returns.
                        if(k == 0)
                        {
                            using (WWW www = new WWW("file:///" + fileName1))
                            {
                                yield return www;
                                if (www.isDone)
                                {
                                    var it = new FriendsBlogPhotoInfo();
                                    it.SetByteData(www.texture, www.bytes);
                                    first = it;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no photos, a bare photo object is passed; SetInfo keeps only photos
                    // whose M_HasPhoto is true.
                    photos.Add(new FriendsBlogPhotoInfo());
                }

                // Entries from other member ids are still read past, so the stream stays aligned,
                // but they are not added.
                if (memberId == DataShortcut.M_FriendsBlogData.GetMyMemberID())
                {
                    m_Info.Add(timeStamp, inputContent, songId, photos, first);
                }
            }

            br.Close();
            fs.Close();
        }

        // Runs only after every entry and photo has been read.
        act();
    }

    void WriteText()
    {
        string pathName = VersionConfig.GetBasePath() + CONST_DRAFT_BOX;
        string fileName = pathName + CONST_DRAFT_BOX_FILENAME;

        if (!File.Exists(pathName))
        {
            Directory.CreateDirectory(pathName);
        }

        // Entries saved under another member id are copied as they are from the old file and
        // written after this player's, so their drafts stay.
        MemoryStream others = new MemoryStream();
        int otherCount = 0;
        if (File.Exists(fileName))
        {
            byte[] oldFile = File.ReadAllBytes(fileName);
            BinaryReader br = new BinaryReader(new MemoryStream(oldFile));
            // Only the header fields are read, just to find where each entry ends. Photos live in
            // separate files, so an entry is exactly these five fields, and start to the current
            // position covers its bytes.
            for (int n = br.ReadInt32(); n > 0; n--)
            {
                int start = (int)br.BaseStream.Position;
                long memberId = br.ReadInt64();
                br.ReadInt64();
                br.ReadString();
                br.ReadInt32();
                br.ReadInt32();
                if (memberId != DataShortcut.M_FriendsBlogData.GetMyMemberID())
                {
                    others.Write(oldFile, start, (int)br.BaseStream.Position - start);
                    otherCount++;
                }
            }
        }

        using (FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
        {
            BinaryWriter bw = new BinaryWriter(fs);
            // The header count covers the player's drafts plus the other members' entries appended
            // after them.
            bw.Write(m_Info.count + otherCount);

            for (int i = 0; i < m_Info.count; i++)
            {
                var info = m_Info.GetDataValueAt(i);
                // The current player's member id is written for every in-memory draft, because
                // only those drafts were loaded.
                bw.Write(DataShortcut.M_FriendsBlogData.GetMyMemberID());
                bw.Write(info.M_TimeStamp);
                bw.Write(info.M_Content);
                bw.Write(info.M_SongId);
                bw.Write(info.M_PhotoCount);

                // Photo files are written only for photo drafts without music; index numbers them
                // from 0 in the same order Remove and ReadText use.
                if (!info.M_HasMusic && info.M_HasPhoto)
                {
                    int index = 0;
                    info.GetPhoto((photo) => 
                    {
                        File.WriteAllBytes(pathName + info.M_TimeStamp + "_" + index++, photo);
                    });
                }
            }
            // The other members' records are copied back unchanged, after this player's.
            bw.Write(others.ToArray());

            bw.Close();
            fs.Close();
        }
    }

    public void Reset()
    {
    }

}
/// <summary>
/// A capped list of at most 30 drafts. Add appends, as ReadText does in file order, while Insert
/// puts a new draft at the front. Both drop the last entry when full, so with 30 entries Insert
/// removes entry 29 and the count stays 30.
/// </summary>
public class FriendsBlogDraftBoxDataCollection : DataCollection<FriendsBlogDraftBoxInfo>
{
    const int m_MaxCount = 30;

    List<FriendsBlogDraftBoxInfo> m_Infos = new List<FriendsBlogDraftBoxInfo>();

    public override int count
    {
        get { return m_Infos.Count; }
    }

    public override FriendsBlogDraftBoxInfo GetDataValueAt(int index)
    {
        return m_Infos.Count > index ? m_Infos[index] : null;
    }

    public void Add(long timeStamp, string content, int songId, List<FriendsBlogPhotoInfo> photos, FriendsBlogPhotoInfo first)
    {
        Add(CommonUtil.GetTime(timeStamp), content, songId, photos,first);
    }

    public void Add(DateTime time, string content, int songId, List<FriendsBlogPhotoInfo> photos, FriendsBlogPhotoInfo first)
    {
        FriendsBlogDraftBoxInfo info = new FriendsBlogDraftBoxInfo();
        info.SetInfo(time, content, songId, photos);
        info.SetFirstPhoto(first);
        if (m_Infos.Count >= m_MaxCount)
        {
            m_Infos.RemoveAt(m_Infos.Count-1);
        }
        m_Infos.Add(info);
    }

    public void Insert(DateTime time, string content, int songId, List<FriendsBlogPhotoInfo> photos)
    {
        FriendsBlogDraftBoxInfo info = new FriendsBlogDraftBoxInfo();
        info.SetInfo(time, content, songId, photos);
        if (m_Infos.Count >= m_MaxCount)
        {
            m_Infos.RemoveAt(m_Infos.Count - 1);
        }
        m_Infos.Insert(0, info);
    }

    public void RemoveAt(int index)
    {
        m_Infos.RemoveAt(index);
    }

    public void Clear()
    {
        m_Infos.Clear();
    }
}

/// <summary>
/// SetInfo keeps photos only when the song id is 0, so a draft holds either music or photos, never
/// both.
/// </summary>
public class FriendsBlogDraftBoxInfo
{
    DateTime m_Time;
    long m_TimeStamp;
    string m_Content;
    int m_SongId;
    List<FriendsBlogPhotoInfo> m_Photos = new List<FriendsBlogPhotoInfo>();
    bool m_IsEdit = false;
    FriendsBlogPhotoInfo m_firstPhoto=new FriendsBlogPhotoInfo(); 
    public FriendsBlogDraftBoxInfo()
    {

    }

    public void SetFirstPhoto(FriendsBlogPhotoInfo info)
    {
        m_firstPhoto=info;
    }

    public void SetInfo(DateTime time, string content, int songId, List<FriendsBlogPhotoInfo> photos)
    {
        m_Time = time;
        // The stored timestamp is what names the photo files and what the file records, so it ties
        // the entry to its images.
        m_TimeStamp = CommonUtil.GetTimeStamp(time);
        m_Content = content;
        m_SongId = songId;
        if (songId == 0)
        {
            for (int i = 0; i < photos.Count; i++)
            {
                if (photos[i].M_HasPhoto)
                {
                    m_Photos.Add(photos[i]);
                }
            }
        }
    }

    public void SetEdit(bool isEdit)
    {
        m_IsEdit = isEdit;
    }

    public bool M_HasPhoto
    {
        get 
        {
            return m_Photos.Count > 0&&!M_HasMusic; 
        }
    }

    public bool M_NoHasPhoto
    {
        get 
        {
            return !M_HasPhoto&&!M_HasMusic;
        }
    }

    public List<FriendsBlogPhotoInfo> GetPhotos()
    {
        return m_Photos;
    }

    /// <summary>
    /// Hands each photo's bytes to the callback in list order, skipping any without a photo.
    /// </summary>
    public void GetPhoto(Action<byte[]> photo)
    {
        for (int i = 0; i < m_Photos.Count; i++)
        {
            if(m_Photos[i].M_HasPhoto)
            {
                photo(m_Photos[i].M_Data);
            }
        }
    }
   

    /// <summary>
    /// Counts every kept photo; these all passed the M_HasPhoto check in SetInfo.
    /// </summary>
    public int M_PhotoCount
    {
        get { return m_Photos.Count; }
    }

    public int M_SongId
    {
        get { return m_SongId; }
    }

    /// <summary>
    /// Falls back to the texture of a fresh photo object when no first photo was set.
    /// </summary>
    public Texture M_Texture
    {
        get { return m_firstPhoto.M_Texture; }
    }

    public string M_Content
    {
        get { return m_Content; }
    }

    public string M_Time
    {
        get 
        {
            return CommonUtil.GetTimeString(m_TimeStamp);
        }
    }

    public long M_TimeStamp
    {
        get { return m_TimeStamp; }
    }

    public bool M_IsEdit
    {
        get { return m_IsEdit; }
    }

    public bool M_HasMusic
    {
        get { return m_SongId > 0; }
    }
    
    public string M_MusicPic
    {
        get { return m_SongId.ToString(); }
    }

}
