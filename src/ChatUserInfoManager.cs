/*
 * Caches chat users' profile data under a key built from the nickname and the GS code. Update
 * merges incoming data into an existing entry or stores the new object, and then raises
 * DataUpdated.
 */
using System;

public class ChatUserInfo
{
    public string nickname = string.Empty;
    public string photo = string.Empty;
    public string family = string.Empty;
    public int userIndex = 0;
    public byte vip = 0;
    public byte svip = 0;
    public int headframe = 0;
    public int chatbubble = 0;
    public int gsCode = 0;
    public byte couple = 0;
    public byte sex = 0;
    public string serverName = null;
    public string remark = null;
    public string userInfoText
    {
        get
        {
            string svipSprite = ChatManager.FormatSVipString(svip);
            string vipSprite = ChatManager.FormatVipString(vip);
            // The svip sprite text, the nickname and the vip sprite text are joined in that order
            // and passed through HtmlWord.ProcessText.
            return HtmlWord.ProcessText(svipSprite + nickname + vipSprite);
        }
    }

    /// <summary>
    /// Nickname, family and sex are not copied, so the stored entry keeps its own values for those
    /// fields.
    /// </summary>
    public void Update(ChatUserInfo chatUserInfo)
    {
        vip = chatUserInfo.vip;
        svip = chatUserInfo.svip;
        photo = chatUserInfo.photo;
        headframe = chatUserInfo.headframe;
        chatbubble = chatUserInfo.chatbubble;
        userIndex = chatUserInfo.userIndex;
        couple = chatUserInfo.couple;
        serverName = chatUserInfo.serverName;
        remark = chatUserInfo.remark;
        gsCode = chatUserInfo.gsCode;
    }
}

public class ChatUserInfoManager : CollectionSingleton<ChatUserInfoManager, ChatUserInfo, string>
{
    public Action<ChatUserInfo> DataUpdated;

    protected override int indexerFieldID
    {
        get { return 1; }
    }

    public void Update(ChatUserInfo chatUserInfo)
    {
        // The same nickname on different GS codes gives separate entries.
        string keys = FormatKeys(chatUserInfo.nickname, chatUserInfo.gsCode);
        if (this._informations.ContainsKey(keys))
        {
            this._informations[keys].Update(chatUserInfo);
        }
        else
        {
            // The caller's object itself becomes the cached entry, so later changes to it show up
            // in the cache.
            _informations.Add(keys, chatUserInfo);
        }
        // Listeners receive the incoming object, not the merged cached entry.
        this.OnDataUpdate(chatUserInfo);
    }

    private void OnDataUpdate(ChatUserInfo chatUserInfo)
    {
        if (DataUpdated != null)
        {
            DataUpdated(chatUserInfo);
        }
    }

    public bool ContainsKey(string nickname, int gsCode)
    {
        string keys = FormatKeys(nickname, gsCode);
        return ContainsKey(keys);
    }

    public string FormatKeys(string nickname, int gsCode)
    {
        // For example, the nickname "abc" with GS code 3 gives the key "abc_3".
        return nickname + "_" + gsCode;
    }
}
