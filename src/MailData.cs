/*
 * Client-side cache of the mailbox. It holds mails keyed by mail id, a separate attachment
 * collection keyed by item code, read and unread counts, the selected mail id and paging state.
 * MailControl reads it and changes it through DataShortcut. SetPageData records the current page
 * and whether more pages exist, and the threshold for loading the next page is derived from that
 * page.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mail data.
/// </summary>
public class MailData : BaseData
{
    int m_HasRead;
    int m_NoRead;
    int m_selectId;
    int m_curPage;
    bool m_hasmore;
    /// <summary>
    /// Stays 40 until SetPageData replaces it with a count from a page that reports more pages.
    /// </summary>
    int m_perPageCount = 40;
    MailDataCollection m_MailDataCollection = new MailDataCollection();
    MailAttachDataCollection m_MailAttachDataCollection = new MailAttachDataCollection();

    public MailData()
    {
    }

    public int GetHasReadCount()
    {
        return m_HasRead;
    }

    public int GetNoReadCount()
    {
        return m_NoRead;
    }

    public int GetSelectId()
    {
        return m_selectId;
    }

    public int GetNextPage()
    {
        return m_curPage + 1;
    }

   
    public bool GetHasMore()
    {
        return m_hasmore;
    }

    public void SetSelectId(int nMailId)
    {
        m_selectId = nMailId;
    }

    public int GetCurPageSendLimitCount()
    {
        // Middle of the current page: with m_curPage 3 and 40 per page, the result is 2*40 + 20 =
        // 100.
        return (m_curPage - 1) * m_perPageCount + (int)(m_perPageCount * 0.5f);
    }

    public void SetPageData(int page, int hasMore, int count)
    {
        m_curPage = page;
        m_hasmore = (hasMore == 1);
        // When no more pages exist, the previous per-page count is kept.
        if(m_hasmore)
        {
            m_perPageCount = count;
        }
    }

    public void SetMailReadState(int hasread, int noread)
    {
        m_HasRead = hasread;
        m_NoRead = noread;
    }

    public void Reset()
    {
        ClearMailData();
        m_HasRead = 0;
        m_NoRead = 0;
    }

    public void ClearAttachment()
    {
        m_MailAttachDataCollection.Clear();
    }

    public void AddAttachment(int count, int itemCode, int datelimit)
    {
        // An existing entry whose date limit is -1 adds the new count to its own, except for
        // virtual currency, expression and virtual property items, which keep their first value.
        // An entry with a date limit takes the new count. Its date limits are added together, so 7
        // plus 3 gives 10, unless the new limit is -1, which replaces it.
        if (m_MailAttachDataCollection.ContainsKey(itemCode))
        {
            if (m_MailAttachDataCollection[itemCode].M_DateLimit == -1)
            {
                if (Singleton<ItemInformationManager>.instance[itemCode].bigType != ITEM_TYPE.e_virtual_currency &&
                    Singleton<ItemInformationManager>.instance[itemCode].bigType != ITEM_TYPE.e_expression
                    && Singleton<ItemInformationManager>.instance[itemCode].bigType != ITEM_TYPE.e_virtual_property)
                {
                    m_MailAttachDataCollection[itemCode].SetMailAttachmentInfo(itemCode, count + m_MailAttachDataCollection[itemCode].M_Count, datelimit);
                }

                return;
            }

            m_MailAttachDataCollection[itemCode].SetMailAttachmentInfo(itemCode, count, datelimit == -1 ? datelimit : datelimit + m_MailAttachDataCollection[itemCode].M_DateLimit);

        }
        else
        {
            MailAttachment info = new MailAttachment();
            info.SetMailAttachmentInfo(itemCode, count, datelimit);
            m_MailAttachDataCollection.AddInformation(itemCode, info);
        }
    }

    public void AddMail(int nMailId, string sendernickname, string title, string arriveDate, int hasAttachment, byte isRead, bool isSelect, int LeftTime)
    {
        MailInfo MailInfo = new MailInfo();
        MailInfo.AddMail(nMailId, sendernickname, title, arriveDate, hasAttachment, isRead, isSelect, LeftTime);
        m_MailDataCollection.AddInformation(nMailId, MailInfo);
    }

    public void DealWithRemove(int mailid)
    {
        // Removing a mail from 3 while index 2 is selected leaves a count of 2, which is not above
        // 2, so the index steps back to 1. An empty list gets -1.
        m_MailDataCollection.Remove(mailid);
        if(m_MailDataCollection.count == 0)
        {
            m_MailDataCollection.selectIndex = -1;
        }
        else if(m_MailDataCollection.count <= m_MailDataCollection.selectIndex)
        {
            m_MailDataCollection.selectIndex = m_MailDataCollection.selectIndex - 1;
        }
        MailCollectionAccpetChange();
    }

    public void UpdateMailInfo(int nMailId, byte mailType, string mailContent)
    {
        // Looked up by mail id, not by position.
        MailInfo MailInfo = m_MailDataCollection[nMailId];
        MailInfo.RefreshMail(mailType, mailContent);
    }

    public MailInfo GetMailInfo(int nMailId)
    {
        MailInfo MailInfo = m_MailDataCollection[nMailId];
        return MailInfo;
    }

    public void MailCollectionAccpetChange()
    {
        m_MailDataCollection.AcceptChanges();
    }

    public int GetMailDataCollectionCount()
    {
        return m_MailDataCollection.count;
    }
    public List<int> GetMailDataCollectionKeys()
    {
        return m_MailDataCollection.keys;
    }

    public int GetMailIdByIndex(int index)
    {
        int value = m_MailDataCollection.keys[index];
        // Reading by index also records that index as the current selection.
        m_MailDataCollection.selectIndex = index;
        return value;
    }
    public MailDataCollection GetMailDataCollection()
    {
        return m_MailDataCollection;
    }
    public void ClearMailData()
    {
        // Only the mails are dropped. Attachments, counts and paging stay as they are, and Reset
        // also zeroes the counts.
        m_MailDataCollection.Clear();
    }



    public void MailAttachAccpetChange()
    {
        m_MailAttachDataCollection.AcceptChanges();
    }

    public MailAttachDataCollection GetMailAttachCollection()
    {
        return m_MailAttachDataCollection;
    }
}
