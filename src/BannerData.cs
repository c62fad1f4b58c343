/*
 * Keeps pending banners in two first-in-first-out queues, and serves system banners before game
 * banners. GetBanner takes one banner out and keeps returning it until ClearCurBanner is called,
 * so each banner is shown, cleared and then replaced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BannerContent
{
    public byte BannerType;

    public string Content;
}

public class BannerData : BaseData
{
    private Queue<BannerContent> m_SysContens = new Queue<BannerContent>();

    private Queue<BannerContent> m_GameContents = new Queue<BannerContent>();

    private BannerContent m_CurBanner = null;
    
    public void AddGameBanner(BannerContent content)
    {
        m_GameContents.Enqueue(content);
    }

    public void AddSysBanner(BannerContent content)
    {
        m_SysContens.Enqueue(content);
    }

    /// <summary>
    /// Example: with system [S1] and game [G1, G2], two calls give S1 and S1; after ClearCurBanner
    /// the next call gives G1. It returns null when nothing is current and both queues are empty.
    /// </summary>
    public BannerContent GetBanner()
    {
        if(m_CurBanner != null)
        {
            return m_CurBanner;
        }

        if (HaveSysBanner())
        {
            m_CurBanner = m_SysContens.Dequeue();
            return m_CurBanner;
        }
        else if (HaveGameBanners())
        {
            m_CurBanner = m_GameContents.Dequeue();
            return m_CurBanner;
        }
        return null;
       
    }

    public void ClearCurBanner()
    {
        m_CurBanner = null;
    }

    public bool HaveGameBanners()
    {
        return m_GameContents.Count > 0;
    }

    public bool HaveSysBanner()
    {
        return m_SysContens.Count > 0;
    }

    public void Reset()
    {
        // Only the queued banners are dropped; a banner already taken stays current until
        // ClearCurBanner.
        m_SysContens.Clear();
        m_GameContents.Clear();
    }
}
