/*
 * Holds recharge switches that all start on. Recharge is open only while both the server and
 * partner flags are set, and app store recharge additionally needs its own flag.
 */
using UnityEngine;

/// <summary>
/// 充值的总开关
/// </summary>
public class RechargeSwitch : Singleton<RechargeSwitch>
{
    bool m_rechargeOpenServerFlag = true;//app服务器开启充值
    bool m_rechargeOpenPartnerFlag = true;//厂商开启充值

    bool m_IsAppstoreRecharge = true;  //是否应用商城充值

    public void SetIsAppstoreRechargeFlag(bool value)
    {
        m_IsAppstoreRecharge = value;
    }

    public void SetRechargeOpenServerFlag(bool f)
    {
        m_rechargeOpenServerFlag = f;
    }

    public void SetRechargeOpenPartnerFlag(bool f)
    {
        m_rechargeOpenPartnerFlag = f;
    }

    public bool IsRechargeOpen()
    {
        return m_rechargeOpenServerFlag && m_rechargeOpenPartnerFlag;
    }
    /// <summary>
    /// 判断是否为appstore充值标示
    /// </summary>
    /// <returns></returns>
    public bool IsAppstoreRecharge()
    {
        // False whenever recharge is closed, whatever the app store flag says.
        return m_IsAppstoreRecharge && IsRechargeOpen();
    }
}
