/// <summary>
/// Controls the baby rename dialog. When the view opens, it shows the current name and whether the
/// rename is free or costs diamonds. It checks the view's rename click before sending a rename
/// request. It then turns the server's status byte into a prompt, closing the dialog on success.
/// BABY_REFRESH_NAME is also handled by BabyHallControl, which updates the hall label on the same
/// status.
/// </summary>
public class BabyChangeNameControl : BaseViewControl<BabyChangeNameView>
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.BABYCHANGENAME_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.BABYCHANGENAME_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.BABYCHANGENAME_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.BABYCHANGENAME_CLICK, OnChangeNameClick);
        AddSingleViewEvent(GameEvent.BABY_REFRESH_NAME, RefreshBabyName);
    }

    protected override void OnCreateView(params object[] objs)
    {

    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            BabyDetail babyDetail = DataShortcut.M_UserData.GetMyBabyDetail();

            // An empty or null nickname shows the localized default name instead.
            string curName = string.IsNullOrEmpty(babyDetail.M_NickName) ? UserMgr.getInstance.languageReader[LanguageKey.BABYNAME_ORIGINAL] : babyDetail.M_NickName;
            // A count of 0 or below shows the localized free text and hides the cash icon (alpha
            // 0). For example, a count of 2 shows the price inside full-width brackets with the
            // icon at alpha 1.
            string cost = babyDetail.GetChangeNameTimes() <= 0 ? UserMgr.getInstance.languageReader[LanguageKey.BABYNAME_FREE] : "（" + Singleton<GlobalManager>.instance.babyChangeNamePrice + "   ）";
            float alpha = babyDetail.GetChangeNameTimes() <= 0 ? 0f : 1f;

            acn.OnRefreshCostMoney(curName, cost, alpha);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("BabyChangeName View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    private void OnChangeNameClick(params object[] objs)
    {
        // objs[0] is the typed input and objs[1] is the current name label text, in the order
        // BabyChangeNameView sends them.
        string input = (string)objs[0];
        string curName = (string)objs[1];
        BabyDetail babyDetail = DataShortcut.M_UserData.GetMyBabyDetail();

        // Checks run in this order: empty input, unchanged name, then too few diamonds. The
        // diamond check applies only when GetChangeNameTimes() is above 0, so a free rename skips
        // it. The request goes out only if all checks pass.
        if (input == string.Empty)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.BABYNAME_NONE, -250);
        }
        else if (curName == input)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.BABYNAME_ITERATIVE, -250);
        }
        else if (babyDetail.GetChangeNameTimes() > 0 && DataShortcut.GetMyDatail().M_DiamondCash < Singleton<GlobalManager>.instance.babyChangeNamePrice)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_34, -250);
        }
        else if (babyDetail.GetChangeNameTimes() == 0 || DataShortcut.GetMyDatail().M_DiamondCash >= Singleton<GlobalManager>.instance.babyChangeNamePrice)
        {
            if (input != string.Empty && curName != input)
            {
                BabyMessage.OnBabyChangeNameReq(babyDetail.GetType(), input);
            }
        }
    }

    private void RefreshBabyName(params object[] objs)
    {
        // objs[0] must be a boxed byte. Status 0 is success: it prompts and closes the view.
        // Statuses 1 to 6 each show their own prompt, and any other value shows nothing.
        byte statu = (byte)objs[0];
        string nickName = (string)objs[1];

        if (statu == 0)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.BABYNAME_DONE, -250);
            acn.CloseView();
        }

        if (statu == 1)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.BABYNAME_NOUSER, -250);
        }
        else if (statu == 2)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.BABYNAME_NOTHAVE, -250);
        }
        else if (statu == 3)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.BABYNAME_ITERATIVE, -250);
        }
        else if (statu == 4)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.BABYNAME_NONE, -250);
        }
        else if (statu == 5)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.STATE_NEW_PLAYER_CHAR_CREAT_ACK_TIP2, -250); //非法
        }
        else if (statu == 6)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_329, -250);//名字已存在
        }
    }
}
