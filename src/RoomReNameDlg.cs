/*
 * Lets the user rename their room and set its password, starting from the current name. Wedding
 * rooms lock the name field and send the request as is. Other rooms reject names containing a
 * colour tag and only let VIP users change the name.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class RoomReNameDlg : EventBehaviour
{
    public UIInput RoomNameInput;
    public UIInput RoomPwdInput;
    void Awake()
    {
        RoomNameInput.text = DataShortcut.M_RoomData.GetRoomName();

        if (DataShortcut.M_RoomData.M_RoomType == ROOM_TYPE.WEDDING)
        {
            RoomNameInput.enabled = false;
        }
    }
    public void Confirm()
    {
        if (DataShortcut.M_RoomData.M_RoomType == ROOM_TYPE.WEDDING)
        {
            RoomMessage.XG_ROOM_RENAME_REQ(RoomNameInput.text,RoomPwdInput.text);
        }
        else
        {
            // Matches a bracketed six-hex-digit tag anywhere in the name, e.g. "Hall[ff0000]".
            if (Regex.IsMatch(RoomNameInput.text, @"\[[a-fA-F0-9]{6}\]"))
            {
                PromptDlg.getInstance.initSimple(LanguageKey.CREATE_ROOM_COLOR, -250);
            }
            else
            {
                // A non-VIP user may still send when the name is unchanged, which lets them update
                // only the password.
                if (DataShortcut.GetMyDatail().M_VIPLevel > 0 || RoomNameInput.text == DataShortcut.M_RoomData.GetRoomName())
                {
                    RoomMessage.XG_ROOM_RENAME_REQ(RoomNameInput.text, RoomPwdInput.text);
                }
                else
                {
                    PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["MEMBER_CAN_UPDATE_ROOM_NAME"], -250);
                    return;
                }
            }
        }
    }
}
