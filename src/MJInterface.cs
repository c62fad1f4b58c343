/*
 * Per-rule table settings. The Sichuan subclass repeats the base defaults and only turns on
 * m_haveSelectLost.
 */
using UnityEngine;

public class MJInterface
{
    /// <summary>
    /// 四川麻将配置
    /// </summary>
    public bool m_haveSelectLost = false;
    /// <summary>
    /// One entry per player; 26+28+26+28 = 108, which matches m_MjCount.
    /// </summary>
    public int[] m_PerInPos = {26, 28, 26, 28};
    public int m_MjCount = 108;
    public int m_playersNum = 4;
    public byte m_mjTypeCnt = 36;

    public virtual void Init() { }
}

public class MJ_SICHUAN_XUEZHAN : MJInterface
{
    public MJ_SICHUAN_XUEZHAN()
    {
        m_playersNum = 4;
        m_MjCount = 108;
        m_PerInPos = new int[]{ 26, 28, 26, 28 };
        m_haveSelectLost = true;
        m_mjTypeCnt = 36;
    }
}
