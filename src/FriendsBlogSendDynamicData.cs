/*
 * Holds the state of the post being composed: text, visibility, song id, photo slots, chosen
 * remind users and GPS choice. The control and other screens share it through DataShortcut. Photos
 * are kept in FriendsBlogPhotoDataCollection as slots; below the nine-photo cap the last slot is
 * an empty add slot, and M_CurPhotoCount counts real photos by checking whether that slot has
 * bytes. A slot is waiting for upload while it has bytes but no name, and it gets its name when
 * the upload key is written back. GPS choices keep a blank entry at index 0 that means no
 * location, and ClearSendDynamic returns everything to an empty post.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendsBlogSendDynamicData : BaseData
{
    public const int m_PhotoMaxSize = 1024;
    public const int m_MaxSendDynamicPhotos = 9;
    /// <summary>
    /// Cap on chosen remind users, checked in SetRemindUserSelect.
    /// </summary>
    public const int m_MaxRemindUserPhotosCount = 10;

    private SendDynamicAuth m_SendDynamicAuth;
    private int m_SongId;
    private string m_SendDynamicInputContent = string.Empty;

    private FriendsBlogPhotoDataCollection m_SendDynamicPhotos;

    /// <summary>
    /// Snapshot of chosen user ids taken by SetRemindUserList and replayed by ReselectRemindUser.
    /// </summary>
    private List<long> m_ListRemindUser;
    /// <summary>
    /// Search results from SearchRemindUser; SetRemindUserSelect indexes into this collection.
    /// </summary>
    private FriendsBlogFriendDataCollection m_RemindUsers;
    /// <summary>
    /// Users chosen for the post; GetPhotoUserIndexs takes the ids that are sent with the post from
    /// here.
    /// </summary>
    private FriendsBlogFriendDataCollection m_RemindUserPhotos;
    private GPSDataCollection m_GPSInfos;

    public FriendsBlogSendDynamicData()
    {
        m_SendDynamicPhotos = new FriendsBlogPhotoDataCollection();

        m_RemindUsers = new FriendsBlogFriendDataCollection();
        m_RemindUserPhotos = new FriendsBlogFriendDataCollection();

        m_GPSInfos = new GPSDataCollection();

        m_ListRemindUser = new List<long>();
    }

    public void Reset()
    {
        ClearSendDynamic();
    }

    /// <summary>
    /// Resets every part of the post and also resets the attention selection in the social data, so
    /// check marks do not carry over to the next post.
    /// </summary>
    public void ClearSendDynamic()
    {
        m_SendDynamicInputContent = string.Empty;
        m_SendDynamicAuth = SendDynamicAuth.Public;
        m_SendDynamicPhotos.Clear();
        // An empty post still has one slot, the add slot, which gives M_CurPhotoCount 0.
        m_SendDynamicPhotos.AddInfo(string.Empty);
        m_SendDynamicPhotos.AcceptChanges();

        m_RemindUserPhotos.Clear();
        m_RemindUserPhotos.AcceptChanges();

        // Index 0 is the blank entry, so IsShowGPSCity becomes false.
        m_GPSInfos.selectIndex = 0;

        m_SongId = 0;

        m_ListRemindUser.Clear();

        DataShortcut.M_FriendsBlogSocialData.ResetAttentionSelect();
    }

    #region DynamicPhotos
    public FriendsBlogPhotoDataCollection GetSendDynamicPhotosDataCollection()
    {
        return m_SendDynamicPhotos;
    }

    public FriendsBlogPhotoInfo GetSendDynamicPhotoInfo(int index)
    {
        return m_SendDynamicPhotos.GetDataValueAt(index);
    }

    public List<string> GetSendDynamicPhotoNames()
    {
        return m_SendDynamicPhotos.GetPhotoNames();
    }

    public int GetSendDynamicPhotosCount()
    {
        return m_SendDynamicPhotos.M_CurPhotoCount;
    }

    public bool HasSendDynamicPhotos()
    {
        return m_SendDynamicPhotos.M_CurPhotoCount > 0;
    }

    public int GetPhotoNextSelect()
    {
        // Selects and returns the trailing empty add slot, which SetPhotoBytesData writes to.
        return m_SendDynamicPhotos.selectIndex = m_SendDynamicPhotos.M_CurPhotoCount;
    }

    public void SetPhotoBytesData(Texture texture, byte[] data)
    {
        // Nine photos leave no add slot, so a further picked image is left out.
        if (GetSendDynamicPhotosCount() >= m_MaxSendDynamicPhotos)
            return;
        // SetPhotoByteData writes at selectIndex, so the add slot must be selected first.
        GetPhotoNextSelect();
        m_SendDynamicPhotos.SetPhotoByteData(texture, data, m_MaxSendDynamicPhotos);
        m_SendDynamicPhotos.AcceptChanges();
    }

    /// <summary>
    /// Rebuilds the photo slots from a saved list. Texture and bytes are copied but not names, so
    /// restored photos with bytes count as not yet uploaded. An add slot is appended while the list
    /// holds fewer than nine.
    /// </summary>
    public void SetSendDynamicData(List<FriendsBlogPhotoInfo> photos)
    {
        m_SendDynamicPhotos.Clear();
        m_SendDynamicPhotos.SetInfo(photos);
        if (m_MaxSendDynamicPhotos > photos.Count)
        {
            m_SendDynamicPhotos.AddInfo(string.Empty);
        }
        m_SendDynamicPhotos.AcceptChanges();
    }

    public List<FriendsBlogPhotoInfo> GetPhotosList()
    {
        return m_SendDynamicPhotos.GetPhotosList();
    }

    /// <summary>
    /// Example: with nine photos there is no add slot; removing index 3 leaves eight photos and a
    /// new add slot. Below nine, the existing add slot is kept.
    /// </summary>
    public void RemoveSendDynamicPhotosByIndex(int index)
    {
        m_SendDynamicPhotos.RemoveInfo(index, m_MaxSendDynamicPhotos);
        m_SendDynamicPhotos.AcceptChanges();
    }

    /// <summary>
    /// Called when a song is chosen; it leaves a single empty add slot.
    /// </summary>
    public void ClearDynamicPhotosDataCollection()
    {
        m_SendDynamicPhotos.Clear();
        m_SendDynamicPhotos.AddInfo(string.Empty);
        m_SendDynamicPhotos.AcceptChanges();
    }
    #endregion

    public SendDynamicAuth M_SendDynamicAuth
    {
        get { return m_SendDynamicAuth; }
        set { m_SendDynamicAuth = value; }
    }

    public string M_SendDynamicInputContent
    {
        get { return m_SendDynamicInputContent; }
        set { m_SendDynamicInputContent = value; }
    }

    public void SetSongId(int songId)
    { 
        m_SongId = songId;
    }

    public int M_SongId
    {
        get { return m_SongId; }
    }

    public bool HasSong()
    {
        return m_SongId != 0;
    }

    #region RemindSomeOne
    /// <summary>
    /// Fills the search results with followed users whose nickname matches searchContent.
    /// </summary>
    public void SearchRemindUser(string searchContent)
    {
        m_RemindUsers.SetInfos(DataShortcut.M_FriendsBlogSocialData.SearchAttentionNickname(searchContent));
    }

    public FriendsBlogFriendDataCollection GetRemindUserDataCollection()
    {
        return m_RemindUsers;
    }

    /// <summary>
    /// Copies the chosen users' ids in order, with duplicates skipped. ReselectRemindUser later
    /// replays them.
    /// </summary>
    public void SetRemindUserList()
    {
        m_ListRemindUser.Clear();
        for (int i = 0; i < m_RemindUserPhotos.count; i++)
        {
            long id = m_RemindUserPhotos.GetDataValueAt(i).M_MemberId;
            if (!m_ListRemindUser.Contains(id))
            {
                m_ListRemindUser.Add(id);
            }
        }
    }

    /// <summary>
    /// Restores the check marks in the social data from the snapshot and rebuilds the chosen list
    /// in snapshot order. SetRemindUserList must have run first, or the list ends up empty.
    /// </summary>
    public void ReselectRemindUser()
    {
        FriendsBlogSocialData socialData = DataShortcut.M_FriendsBlogSocialData;
        socialData.ReselectedAttention(m_ListRemindUser);

        m_RemindUserPhotos.Clear();
        for (int i = 0; i < m_ListRemindUser.Count; i++)
        {
            m_RemindUserPhotos.AddInfo(socialData.GetSocialInfo(FriendsBlogSocialType.Attention, m_ListRemindUser[i]).GetInfo());
        }
        m_RemindUserPhotos.AcceptChanges();
    }

    /// <summary>
    /// Toggles the search result at index. An unchecked user is added only while fewer than ten are
    /// chosen; a checked user is always removed. At ten, a click on an unchecked user does nothing.
    /// </summary>
    public void SetRemindUserSelect(int index)
    {
        FriendsBlogSocialData socialData = DataShortcut.M_FriendsBlogSocialData;

        FriendsBlogFriendInfo info = m_RemindUsers.GetDataValueAt(index);
        long id = info.M_MemberId;

        if (m_RemindUserPhotos.count < m_MaxRemindUserPhotosCount && !info.M_Check)
        {
            socialData.UpdateAttentionCheck(FriendsBlogSocialType.Attention, id);
            m_RemindUsers.AcceptChanges();

            m_RemindUserPhotos.AddInfo(info);
            m_RemindUserPhotos.AcceptChanges();
        }
        else if (info.M_Check)
        {
            socialData.UpdateAttentionCheck(FriendsBlogSocialType.Attention, id);
            m_RemindUsers.AcceptChanges();

            m_RemindUserPhotos.Remove(id);
            m_RemindUserPhotos.AcceptChanges();
        }
    }

    public FriendsBlogFriendDataCollection GetRemindUserPhotosDataCollection()
    {
        return m_RemindUserPhotos;
    }

    public long GetRemindUserPhotosByIndex(int index)
    {
        return m_RemindUserPhotos.GetDataValueAt(index).M_MemberId;
    }

    public int GetRemindUserPhotosCount()
    {
        return m_RemindUserPhotos.count;
    }

    public bool HasRemindUserPhotos()
    {
        return m_RemindUserPhotos.count > 0;
    }

    /// <summary>
    /// Removes the chosen user at index and updates that user's check state in the social data,
    /// then refreshes the search results.
    /// </summary>
    public void RemoveRemindUserPhotos(int index)
    {
        FriendsBlogFriendInfo info = m_RemindUserPhotos.GetDataValueAt(index);
        DataShortcut.M_FriendsBlogSocialData.UpdateAttentionCheck(FriendsBlogSocialType.Attention, info.M_MemberId);
        m_RemindUsers.AcceptChanges();

        m_RemindUserPhotos.Remove(info.M_MemberId);
        m_RemindUserPhotos.AcceptChanges();
    }

    public List<long> GetPhotoUserIndexs()
    {
        return m_RemindUserPhotos.GetUserIndexs();
    }
    #endregion

    #region GPSInfo
    public GPSDataCollection GetGPSDataCollection()
    {
        return m_GPSInfos;
    }

    public bool IsShowGPSCity()
    {
        // Index 0 is the blank entry, so only a real pick shows a city.
        return m_GPSInfos.selectIndex > 0;
    }

    public GPSInfo GetGPSInfo()
    {
        return m_GPSInfos.GetDataValueAt(m_GPSInfos.selectIndex);
    }

    /// <summary>
    /// Built in this order: GPSManager's list, then the current city at index 0 if known, then a
    /// blank entry at index 0. Example: list [A, B] with city C gives [blank, C, A, B]; with no
    /// city it gives [blank, A, B].
    /// </summary>
    public void InitGPSInfos()
    {
        m_GPSInfos.Clear();
        m_GPSInfos.SetInfos(GPSManager.getInstance.GetGPSList());

        if (!string.IsNullOrEmpty(GPSManager.getInstance.city))
        {
            m_GPSInfos.InsertInfo(0, GPSManager.getInstance.city, string.Empty);
        }

        m_GPSInfos.InsertInfo(0, string.Empty, string.Empty);
        m_GPSInfos.AcceptChanges();
    }

    public string GetGPSName(int index)
    {
        return m_GPSInfos.GetDataValueAt(index).M_City;
    }
    #endregion

    public int GetPhotosUnUploadCount()
    {
        return m_SendDynamicPhotos.GetUnUploadCount();
    }
} 

/// <summary>
/// 发送页面图片信息集合
/// </summary>
public class FriendsBlogPhotoDataCollection : DataCollection<FriendsBlogPhotoInfo>
{
    private int m_SelectIndex;
    private List<FriendsBlogPhotoInfo> m_Infos = new List<FriendsBlogPhotoInfo>();

    public override int count
    {
        get { return m_Infos.Count; }
    }

    public override int selectIndex
    {
        get { return m_SelectIndex; }
        set { m_SelectIndex = value; }
    }

    public override FriendsBlogPhotoInfo GetDataValueAt(int index)
    {
        // Returns null for an index past the end instead of throwing; PopBytesToServer checks for
        // that null.
        return m_Infos.Count > index ? m_Infos[index] : null;
    }

    public void Clear()
    {
        m_Infos.Clear();
        m_SelectIndex = 0;
    }

    public int M_CurPhotoCount
    {
        // Counts real photos. Example: slots [p1, p2, empty] give 2, nine filled slots give 9, and
        // an empty list gives 0.
        get { return m_Infos.Count > 0 ? (m_Infos[count - 1].M_HasPhoto ? count : count - 1) : 0; }
    }

    public List<FriendsBlogPhotoInfo> GetPhotosList()
    {
        return m_Infos;
    }

    public void AddInfo(string photo)
    {
        FriendsBlogPhotoInfo info = new FriendsBlogPhotoInfo();
        info.SetInfo(photo);

        m_Infos.Add(info);
    }

    public void SetInfo(List<FriendsBlogPhotoInfo> photos)
    {
        m_Infos.Clear();
        foreach (FriendsBlogPhotoInfo photo in photos)
        {
            FriendsBlogPhotoInfo info = new FriendsBlogPhotoInfo();
            info.SetByteData(photo.M_Texture ,photo.M_Data);
            m_Infos.Add(info);
        }
    }

    public void SetPhotoByteData(Texture texture, byte[] data, int maxPhotos)
    {
        // Writes at m_SelectIndex, so callers select the add slot first. A new add slot is
        // appended only while the count is below maxPhotos.
        m_Infos[m_SelectIndex].SetByteData(texture, data);

        if (M_CurPhotoCount < maxPhotos)
        {
            AddInfo(string.Empty);
        }
    }

    public void RemoveInfo(int index, int maxPhotos)
    {
        int oldCount = M_CurPhotoCount;

        m_Infos.RemoveAt(index);
        
        // A list at the cap had no add slot, so one is restored after the removal.
        if (oldCount == maxPhotos)
        {
            AddInfo(string.Empty);
        }
    }

    /// <summary>
    /// Covers every slot, including the trailing add slot, whose name is an empty string.
    /// </summary>
    public List<string> GetPhotoNames()
    {
        List<string> photos = new List<string>();

        for (int i = 0; i < count; i ++)
        {
            photos.Add(m_Infos[i].M_PhotoName);
        }

        return photos;
    }

    /// <summary>
    /// Counts the slots that have bytes but no server name.
    /// </summary>
    public int GetUnUploadCount()
    {
        int result = 0;
        for (int i = 0; i < count; i ++)
        {
            if (m_Infos[i].M_UnUpload)
            {
                result ++;
            }
        }

        return result;
    }
}

/// <summary>
/// 图片字节数据
/// </summary>
public class FriendsBlogPhotoInfo
{
    
    /// <summary>
    /// Empty until an upload key is written through SetInfo; M_UnUpload depends on that.
    /// </summary>
    private string m_PhotoName;
    private byte[] m_BytesData;

    private Texture m_Texutre;


    public void SetInfo(string photoName)
    {
        m_PhotoName = photoName;
    }

    public void SetByteData(Texture texutre, byte[] data)
    {
        m_BytesData = data;
        m_Texutre = texutre;
    }

    public byte[] M_Data
    {
        get { return m_BytesData; }
    }

    public Texture M_Texture
    {
        get { return m_Texutre; }
    }

    public string M_SmallPhoto
    {
        get { return m_PhotoName + "_s"; }
    }

    public string M_PhotoName
    {
        get { return m_PhotoName; }
    }

    /// <summary>
    /// Decided by the bytes, not the name, so a restored photo with bytes still counts as a photo.
    /// </summary>
    public bool M_HasPhoto
    {
        get { return m_BytesData != null; }
    }

    public bool M_NoHasPhoto
    {
        get { return !M_HasPhoto; }
    }

    public bool M_UnUpload
    {
        // True for a slot with bytes and no server name; an empty add slot has no bytes and is
        // never counted.
        get { return string.IsNullOrEmpty(m_PhotoName) && M_HasPhoto; }
    }
}

/// <summary>
/// GPS地址集合
/// </summary>
public class GPSDataCollection : DataCollection<GPSInfo>
{
    private int m_SelectIndex;
    private List<GPSInfo> m_Infos = new List<GPSInfo>();

    public override int selectIndex
    {
        get { return m_SelectIndex; }
        set { m_SelectIndex = value; }
    }

    public override int count
    {
        get { return m_Infos.Count; }
    }

    public override GPSInfo GetDataValueAt(int index)
    {
        return count > index ? m_Infos[index] : null;
    }

    public void Clear()
    {
        m_Infos.Clear();
    }

    public void SetInfos(List<GPSInfo> infos)
    {
        m_Infos = infos;
    }

    public void InsertInfo(int index, string name, string addr)
    {
        GPSInfo info = new GPSInfo();
        info.SetInfo(name, addr);

        m_Infos.Insert(index, info);
    }
}

/// <summary>
/// GPS信息
/// </summary>
public class GPSInfo
{
    /// <summary>
    /// 国家，省，市，区
    /// </summary>
    private string m_Name;

    /// <summary>
    /// 详细地址
    /// </summary>
    private string m_Address;

    public void SetInfo(string name, string addr)
    {
        m_Name = name;
        m_Address = addr;
    }

    public string M_Name
    {
        get { return m_Name; }
    }

    public string M_Address
    {
        get { return m_Address; }
    }

    public string M_City
    {
        // Returns the name whenever it is non-empty, with or without an address. Only an entry
        // with no name, such as the blank entry at index 0, shows the localized no-location text.
        get { return M_ShowGPS? m_Name : (!string.IsNullOrEmpty(m_Name)? m_Name : UserMgr.getInstance.languageReader["FRIENDSBLOG_GPS_NO_SHOW"]); }
    }

    public bool M_ShowGPS
    {
        // True only when both name and address are set, so the city entry inserted with an empty
        // address is false.
        get { return !string.IsNullOrEmpty(m_Name) && !string.IsNullOrEmpty(m_Address); }
    }

    public bool M_NoShowGPS
    {
        get { return !M_ShowGPS; }
    }

    public Color M_ShowColor
    {
        // An entry with no name gets the color built from 109, 157 and 255 over 255; every other
        // entry gets the second color.
        get { return M_NoShowGPS && string.IsNullOrEmpty(m_Name) ? new Color(109f / 255f, 157f / 255f, 255f / 255f) : new Color(255f,255f,255f); }
    }
}
