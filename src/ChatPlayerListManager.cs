/*
 * Holds display data for chat players and keeps per-type singleton lists of them, keyed by
 * nickname. Each list stores nodes in the base collection and keeps its own nickname list. The
 * nickname list is sorted only when someone reads keys after a new nickname has been added. The
 * playmate list can also trim itself to a fixed size.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ChatPlayerNode is one player's display data. Its derived properties turn the raw bytes into
/// sprite names, state checks and colours.
/// </summary>
public class ChatPlayerNode
{
    public string nickname = string.Empty;
    public byte sex = 0;
    public ushort level = 0;
    public byte vip = 0;
    public byte svip = 0;
    public string photo = string.Empty;
    public int headframe = 0;
    public string family = string.Empty;
    public byte state = 1;

    public Gender gender
    {
        get { return (Gender)sex; }
    }

    public string vipString
    {
        // For example, vip 3 gives "vipnew3" and svip 2 gives "vip2".
        get { return "vipnew" + vip; }
    }

    public string svipString
    {
        get { return "vip" + svip; }
    }

    public ChatPlayerState chatPlayerState
    {
        get { return (ChatPlayerState)state; }
    }

    public bool online
    {
        get { return chatPlayerState == ChatPlayerState.Online; }
    }

    public bool offline
    {
        get { return chatPlayerState == ChatPlayerState.Offline; }
    }

    public bool gold
    {
        // gold is always false, so colorString is always "4c1a88", normalColor is always fully
        // opaque and goldColor is always fully transparent.
        get { return false; }
    }

    public string colorString
    {
        get { return gold ? "6e3c16" : "4c1a88"; }
    }

    public string viewNickname
    {
        get
        {
            return nickname;
        }
    }

    public string viewLevel
    {
        get { return "Lv." + level; }
    }

    public UnityEngine.Color viewColor
    {
        get
        {
            // Players who are not online are drawn in 0.7 grey.
            return online ? UnityEngine.Color.white : new UnityEngine.Color(0.7f, 0.7f, 0.7f);
        }
    }

    public UnityEngine.Color normalColor
    {
        get
        {
            UnityEngine.Color color = this.viewColor;
            color.a = gold ? 0 : 1;
            return color;
        }
    }

    public UnityEngine.Color goldColor
    {
        get
        {
            UnityEngine.Color color = this.viewColor;
            color.a = gold ? 1 : 0;
            return color;
        }
    }
}

/// <summary>
/// Nodes are stored under their nickname, and nicknames keeps the display order that keys returns.
/// </summary>
public class ChatPlayerListManager<T> : CollectionSingleton<T, ChatPlayerNode, string> where T : new()
{
    public List<string> nicknames = new List<string>();

    protected bool hasChange = false;

    public override List<string> keys
    {
        get
        {
            // Sorting happens on the first read after a new nickname is added. An update to an
            // existing nickname does not set hasChange, so it leaves the order as it is.
            if (hasChange)
            {
                nicknames.Sort((x, y) =>
                {
                    ChatPlayerNode nodeX = _informations[x];
                    ChatPlayerNode nodeY = _informations[y];
                    // The sort is descending by state and then descending by svip. For example, a
                    // state-2 node comes before a state-1 node, and among equal states svip 5
                    // comes before svip 2.
                    int value = -nodeX.state.CompareTo(nodeY.state);
                    return value == 0 ? -nodeX.svip.CompareTo(nodeY.svip) : value;
                });
                hasChange = false;
            }
            return nicknames;
        }
    }

    protected override int indexerFieldID
    {
        get { return 1; }
    }

    public override void Clear()
    {
        base.Clear();
        nicknames.Clear();
    }

    /// <summary>
    /// The node replaces or adds the stored information under its nickname. A nickname already
    /// listed keeps its position.
    /// </summary>
    public void Update(ChatPlayerNode chatPlayerNode)
    {
        string nickname = chatPlayerNode.nickname;
        this.AddInformation(nickname, chatPlayerNode);
        if (!nicknames.Contains(nickname))
        {
            nicknames.Add(nickname);
            hasChange = true;
        }
    }
}

public class ChatFriendListManager : ChatPlayerListManager<ChatFriendListManager>
{

}

public class ChatPlaymateListManager : ChatPlayerListManager<ChatPlaymateListManager>
{
    /// <summary>
    /// CleanUp keeps only the first chat_top_limit players in sorted order and drops the
    /// information for the rest.
    /// </summary>
    public void CleanUp()
    {
        if (keys.Count > ChatManager.chat_top_limit)
        {
            // Reading keys here sorts the list first if needed, so the players removed are the
            // lowest-ranked ones.
            for (int i = ChatManager.chat_top_limit; i != keys.Count; ++i)
            {
                this._informations.Remove(keys[i]);
            }

            // For example, with a limit of 20 and 25 names, entries 20 to 24 are removed, a range
            // of 5.
            this.nicknames.RemoveRange(ChatManager.chat_top_limit, keys.Count - ChatManager.chat_top_limit);
            this.hasChange = true;
        }
    }
}
