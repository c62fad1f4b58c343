/*
 * Builds a member's photo wall as a flat list of month header entries and photo entries, and
 * exposes it through one shared FriendsPhotoCollection. AddPhotoInfo takes photos one at a time
 * and compares each one's month label with m_LastTime, the previous photo's label. When the month
 * changes, it inserts a header first. Reset clears that label together with the collection before
 * a fresh load. AddToDataCollection and AcceptChanges then publish the member's list to the view.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class FriendsPhotoData: FriendsBlogBaseData<PhotosInfo>
{
    /// <summary>
    /// Month label of the last photo added; empty before the first one.
    /// </summary>
    string m_LastTime;
    FriendsPhotoCollection m_PhotoCollection = new FriendsPhotoCollection();

    public void Reset()
    {
        m_PhotoCollection.Clear();
        m_LastTime = string.Empty;
    }

    public void AddPhotoInfo(long mem, string dynamicId, string creatTime, string strPic)
    {
        PhotosInfo photo = new PhotosInfo();
        photo.SetPhoneName(strPic);
        // dynamicId and creatTime must be decimal integer strings, because int.Parse throws on
        // anything else.
        int id = int.Parse(dynamicId);
        photo.M_DynamicId = id;
        // Photos from Jan, Jan and Feb give header(Jan), photo, photo, header(Feb), photo, and
        // each header shares its photo's dynamic id.
        int sw = GetSwitch(int.Parse(creatTime));
        if (sw == 0)
        {
            PhotosInfo time = new PhotosInfo();
            time.SetSwitch(sw);
            time.M_DynamicId = id;
            time.SetCreatTime(m_LastTime);
            AddDataInformation(mem, time, m_LastTime);
        }
        photo.SetSwitch(1);
        photo.SetCreatTime(m_LastTime);
        photo.SetPhoneName(strPic);
        AddDataInformation(mem, photo, strPic);
    }

    public int GetResouceByCellIndex(int index)
    {
        return m_PhotoCollection.GetDataValueAt(index).M_Switch;
    }

    public int GetMaxId(long memberid)
    {
        PhotosInfo info = GetDataInformation(memberid, 0);
        // The first stored entry, whether header or photo, supplies the id; 0 when the member has
        // none.
        return info == null ? 0 : info.M_DynamicId;
    }

    public void AcceptChanges()
    {
        m_PhotoCollection.AcceptChanges();
    }

    public void AddToDataCollection(long memberid)
    {
        List<PhotosInfo> list = GetDataInformations(memberid);
        m_PhotoCollection.SetPhotosList(list);
    }

    public FriendsPhotoCollection GetPhotoDataCollection()
    {
        return m_PhotoCollection;
    }
    
    int GetSwitch(int time)
    {
        int sw = 0;
        string t = GetTime(time);
        // The switch is 0 when the month label differs from the last one or none exists yet, and
        // that case also records the new label; otherwise it is 1.
        if (string.IsNullOrEmpty(m_LastTime) || !m_LastTime.Equals(t))
        {
            m_LastTime = t;
            sw = 0;
        }
        else
        {
            sw = 1;
        }
        return sw;
    }
    
    string GetTime(int time)
    {
        string str = string.Empty;
        // Adds the seconds to the local-time 1970 epoch and fills the localized template with year
        // and month; 86400 gives year 1970, month 1.
        System.DateTime dt = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        System.DateTime dt2 = dt.AddSeconds((double)time);
        string format = UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_PHOTO_TIME];
        str = string.Format(format, dt2.Year, dt2.Month);
        return str;
    }
}

/// <summary>
/// One cell of the photo wall: either a month header (switch 0, label in M_Time) or a photo (switch
/// 1, name set).
/// </summary>
public class PhotosInfo
{
    string m_PhotoName;
    string m_Time;
    int m_DynamicId;
    int m_CreatTime;
    int m_StrPic;
    int m_Switch;

    public int M_Switch
    {
        get { return m_Switch; }
    }

    public string M_PhoneName
    {
        // Small-image name is the stored name plus "_s"; M_PhoneName_Big returns the name as
        // given.
        get { return m_PhotoName + "_s"; }
    }

    public string M_PhoneName_Big
    {
        get { return m_PhotoName; }
    }

    public string M_Time
    {
        get { return m_Time; }
    }

    public int M_DynamicId
    {
        get { return m_DynamicId; }
        set { m_DynamicId = value; }
    }

    public int M_CreatTime
    {
        get { return m_CreatTime; }
    }

    public int M_StrPic
    {
        get { return m_StrPic; }
    }

    public void SetPhoneName(string phoneName)
    {
        m_PhotoName = phoneName;
    }

    public void SetSwitch(int value)
    {
        m_Switch = value;
    }

    public void SetCreatTime(string time)
    {
        m_Time = time;
    }


    public string M_PhotoUrl
    {
        get {
            return Singleton<GlobalManager>.instance.M_FriendsBlogPhotoUrl;
        }
    }
}
