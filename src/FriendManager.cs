/*
 * Singleton that stores one record per friend nickname, holding sex and level. The indexer returns
 * null for an unknown nickname, and nicknames returns a new list each call. AddFriend inserts or
 * updates. A record already handed out is updated in place, so holders see the new values.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("System/Friend Manager")]
public class FriendManager : Singleton<FriendManager>, ICollectionSingleton
{
    public class FriendInformation
    {
        public string nickname;
        public byte sex;
        public ushort level;
    }

    Dictionary<string, FriendInformation> _friendInformation = new Dictionary<string, FriendInformation>();

    public FriendInformation this[string nickname]
    {
        get
        {
            return _friendInformation.ContainsKey(nickname) ? _friendInformation[nickname] : null;
        }
    }

    public List<string> nicknames
    {
        get
        {
            return new List<string>(_friendInformation.Keys);
        }
    }

    public int count
    {
        get
        {
            return _friendInformation.Count;
        }
    }

    /// <summary>
    /// The nickname is the key, so a repeated nickname overwrites sex and level instead of adding a
    /// second record.
    /// </summary>
    public void AddFriend(string nickname, byte sex, ushort level)
    {
        if (!_friendInformation.ContainsKey(nickname))
        {
            _friendInformation.Add(nickname, new FriendInformation());
        }

        _friendInformation[nickname].nickname = nickname;
        _friendInformation[nickname].sex = sex;
        _friendInformation[nickname].level = level;
    }
}
