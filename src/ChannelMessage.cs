/*
 * Sends the client's planet, channel-list, channel-leave and channel-select requests. It parses
 * the matching server replies into ChannelData and the player's details, announcing each step
 * through game events. A planet-list reply clears stored channels and raises MSG_PLANETLIST_ACK,
 * which leads to a channel-list request. Channel-list replies append records, and the select
 * request stores its IDs so the reply can apply them.
 */
using UnityEngine;

public class ChannelMessage {

    /// <summary>
    /// Set by GW_CHANNELSEL_REQ and read by GW_CHANNELSEL_ACK. A second request sent before the
    /// reply overwrites them.
    /// </summary>
    static ushort m_PlanetID;
    static ushort m_ChannelID;

    public static void OnGWPlanetListReq() {
        Singleton<ClientSocket>.instance.SendMessage((int)MessageDefine.CG_ELSE, (int)ElseMessageDefine.CG_PLANETLIST_REQ);
    }

    public static void OnGWChannelListReq() {
        Singleton<ClientSocket>.instance.SendMessage((int)MessageDefine.CG_ELSE, (int)ElseMessageDefine.CG_GETCHANNELLIST_REQ);
    }

    public static void XG_CHANNELOUT_REQ() {
        Singleton<ClientSocket>.instance.SendMessage((int)MessageDefine.CG_ELSE, (int)ElseMessageDefine.CG_CHANNELOUT_REQ);
    }

    public static void GW_CHANNELSEL_REQ(ushort planetID, ushort channelID) {
        m_PlanetID = planetID;
        m_ChannelID = channelID;
        Singleton<ClientSocket>.instance.SendMessage((int)MessageDefine.CG_ELSE, (int)ElseMessageDefine.CG_CHANNELSEL_REQ, planetID, channelID);
    }

    public static void GW_CHANNELSEL_ACK(Message msg) {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        // A result of 0 means success. Only then does the player record the requested planet and
        // channel.
        if (result == 0) {
            UserDetail myUserDetail = DataShortcut.GetMyDatail();
            myUserDetail.SetChannelInfo(m_PlanetID, m_ChannelID);
        }
        // LOGIN_FINISH is raised whatever the result, ahead of CHANNEL_SEL_ACK, which carries the
        // result.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LOGIN_FINISH);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHANNEL_SEL_ACK, result);
    }

    public static void OnGWPlanetListAck(Message msg) {
        msg.Clear();
        // All 20 planet names must be popped to move the read position, but their values are
        // discarded.
        for (int i = 0; i < ChannelData.MAX_PLANET; ++i) {
            string chinaName = string.Empty;
            msg.Pop(ref chinaName);
        }
        ChannelData tmpCD = DataShortcut.M_ChannelData;
        // Clearing here means the records from the following channel-list request fill emptied
        // per-planet lists.
        tmpCD.Reset();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MSG_PLANETLIST_ACK);
    }

    public static void OnGWChannelListAck(Message msg) {
        msg.Clear();
        int chanelCount = 0;
        byte finish = 0;
        // Wire order: the count and finish flag, then for each record the planet, channel, name,
        // max users, current users, and the exp and GB multipliers.
        msg.Pop(ref chanelCount).Pop(ref finish);
        ushort planetID = 0;
        ushort channelID = 0;
        string channelName = string.Empty;
        int maxUser = 0;
        int curUser = 0;
        int expMulti = 0;
        int gbMulti = 0;
        ChannelData tmpCD = DataShortcut.M_ChannelData;
        for (int i = 0; i < chanelCount; ++i) {
            msg.Pop(ref planetID).Pop(ref channelID).Pop(ref channelName).Pop(ref maxUser).Pop(ref curUser).Pop(ref expMulti).Pop(ref gbMulti);
            tmpCD.AddChannelInfo(planetID, channelID, channelName, maxUser, curUser, expMulti, gbMulti);
        }
        // A zero finish flag raises CHANNEL_LIST_ACK, which makes the controller commit the data.
        // Other values add records without that event, so a list can span several messages.
        if (finish == 0) {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CHANNEL_LIST_ACK);
        }
    }
}
