using UnityEngine;

/// <summary>
/// 红包消息管理
/// </summary>
public class RedpackMessage {

    #region 应答

    /// <summary>
    /// cg红包广播信息
    /// </summary>
    /// <param name="msg"></param>
    void REDPACKET_BROADCAST_ACK(Message msg)
    {
        // The broadcast text is read and then not used further here.
        string result = Singleton<RedpacketManager>.instance.MSG_REDPACKET_BROADCAST_ACK(msg);
    }

    #endregion
}
