/*
 * Static wrappers for the rename-card network messages. The two requests send Player messages with
 * their own sub-IDs. The two responses read fields from a Message and pass them on as game events
 * for RenameCardControl.
 */
using UnityEngine;

public class ReNameCardMessage
{
    public static void RequestCheckNameIsBook()
    {
        Singleton<ClientSocket>.instance.SendMessage(MsgID.Player, (int)PlayerMsgSubID.emPlayerCheckRandomName);
    }

    public static void RequestChangeName(string name, int isNotice, int newFlag)
    {
        Singleton<ClientSocket>.instance.SendMessage(MsgID.Player, (int)PlayerMsgSubID.emPlayerRename, name, isNotice, newFlag);
    }

    public static void RespondCheckNameIsBook(Message msg)
    {
        // The message is cleared before popping. Fields are then read in the order they were
        // written: an int, followed by the booked name.
        msg.Clear();
        int Nickname_Book = 0;
        string NickName = string.Empty;

        msg.Pop<int>(ref Nickname_Book).Pop<string>(ref NickName);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RENAMECARD_CHECK_NAME_IS_BOOK_ACK, Nickname_Book, NickName);
    }

    public static void RespondChangeName(Message msg)
    {
        msg.Clear();
        int result = 0;
        string nickname = string.Empty;

        // Only the result code is read from the reply; nickname is never filled.
        msg.Pop<int>(ref result);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RENAMECARD_RENAME_ACK, result);
    }

}
