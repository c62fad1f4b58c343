/*
 * Handles exchange-code redemption and VIP reward claims. Requests go out through ClientSocket as
 * (main, sub) codes. The matching ack handlers read their reply fields with Pop in a fixed order,
 * so each read sequence must match the server's layout. GET_VIP_INFO_ACK stores membership and UC
 * VIP levels and sets which claim buttons and pop-ups show. The reward acks show a prompt and
 * relabel the claimed button.
 */
using UnityEngine;

public class ExchangeDialog : EventBehaviour
{
    public GameObject UCVIP;
    public GameObject XWVIP;
    public Transform XWVIPButton;
    public Transform XWVIPPopUp;
    public Transform UCVIPButton;
    public Transform UCVIPPopUp;
    /// <summary>
    /// The field is hidden from the inspector; whatever it holds when OnXGGetTypePrizeReq runs is
    /// sent as the code.
    /// </summary>
    [HideInInspector]
    public string exchangeCode;
    public UILabel VIPTitle;
    public ExchangeDialog()
    {
    }

    public void Start()
    {
    }

    public void OnXGGetTypePrizeReq()
    {
        // The payload is a byte 0 followed by the code string.
        Singleton<ClientSocket>.instance.SendMessage(700, 116, new object[]
        {
            (byte)0,
            this.exchangeCode
        });
    }

