/*
 * Controls the baby home screen. Each time the view opens, it requests baby info and the badge in
 * use. The info acknowledgement either shows the adopt panel or builds the baby avatar and fills
 * show state, gender, experience and name. Later events refresh parts of the screen or send a hide
 * request.
 */
using UnityEngine;
/// <summary>
/// 宝贝首页控制器
/// </summary>
public class BabyHallControl : BaseViewControl<BabyHallView>
{
    #region Override
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent (GameEvent.BABYHALL_VIEW_CREATE);
        AddOpenViewEvent (GameEvent.BABYHALL_VIEW_OPEN);
        AddCloseViewEvent (GameEvent.BABYHALL_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.BABY_MSG_BABYINFO_ACK, OnBabyInfoAck);
        AddSingleViewEvent(GameEvent.BABY_INFO_HIDE_ACK, OnBabyInfoHideAck);
        AddSingleViewEvent(GameEvent.BABY_REFRESH_EXP, RefreshBabyExp);
        AddSingleViewEvent(GameEvent.BABY_REFRESH_NAME, RefreshBabyName);
        AddSingleViewEvent(GameEvent.BABY_ONCLICKSHOWBABY, OnShowBabyClick);
        AddSingleViewEvent(GameEvent.BABY_AVATARCHANGE_ACK, OnBabyAvatarChangeAck);
    }

    protected override void OnCreateView(params object[] objs)
    {

    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            // Sent on every open; the reply arrives as BABY_MSG_BABYINFO_ACK and is handled by
            // OnBabyInfoAck.
            UserMessage.BabyInfoReq ();
            BadgeMessage.BadgeInUsingReq(DataShortcut.GetMyDatail().M_NickName);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("BabyHall View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }
    #endregion

    #region Event
    private void OnBabyInfoAck(params object[] objs)
    {
        if (acn != null)
        {
            bool hasBaby = DataShortcut.M_UserData.MyHasBaby();

            // The adopt panel is active exactly when the user has no baby.
            acn.OnBabyAdoptShowActive(!hasBaby);

            if (hasBaby)
            {
                BabyDetail babyDetail = DataShortcut.M_UserData.GetMyBabyDetail();

                acn.CreatePlayer();
                acn.RefreshBabyShow(babyDetail.M_IsShow);
                acn.RefreshBabyGender(babyDetail.M_Gender);
                // Called with no arguments; the method reads everything it needs from the stored
                // baby detail.
                RefreshBabyExp();

                string nickName = string.IsNullOrEmpty(babyDetail.M_NickName) ? UserMgr.getInstance.languageReader[LanguageKey.BABYNAME_ORIGINAL] : babyDetail.M_NickName;
                acn.RefreshBabyName(nickName);
            }

            // Set whenever the view exists, whether or not a baby was found.
            HideSceneLoad.ShowScene = true;
        }
    }

    private void OnBabyInfoHideAck(params object[] objs)
    {
        if (acn != null)
        {
            BabyDetail babyDetail = DataShortcut.M_UserData.GetMyBabyDetail();

            acn.RefreshBabyShow(babyDetail.M_IsShow);
        }
    }

    private void RefreshBabyName(params object[] objs)
    {
        byte statu = (byte)objs[0];
        string nickName = (string)objs[1];

        // Only status 0 (success) updates the label; failure prompts are left to
        // BabyChangeNameControl, which handles the same event.
        if (statu == 0)
        {
            acn.RefreshBabyName(nickName);
        }
    }

    private void RefreshBabyExp(params object[] objs)
    {
        BabyDetail babyDetail = DataShortcut.M_UserData.GetMyBabyDetail();

        // Full level is an exact match with babyMaxLevel. Otherwise the fraction uses float
        // division because of the 1f factor; for example, 30 of 120 gives a slider of 0.25 and the
        // text "30/120", where integer division would give 0. At full level the slider is 1 and
        // the text is "Full".
        bool fullLevel = babyDetail.M_Level == Singleton<GlobalManager>.instance.babyMaxLevel;

        float levelSlider = fullLevel ? 1f : babyDetail.M_nExp * 1f / babyDetail.M_CurMaxExp;
        string exp = fullLevel ? "Full" : babyDetail.M_nExp + "/" + babyDetail.M_CurMaxExp;
        acn.RefreshBabyExp("Lv." + babyDetail.M_Level, exp, levelSlider);
    }

    private void OnShowBabyClick(params object[] objs)
    {
        // 0 means no entry item is dressed. The && order skips the item table lookup in that case
        // and when the baby is not shown.
        int entryCode = DataShortcut.GetMyDetail().GetDressItemCodeByType(DressUpType.EntryRoom);

        // When the baby is shown and the entry item has useType 8, a confirm dialog appears first,
        // and the hide request is sent only from its callback. In every other case the request is
        // sent immediately.
        if (DataShortcut.M_UserData.GetMyBabyDetail().M_IsShow && entryCode != 0 &&
            Singleton<ItemInformationManager>.instance[entryCode].useType == 8)
        {
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader["ENTRYROOMTIPBB"], NoticeDlgState.STATE_CHOOSE, () =>
            {
                BabyMessage.BABY_INFO_HIDE_REQ();
            });
        }
        else
        {
            BabyMessage.BABY_INFO_HIDE_REQ();
        }
    }

    private void OnBabyAvatarChangeAck(params object[] objs)
    {
        // Reuses CreatePlayer: it builds the role the first time, and afterwards only replaces the
        // baby avatar.
        acn.CreatePlayer();
    }
    #endregion
}
