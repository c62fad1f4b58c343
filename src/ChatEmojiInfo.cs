/*
 * Describes emoji entries and keeps them grouped by pack code for lookup. As each entry loads, its
 * ID is appended to its pack's list, and an empty list under key 740000 is created if missing.
 * Once all entries are in, every pack list is sorted by sortOrder. The 740000 list is the one the
 * often-used methods read and edit, and text lookups search every pack for a matching shortcut.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChatEmojiInfo
{
	public int id;
	public int packCode;
	public byte type;
	public short fps;
	public byte sortOrder;
	public string shortcut;
	public string icon;
	public string name;
	public byte stopFrame;

	public bool pictureTextMixed
	{
		get { return type == 0; }
	}

	public bool hasName
	{
		get { return !string.IsNullOrEmpty(name) && name != "0"; }
	}
}

public class ChatEmojiModel : CollectionSingleton<ChatEmojiModel, ChatEmojiInfo, int>
{
	private Dictionary<int, List<int>> m_PackInformations = new Dictionary<int, List<int>>();

	protected override int indexerFieldID
	{
		get { return 1; }
	}

	protected override bool OnInformationHanlder(ChatEmojiInfo information)
	{
		if (!m_PackInformations.ContainsKey(740000))
		{
			m_PackInformations.Add(740000, new List<int>());
		}
		if (!m_PackInformations.ContainsKey(information.packCode))
		{
			m_PackInformations.Add(information.packCode, new List<int>());
		}
		m_PackInformations[information.packCode].Add(information.id);
		return base.OnInformationHanlder(information);
	}

	protected override void AllInformationHanlder()
	{
		foreach (var pack in m_PackInformations.Values)
		{
			pack.Sort((x, y) =>
			{
				// The negated compare gives descending order: sortOrder values 2, 9, 5 become 9,
				// 5, 2.
				return -_informations[x].sortOrder.CompareTo(_informations[y].sortOrder);
			});
		}
	}

	public List<int> GetEmojiPack(int packCode)
	{
		return m_PackInformations.ContainsKey(packCode) ? m_PackInformations[packCode] : null;
	}

	public ChatEmojiInfo GetEmojiInfo(string icon)
	{
		// Matches against the shortcut field, not the icon field.
		return GetEmojiInfo(x => x == icon);
	}

	public ChatEmojiInfo GetEmojiInfo(Predicate<string> match)
	{
		foreach (var pack in m_PackInformations.Values)
		{
			var index = pack.FindIndex(x => match(_informations[x].shortcut));
			if (index != -1)
			{
				var key = pack[index];
				return _informations[key];
			}
		}
		return null;
	}

	public void AddOftenEmojiCode(int emojiID, int index)
	{
		// Throws if no entry has loaded yet, because the list is created only in
		// OnInformationHanlder; Insert also throws when index is larger than the list count.
		if (!m_PackInformations[740000].Contains(emojiID))
		{
			m_PackInformations[740000].Insert(index, emojiID);
		}
	}

	public string GetOftenEmojiCodeString()
	{
		string codeString = string.Empty;
		for (int i = 0; i < m_PackInformations[740000].Count; i++)
		{
			// Each ID is followed by a bar: IDs 12 and 7 give "12|7|", and an empty list gives an
			// empty string.
			codeString = codeString + m_PackInformations[740000][i] + "|";
		}
		return codeString;
	}

	public List<int> GetOftenEmojiCodes()
	{
		return m_PackInformations[740000];
	}
}
