/*
 * Describes one emoji pack's sizes, width, height and title, held in a singleton collection that
 * ChatInfo reads by pack code.
 */
using UnityEngine;

public class ChatEmojiPackInfo
{
	public int itemCode;
	public short size;
	public short uiSize;
	public short airSize;
	public byte width;
	public byte height;
	public string title;
}

public class ChatEmojiPackModel : CollectionSingleton<ChatEmojiPackModel, ChatEmojiPackInfo, int>
{
	protected override int indexerFieldID
	{
		get { return 1; }
	}
}
