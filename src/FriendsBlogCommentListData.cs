/*
 * Holds the comment list state for the active dynamic. This covers the shown
 * CommentDataCollection, the per-type caches from the base class, and per-type sets of comment ids
 * that should show a red dot. The shown collection's comment type also selects which cache
 * GetPosStart and GetRedDot look at.
 */
using System.Collections.Generic;


public class FriendsBlogCommentListData : FriendsBlogPerBaseData<CommentInfo>
{
    // 判断是否有新的指证，若有则显示显示红点

    CommentDataCollection m_DataCollection = new CommentDataCollection();

    

    /// <summary>
    /// Per comment type, the comment ids marked with a red dot; the bool values are only ever true.
    /// </summary>
    Dictionary<CommentType, Dictionary<int, bool>> m_DotDic = new Dictionary<CommentType, Dictionary<int, bool>>();

    public bool GetRedDot(int commentId)
    {
        if (m_DotDic.ContainsKey(GetCommentType())&&m_DotDic[GetCommentType()].ContainsKey(commentId))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adding an id twice leaves a single mark.
    /// </summary>
    public void SetRedDot(CommentType type, int id)
    {
        if (!m_DotDic.ContainsKey(type))
        {
            m_DotDic.Add(type, new Dictionary<int, bool>());
        }
        if (!m_DotDic[type].ContainsKey(id))
        {
            m_DotDic[type].Add(id, true);
        }
    }

    public void ClearData()
    {
        m_DataCollection.Clear();
        
    }

    public void RemoveRange()
    {
        m_DataCollection.RemoveRange();

    }

    public int GetResouceByCellIndex(int index)
    {
        // Row 0 is the header. For Gift, row 1 maps to 5 and later rows map to 4, and an unlisted
        // type gives -1.
        if (index == 0)
        {
            return 0;
        }
        switch (m_DataCollection.GetCommentType())
        {
            case CommentType.Comment:
                return 1;
            case CommentType.Forward:
                return 2;
            case CommentType.Agree:
                return 3;
            case CommentType.Gift:
                return index > 1 ? 4 : 5;
        }

        return -1;
    }
    public int GetPosStart()
    {
        
        int count = GetDataInformationCount (GetCommentType() );
        // The last cached entry's comment id is the paging cursor; 0 is sent when that lookup
        // returns null.
        CommentInfo info = GetDataInformation(GetCommentType(), count - 1);
        return info == null ? 0 : info.M_CommentId;

    }

    public void SetInitValue(int dynamicId, long memberid, List<CommentInfo> infos, CommentType type)
    {
        m_DataCollection.SetInitValue(dynamicId, memberid, infos, type);
    }

    public void SetCommentType(CommentType type)
    {
        m_DataCollection.SetCommentType(type);
    }
    public CommentType GetCommentType()
    {
        return m_DataCollection.GetCommentType();
    }

    public CommentDataCollection GetDataCollection()
    {
        return m_DataCollection;
    }
    public CommentInfo GetDataByIndex(int index)
    {
        return m_DataCollection.GetDataValueAt(index);
    }

    public void Reset()
    {
        ClearData();
    }
}
