/*
 * Supplies display data for the emoji of one pack to a data view. ForwardData parses the pack
 * code, then loads the pack's emoji list, its icon size and its title. GetDataValueAt builds
 * ChatEmojiTipData on first request, using the same image-and-name markup as the board, and caches
 * it by emoji id. ForwardData must run before count or GetDataValueAt, because m_EmojiPack is null
 * until then.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ChatEmojiTipData
{
    public int     emojiId;
    public int     emojiSize;
    public string  emojiHtml;
}

public class ChatEmojiTips : ForwardDataBehaviour, IDataCollection
{
    private Action dataChanged;

    /// <summary>
    ///     广播数据变化。
    /// </summary>
    public Action DataChanged
    {
        get { return dataChanged; }
        set { dataChanged = value; }
    }

    [SerializeField]
    private UILabel m_TitleLabel;

    /// <summary>
    /// Keyed by emoji id. Entries persist across ForwardData calls and keep the size they were
    /// built with.
    /// </summary>
    private Dictionary<int, ChatEmojiTipData> m_TipData = new Dictionary<int, ChatEmojiTipData>();

    private List<int> m_EmojiPack;

    private int m_PackCode;
    private int m_EmojiSize;


    public int count
    {
        get { return m_EmojiPack.Count; }
    }

    public int capacity
    {
        get { return count; }
    }

    /// <summary>
    /// Reports no selection as -1 and ignores writes.
    /// </summary>
    public int selectIndex
    {
        get { return -1; }
        set{}
    }

    public bool FillData()
    {
        return false;
    }

    public object GetDataValueAt(int index)
    {
        if (index >= count)
        {
            return null;
        }

        int id = m_EmojiPack[index];
        ChatEmojiTipData tipData;
        if (!m_TipData.TryGetValue(id, out tipData))
        {
            tipData = new ChatEmojiTipData();
            tipData.emojiId = id;
            tipData.emojiSize = m_EmojiSize;

            ChatEmojiInfo info = Singleton<ChatEmojiModel>.instance[id];
            tipData.emojiHtml = "<img src='" + info.icon + "/" + info.icon + info.stopFrame + "' width=" + m_EmojiSize + " height=" + m_EmojiSize + ">";
            if (info.hasName)
            {
                tipData.emojiHtml += "<p ALIGN='CENTER'><font size=" + ChatManager.emoji_name_font_size + " color=#323447>" + info.name + "</font></p>";
            }
            m_TipData[id] = tipData;
        }


        return tipData;
    }

    public object GetLastDataValueAt(int lastIndex)
    {
        // Counts from the end: with 4 emojis, lastIndex 0 gives index 3 and lastIndex 4 gives
        // null.
        int index = count - lastIndex - 1;
        return index < 0 ? null : GetDataValueAt(index);
    }

    /// <summary>
    /// what must be the pack code as a decimal string; int.Parse throws otherwise.
    /// </summary>
    public override void ForwardData(string what)
    {
        m_PackCode = int.Parse(what);

        m_EmojiPack = Singleton<ChatEmojiModel>.instance.GetEmojiPack(m_PackCode);

        ChatEmojiPackInfo emojiPackInfo = Singleton<ChatEmojiPackModel>.instance[m_PackCode];
        m_EmojiSize = emojiPackInfo.uiSize;
        m_TitleLabel.text = emojiPackInfo.title;
    }
}