    public void OnXGGetTypePrizeAck(Message message)
    {
        // Every handler here calls Clear before its first Pop.
        message.Clear();
        byte type = 0;
        int resultCode = 0;
        message.Pop<byte>(ref type).Pop<int>(ref resultCode);
        // The six notices are indexed by resultCode; index 0 is the success text.
        string[] notices = new string[]
        {
            UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_NOTICE_1],
            UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_NOTICE_2],
            UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_NOTICE_3],
            UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_NOTICE_4],
            UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_NOTICE_5],
            UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_NOTICE_6]
        };
        if (resultCode == 0)
        {
            int prizeType = 0;
            int prizeCode = 0;
            int prizeCount = 0;
            int prizeExtra = 0;
            // All four prize ints must be read in order, but only prizeCode is used.
            message.Pop<int>(ref prizeType).Pop<int>(ref prizeCode).Pop<int>(ref prizeCount).Pop<int>(ref prizeExtra);
            ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[prizeCode];
            if (itemInformation != null)
            {
                // If the item is unknown, notices[0] is shown without the item name filled in.
                notices[0] = string.Format(notices[0], itemInformation.itemName);
            }
            // 4500/4 is sent only on success.
            Singleton<ClientSocket>.instance.SendMessage(4500, 4, new object[0]);
        }
        // Clamping keeps the index in 0..5; a resultCode of 9 shows notices[5] and -1 shows
        // notices[0].
        PromptDlg.getInstance.init(notices[Mathf.Clamp(resultCode, 0, notices.Length - 1)], new Vector3(0f, 90f, -250f), base.gameObject, 0, 0, null, null, 2147483647, false);
    }
    /// <summary>
    /// Reads member, vipInfo, vipName, ucStatus and memberGiftCnt, then memberGiftCnt gift
    /// triplets, then ucVipLevel, ucLv2cnt, UC2Cnt and UC1Cnt. After that come UC1Cnt triplets, a
    /// reaward byte, and UC1Cnt triplets again. The gift values are overwritten each pass and only
    /// move the read position forward.
    /// </summary>
    public void GET_VIP_INFO_ACK(Message msg)
    {
        msg.Clear();
        byte member = 0;
        int vipInfo = 0;
        string vipName = string.Empty;
        byte ucStatus = 0;
        byte memberGiftCnt = 0;
        int giftCode = 0;
        int giftCount = 0;
        int giftTime = 0;
        byte ucVipLevel = 0;
        byte ucLv2cnt = 0;
        byte UC1Cnt = 0;
        byte UC2Cnt = 0;
        byte reaward = 0;
        msg.Pop<byte>(ref member).Pop<int>(ref vipInfo).Pop<string>(ref vipName).Pop<byte>(ref ucStatus).Pop<byte>(ref memberGiftCnt);
        DataShortcut.GetMyDetail().SetMemberLevel(member);
        for (int j = 0; j < (int)memberGiftCnt; j++)
        {
            msg.Pop<int>(ref giftCode).Pop<int>(ref giftCount).Pop<int>(ref giftTime);
        }
        msg.Pop<byte>(ref ucVipLevel).Pop<byte>(ref ucLv2cnt).Pop<byte>(ref UC2Cnt).Pop<byte>(ref UC1Cnt);
        // ucLv2cnt 0 sets UC VIP to 0. Otherwise a level of 1 or 2 is copied, and any other level
        // leaves the stored value unchanged.
        if (ucLv2cnt == 0)
        {
            DataShortcut.GetMyDetail().SetUCVip(0);
        }
        else if (ucVipLevel == 1)
        {
            DataShortcut.GetMyDetail().SetUCVip(1);
        }
        else if (ucVipLevel == 2)
        {
            DataShortcut.GetMyDetail().SetUCVip(2);
        }

        for (int k = 0; k < (int)UC1Cnt; k++)
        {
            msg.Pop<int>(ref giftCode).Pop<int>(ref giftCount).Pop<int>(ref giftTime);
        }
        //XW
        msg.Pop<byte>(ref reaward);

        for (int l = 0; l < (int)UC1Cnt; l++)
        {
            msg.Pop<int>(ref giftCode).Pop<int>(ref giftCount).Pop<int>(ref giftTime);
        }

        // Non-members see the XW pop-up instead of the button. For members, ucStatus 0 shows a
        // disabled TIP2 button and 1 shows an enabled TIP1 button; other values leave the button
        // as it was.
        if (DataShortcut.GetMyDetail().M_Membership == 0)
        {
            XWVIPButton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_BUTTON_TIP1];
            XWVIPButton.GetComponent<BoxCollider>().enabled = false;
            XWVIPPopUp.gameObject.SetActive(true);
            XWVIPButton.gameObject.SetActive(false);                      
        }
        else
        {
            if (ucStatus == 0)
            {
                XWVIPButton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_BUTTON_TIP2];
                XWVIPButton.GetComponent<BoxCollider>().enabled = false;
                XWVIPPopUp.gameObject.SetActive(false);
                XWVIPButton.gameObject.SetActive(true);
            }
            else if (ucStatus == 1)
            {
                XWVIPButton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_BUTTON_TIP1];
                XWVIPButton.GetComponent<BoxCollider>().enabled = true;
                XWVIPPopUp.gameObject.SetActive(false);
                XWVIPButton.gameObject.SetActive(true);
            }
        }

        // The UC side follows the same pattern, using ucLv2cnt for the pop-up and UC2Cnt for the
        // button state.
        if (ucLv2cnt == 0)
        {
            UCVIPButton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_BUTTON_TIP2];
            UCVIPButton.GetComponent<BoxCollider>().enabled = false;
            UCVIPPopUp.gameObject.SetActive(true);
            UCVIPButton.gameObject.SetActive(false);
        }
        else
        {
            if (UC2Cnt == 0)
            {
                UCVIPButton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_BUTTON_TIP2];
                UCVIPButton.GetComponent<BoxCollider>().enabled = false;
                UCVIPPopUp.gameObject.SetActive(false);
                UCVIPButton.gameObject.SetActive(true);
            }
            else if (UC2Cnt == 1)
            {
                UCVIPButton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_BUTTON_TIP1];
                UCVIPButton.GetComponent<BoxCollider>().enabled = true;
                UCVIPPopUp.gameObject.SetActive(false);
                UCVIPButton.gameObject.SetActive(true);
            }
        }

        // Only member values 1 to 4 change the title.
        switch (member)
        {
            case 1:
                VIPTitle.text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_VIP_TITLE_1];
                break;
            case 2:
                VIPTitle.text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_VIP_TITLE_2];
                break;
            case 3:
                VIPTitle.text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_VIP_TITLE_3];
                break;
            case 4:
                VIPTitle.text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_VIP_TITLE_4];
                break;
        }

    }
    /// <summary>
    /// Sends 4800/2, 4800/0 and 1800/12 in that order. The button's collider is then disabled so
    /// further clicks are not received.
    /// </summary>
    public void lingquXW()
    {
        Singleton<ClientSocket>.instance.SendMessage(4800, 2);
        Singleton<ClientSocket>.instance.SendMessage(4800, 0);
        Singleton<ClientSocket>.instance.SendMessage(1800, 12);
        XWVIPButton.GetComponent<BoxCollider>().enabled = false;
    }
    public void lingquUCPop()
    {
        // The method only sets the selection flag and sends nothing.
        UserMgr.getInstance.byVIPSelect = 1;      
    }
    public void lingquUC()
    {
        // The player's current UC VIP level is the payload.
        Singleton<ClientSocket>.instance.SendMessage(4800, 10, new object[] {
                                                                            DataShortcut.GetMyDetail().GetUCVip()});
        Singleton<ClientSocket>.instance.SendMessage(4800, 0);
        Singleton<ClientSocket>.instance.SendMessage(1800, 12);
        UCVIPButton.GetComponent<BoxCollider>().enabled = false;
    }
    /// <summary>
    /// Result 0 shows success with item 0's name (empty if that item is unknown) and relabels the
    /// XW button to TIP2. Results 1 and 2 show failure texts; other results show nothing. No branch
    /// re-enables the collider.
    /// </summary>
    public void GET_VIP_REWARD_ACK(Message message)
    {
        message.Clear();
        byte result = 0;
        message.Pop<byte>(ref result);
        switch (result)
        {
            case 0:
                PromptDlg.getInstance.init(string.Format(UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_REWARD_TIP1], Singleton<ItemInformationManager>.instance[0] != null ? Singleton<ItemInformationManager>.instance[0].itemName : string.Empty), new Vector3(0f, 90f, -250f), base.gameObject, 0, 0, null, null, 2147483647, false);
                XWVIPButton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_BUTTON_TIP2];
                break;
            case 1:
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_REWARD_TIP2], new Vector3(0f, 90f, -250f), base.gameObject, 0, 0, null, null, 2147483647, false);
                break;
            case 2:
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_REWARD_TIP3], new Vector3(0f, 90f, -250f), base.gameObject, 0, 0, null, null, 2147483647, false);
                break;
        }
    }

    public void GET_UC_VIP_REWARD_ACK(Message message)
    {
        
        message.Clear();
        byte result = 0;
        byte type = 0;
        // result is read but the switch uses type, the second byte.
        message.Pop<byte>(ref result).Pop<byte>(ref type);
        switch (type)
        {
            case 0:
                // Item 210012's name is appended after the TIP1 text rather than formatted into
                // it.
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_REWARD_TIP1] + Singleton<ItemInformationManager>.instance[210012].itemName, new Vector3(0f, 90f, -250f), base.gameObject, 0, 0, null, null, 2147483647, false);
                UCVIPButton.Find("Label").GetComponent<UILabel>().text = UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_BUTTON_TIP2];
                break;
            case 1:
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_REWARD_UC_TIP1], new Vector3(0f, 90f, -250f), base.gameObject, 0, 0, null, null, 2147483647, false);
                break;
            case 2:
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_REWARD_UC_TIP2], new Vector3(0f, 90f, -250f), base.gameObject, 0, 0, null, null, 2147483647, false);
                break;
            case 3:
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_REWARD_UC_TIP3], new Vector3(0f, 90f, -250f), base.gameObject, 0, 0, null, null, 2147483647, false);
                break;
            case 4:
                PromptDlg.getInstance.init(UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_REWARD_UC_TIP4], new Vector3(0f, 90f, -250f), base.gameObject, 0, 0, null, null, 2147483647, false);
                break;
        }
    }
}
