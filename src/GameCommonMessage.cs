/*
 * Sends game-common requests over the client socket and handles their replies. Each handler reads
 * fields from the Message in a fixed order, stores them in shared data objects, and then fires a
 * game event so listeners can refresh. Most handlers call Clear before reading, and some read
 * further fields only when a leading result code is zero.
 */
using UnityEngine;

public class GameCommonMessage
{

    private static void SendMessage(XG_BASE minor, params object[] args)
    {
        ClientSocket.instance.SendMessage(Protocol.XY_GAMECOMMON, (int)minor, args);
    }

    #region 获取用户钻豆
    public static void XG_GET_NOW_MB_REQ()
    {
        ClientSocket.instance.SendMessage(Protocol.XY_GAMECOMMON, (int)XG_BASE.XG_GET_NOW_MB_REQ);
    }
    public static void XG_GET_NOW_MB_ACK(Message msg)
    {
        msg.Clear();
        int ICash = 0, gCash = 0, level = 0;
        // Fields are popped in the order diamond, gold, then level, so changing the Pop order
        // would store values in the wrong properties.
        msg.Pop(ref ICash).Pop(ref gCash).Pop(ref level);
        UserDetail MyDetail = DataShortcut.M_UserData.M_MyDetail;
        MyDetail.SetGoldCash(gCash);
        MyDetail.SetDiamondCash(ICash);
        // Level arrives as an int and is cast to ushort, so only its low 16 bits are kept.
        MyDetail.SetLevel((ushort)level);

        LogManager.instance.DebugLog("mcash = " + DataShortcut.GetMyDatail().M_DiamondCash + " ,gcash = " + DataShortcut.GetMyDatail().M_GoldCash);
        // The values are stored before the event fires, so listeners read the new values.
        GameEventControl.instance.TriggerEvent(GameEvent.XG_GET_NOW_MB_ACK);
    }
    #endregion

    #region 声音 免打扰模式 招呼语
    public static void OnSaveConfigReq(byte bgVolumn, byte inviteState, byte confirmState)
    {
        ClientSocket.instance.SendMessage(Protocol.XY_GAMECOMMON, (int)XG_BASE.XG_GAME_SET_REQ, bgVolumn, inviteState, confirmState);
    }
    public static void OnSaveConfigAck(Message msg)
    {
        msg.Clear();
        int retcode = 0;
        byte bgVolumn = 0;
        byte InviteState = 0;
        byte ConfirmState = 0;
        msg.Pop(ref retcode);
        if (retcode == 0)  // 完成服务器设置  本地保存设置信息
        {
            // Settings are read and saved only on a zero result code, and any other code leaves
            // local settings unchanged.
            msg.Pop(ref bgVolumn).Pop(ref InviteState).Pop(ref ConfirmState);
            DataShortcut.M_GetGameSettingData.SetBGVolumn(bgVolumn);
            DataShortcut.M_GetGameSettingData.SetForbidInviteState(InviteState);
            DataShortcut.M_GetGameSettingData.SetTipState(ConfirmState);
            // Volume is divided by 100 for the player, so a stored 80 becomes 0.8.
            GameEventControl.instance.TriggerEvent(GameEvent.MUSICPLAY_SET_VOLUME, (float)bgVolumn / 100f);
            GameEventControl.instance.TriggerEvent(GameEvent.GAMESETTING_REFRESH);
        }
    }
    #endregion

    /// <summary>
    /// 获取版本屏蔽信息
    /// </summary>
    public static void OnRequestVersionShiled()
    {
        // This request goes out on XY_ACCOUNT_REGISTER rather than XY_GAMECOMMON, although it uses
        // an XG_BASE code.
        ClientSocket.instance.SendMessage(Protocol.XY_ACCOUNT_REGISTER, (int)XG_BASE.XG_GAME_VERTIFY_VERSION_REQ);
    }
    /// <summary>
    /// 接收到屏蔽消息回包
    /// </summary>
    public static void OnRespondVersionShiled(Message msg)
    {
        byte byVersion = 0;
        // Unlike the other handlers, this one does not call Clear before popping.
        msg.Pop(ref byVersion);
        LogManager.instance.DebugLog("_____________________byVersion (0_open,1_close) = " + byVersion);
        // Zero maps to NONE_SHIELDED, and any other value, not only 1, maps to SHIELDED.
        UserMgr.getInstance.ShieldState = byVersion == (byte)0 ? (byte)(UserMgr.VersionDefine.NONE_SHIELDED) : (byte)(UserMgr.VersionDefine.SHIELDED);
        GameEventControl.instance.TriggerEvent(GameEvent.GET_VERSION_SHIELD_ACK);
    }

    #region 走马灯
    public static void OnBannerAck(Message msg)
    {
        msg.Clear();
        int retCode = 0;
        byte bannerType = 0;
        string bannerID = string.Empty;
        string bannerContent = string.Empty;
        string bannerBeginTime = string.Empty;
        string bannerEndTime = string.Empty;
        msg.Pop(ref retCode);
        if (retCode == 0)
        {
            // ID and begin and end times are popped to move past them, but they are not stored in
            // the banner.
            msg.Pop(ref bannerType).Pop(ref bannerID).Pop(ref bannerContent).Pop(ref bannerBeginTime).Pop(ref bannerEndTime);
            BannerContent bnc = new BannerContent();
            bnc.Content = bannerContent;
            bnc.BannerType = bannerType;

            DataShortcut.M_BannerData.AddGameBanner(bnc);
            GameEventControl.instance.TriggerEvent(GameEvent.BANNER_VIEW_GETBANNER);
        }
    }
    /// <summary>
    /// 接收系统广播
    /// </summary>
    public static void OnNoticeMsgAck(Message msg)
    {
        msg.Clear();
        string strContent = string.Empty;
        msg.Pop(ref strContent);
        BannerContent bnc = new BannerContent();
        bnc.Content = strContent;
        // System broadcasts get type 255 here rather than from the message.
        bnc.BannerType = (byte)255;
        DataShortcut.M_BannerData.AddSysBanner(bnc);
        GameEventControl.instance.TriggerEvent(GameEvent.BANNER_VIEW_GETBANNER);
    }
    #endregion

    /// <summary>
    /// 分享
    /// </summary>
    /// <param name="mode">  0是投诉和求助  1是分享输赢</param>
    public static void OnGameShareReq(byte mode, int type)
    {
        // Mode and type are sent as message arguments in that order.
        SendMessage(XG_BASE.XG_GAME_SHARE_REQ, mode, type);
    }
}
