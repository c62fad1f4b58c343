/*
 * Drives the auto speaker panel: sending a broadcast request, handling the server's reply and
 * replaying queued broadcasts into chat. A send click checks the bag stock of item 900001 and
 * stores the message in AutoSpeakersData. It then either asks for confirmation or sends, and the
 * confirm event sends that same stored data. OnUpdate replays the entries AutoSpeakersMessage
 * queued, each on its own countdown.
 */
using GameMessage.Private;

/// <summary>
/// 喇叭(自动发言输出文字)界面控制
/// </summary>
public class AutoSpeakersControl : BaseViewControl<AutoSpeakersView>
{
    /// <summary>
    /// Longest text sent; SetSpeakerDataFromMessage cuts anything longer.
    /// </summary>
    private const int		maxChars = 30;
    /// <summary>
    /// Result codes of the ack event, matched against the int in OnAutoSpeakersAck.
    /// </summary>
    private enum eAutoHornClientError
    {
        eAutoHornClientError_none           = 0,        //发送成功
        eAutoHornClientError_LABA_NoUnough  = 1,        //喇叭不足
        eAutoHornClientError_MaxCount       = 2,        //条数已达上限
        eAutoHornClientError_UserMaxCount   = 3,        //喇叭数>=参与玩家
        eAutoHornClientError_IsUsing        = 4,        //自动喇叭正在播放
    }


	protected override void OnInit()
    {
	}

	protected override void AddEvent()
    {
        SetActive(true);
        
        AddOpenViewEvent(GameEvent.AUTOSPEAKERS_VIEW_OPEN);                    //打开喇叭界面
        AddCloseViewEvent(GameEvent.AUTOSPEAKERS_VIEW_CLOSE);                  //关闭喇叭界面


        AddSingleViewEvent(GameEvent.AUTOSPEAKERS_MSG_AUTOLABA_ACK, OnAutoSpeakersAck);                             // 返回服务器发送
        AddSingleViewEvent(GameEvent.AUTOSPEAKERS_BUTTONSEND_CLICK, OnButtonSendClick);                             // 喇叭界面——发送键
        AddSingleViewEvent(GameEvent.AUTOSPEAKERS_BUTTONSENDCONFIM_CLICK, OnButtonConfirmClick);                    // 确认对话框——确认键
        AddSingleViewEvent(GameEvent.AUTOSPEAKERS_CB_CONFIRM_SELECT, OnCheckboxNoConfirmClick);                     // 勾选”确认时不再显示“
	}

    protected override void OnInitView(params object[] objs)
    {
        // Runs only with acn set. Each call subscribes HandleSpeakersChanged again, so Reset must
        // run between inits or one change triggers the handler twice.
        if (acn != null)
        {
            //初始化请求服务器数据
            QuerySpeakersListReq();

            // 喇叭发送数量变化
            Singleton<ChatManager>.instance.SpeakersChanged += HandleSpeakersChanged;

            // 重新获取数据
            DataShortcut.M_AutoSpeakeresData.iOwnedSpeakersCount = DataShortcut.M_BagData.GetItemTimes(900001);
            // The owned count is refreshed from the bag before the label is set.
            acn.SetLabelLabaCount(DataShortcut.M_AutoSpeakeresData.iOwnedSpeakersCount);
            InitUseCnt();
        }
    }

    public override void Reset()
    {
        Singleton<ChatManager>.instance.SpeakersChanged -= HandleSpeakersChanged;
    }
    
	protected override void OnUpdate()
    {
        // Called every frame; IsDead subtracts Time.deltaTime on each call.
        AutoSendSpeakers();
	}

    private void HandleSpeakersChanged(int speakers)
    {
        AutoSpeakersData asd = GameMainControl.instance.GetGameData().GetAutoSpeakersData();
        asd.iOwnedSpeakersCount = speakers;
        acn.SetLabelLabaCount(speakers);
    }

    #region 发言相关
    ///////////////////////////////////////////////////
    // 发言相关
    ///////////////////////////////////////////////////

    /// <summary>
    /// 按下发送按钮
    /// </summary>
    /// <param name="objs"></param>
    private void OnButtonSendClick(params object[] objs)
    {
        string strText              = objs[0].ToString();
        // objs holds text, count and add-number flag; int.Parse throws if the count is not
        // numeric.
        int iSpeakersCount          = int.Parse(objs[1].ToString());
        bool bAddNumber             = (bool)objs[2];
		
		int unLabaNum				= DataShortcut.M_BagData.GetItemTimes(900001);
        // Checked against the live bag stock; when short, a notice and the buy panel appear and
        // nothing is sent.
        if (unLabaNum < iSpeakersCount)
        {
			// 喇叭有些人就是会一直点一直点 ...
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["CHAT_AUTOSPEAKERS_INSUFFICIENT"], "Notice");
            acn.ShowPanelBuy();
            return;
        }

        // 设置发言数据
        SetSpeakerDataFromMessage(strText, iSpeakersCount, bAddNumber);

        // 数量达到10条询问提示，否则直接发送
        bool bShowDialog                = DataShortcut.M_GetGameSettingData.IsPopupTip();
        // The data was stored above, so the confirm path sends the same text; confirmation needs
        // 10 or more with the popup tip on, so 9 sends at once.
        if (iSpeakersCount >= 10 && bShowDialog)
        {
            acn.ShowSendConfirmDlg(strText, iSpeakersCount);
        }
        else
        {
            SendSpeakersReq();
        }
    }

    /// <summary>
    /// 按下确认后询问对话框内的确定键
    /// </summary>
    private void OnButtonConfirmClick(params object[] objs)
    {
        acn.HideSendConfirmDlg(null);
        // The dialog carries no data; the request uses what the send click stored.
        SendSpeakersReq();
    }

    /// <summary>
    /// 勾选”确认时不再显示“
    /// </summary>
    private void OnCheckboxNoConfirmClick(params object[] objs)
    {
        bool bCheckState                = (bool)objs[0];
        // Stores the inverse: ticking "don't show again" turns the tip state off.
        DataShortcut.M_GetGameSettingData.SetTipState(!bCheckState);
    }

    /// <summary>
    /// 发送返回处理
    /// </summary>
    private void OnAutoSpeakersAck(params object[] objs)
    {
		int iError                      = (int)objs[0];
		// Codes outside the enum fall into default and are ignored.
		switch ((eAutoHornClientError)iError)
		{
			case eAutoHornClientError.eAutoHornClientError_LABA_NoUnough:
				acn.OpenPopupDialog(UserMgr.getInstance.languageReader[LanguageKey.CHAT_AUTOSPEAKERS_INSUFFICIENT]);
				break;
			case eAutoHornClientError.eAutoHornClientError_MaxCount:
				acn.OpenPopupDialog(UserMgr.getInstance.languageReader[LanguageKey.CHAT_AUTOSPEAKERS_LIMITATION]);
				break;
			case eAutoHornClientError.eAutoHornClientError_UserMaxCount:
				acn.OpenPopupDialog(UserMgr.getInstance.languageReader[LanguageKey.CHAT_AUTOSPEAKERS_TOO_MANY_USERS]);
				break;
			case eAutoHornClientError.eAutoHornClientError_IsUsing:
				acn.OpenPopupDialog(UserMgr.getInstance.languageReader[LanguageKey.CHAT_AUTOSPEAKERS_IS_USING]);
				break;
			case eAutoHornClientError.eAutoHornClientError_none:
                // XG_AUTO_AUTO_LABA_ACK already reduced the bag stock before this event;
                // ChatManager gets the same stored count.
                Singleton<ChatManager>.instance.MinusSpeakers(DataShortcut.M_AutoSpeakeresData.iSpeakersCount);
				acn.CloseSpeakerPanel();
				break;
			default:
				break;
		}
    }
    #endregion

    #region 发送喇叭协议
    /// <summary>
    /// 刷新喇叭
    /// </summary>
    public void QuerySpeakersListReq(params object[] objs)
    {
        AutoSpeakersMessage.AutoLabaListReq();
    }

    private void SendSpeakersReq()
    {
        AutoSpeakersData asd = GameMainControl.instance.GetGameData().GetAutoSpeakersData();
        // The add-number flag goes out as byte 1 or 0.
        byte nType = (byte)(asd.bSendSpeakersAddon ? 1 : 0);
        AutoSpeakersMessage.XgAutoLabaReq(nType, asd.iSpeakersCount, asd.strSendingMessage);
    }

    #endregion

    #region 发言相关
    ///////////////////////////////////////////////////
    // 发言相关
    ///////////////////////////////////////////////////

    /// <summary>
    /// 记录无服务器返回数据
    /// </summary>
    /// <param name="strText"></param>
    /// <param name="iCount"></param>
    /// <param name="bAddNumber"></param>
    private void SetSpeakerDataFromMessage(string strText, int iCount, bool bAddNumber)
    {
        AutoSpeakersData asd = GameMainControl.instance.GetGameData().GetAutoSpeakersData();
        if (strText.Length > maxChars)
        {
            // e.g. 45 characters become the first 30.
            strText = strText.Substring(0, maxChars);
        }
        asd.strSendingMessage = strText;
        asd.iSpeakersCount = iCount;
        asd.bSendSpeakersAddon = bAddNumber;
        // With the counter at 0, IsSendingSpeakers is true whenever the count is above zero.
        asd.iCurrentSpeaker = 0;
        asd.fLastSendingTime = UnityEngine.Time.time;
    }

    /// <summary>
    /// 自动喇叭发送
    /// </summary>
    private void AutoSendSpeakers()
    {
        AutoSpeakersData asd = DataShortcut.M_AutoSpeakeresData;
        // i advances only when nothing was removed, so RemoveAt does not skip the next entry.
        for (int i = 0; i < asd.ms_vAutoSpeakersData.Count; )
        {
            AutoSpeakersServerData assd = asd.ms_vAutoSpeakersData[i];
            if (assd.IsDead())
            {
                asd.ms_vAutoSpeakersData.RemoveAt(i);
                continue;
            }

			if (assd.IsSend())
			{
				// SendSpeaker lowers the remaining count, so each threshold reported by IsSend is
				// sent once.
				Singleton<ChatManager>.instance.AddChatByManual(assd.strNick, assd.M_UserIndex, assd.SendSpeaker(), assd.m_SendColor);
			}

			++i;
        }
    }

    private void InitUseCnt()
    {
        acn.InitMaxCnt();
    }
    #endregion
}
