/*
 * Holds the rows a comment list view shows: a header entry built from the dynamic's id and member
 * id, followed by the loaded entries of one comment type. SetInitValue rebuilds the whole list.
 * RemoveRange trims it back to the header. Callers read the stored CommentType to tell which type
 * the rows hold.
 */
using System.Collections.Generic;



public class CommentDataCollection : DataCollection<CommentInfo>
{
    public override int count
    {
        get
        {
            return _info.Count;
        }
    }

    List<CommentInfo> _info = new List<CommentInfo>();
    CommentType _commentType;
    public void SetCommentType(CommentType commentType)
    {
        _commentType = commentType;
    }

    public CommentType GetCommentType()
    {
        return _commentType;
    }

    public void SetInitValue(int dynamicId, long memberid, List<CommentInfo> infos, CommentType type)
    {
        _info.Clear();

        CommentInfo info = new CommentInfo();
        info.SetData(dynamicId, 0, memberid, string.Empty, string.Empty, 0, 0);
        _info.Add(info);
        // For gifts the same header object is added a second time, so gift entries start at index
        // 2. For example, three gift entries that pass the filter give five rows.
        if (infos.Count > 0 && type == CommentType.Gift)
        {
            _info.Add(info);
        }
        AddRange(infos);
    }

    public void AddRange(List<CommentInfo> infos)
    {
        List<CommentInfo> temp = new List<CommentInfo>();
        for (int i = 0; i < infos.Count; i++)
        {
            // Only entries whose M_HaveUser is true are shown.
            if (infos[i].M_HaveUser)
            {
                temp.Add(infos[i]);
            }
        }
        _info.AddRange(temp);
    }
    public override CommentInfo GetDataValueAt(int index)
    {
        return index < count ? _info[index] : null;
    }
    public List<CommentInfo> GetDataInformationsRange(int index, int count)
    {
        return _info.GetRange(index, count);
    }
    public void RemoveRange()
    {
        if (_info.Count > 1)
        {
            _info.RemoveRange(1, _info.Count - 1);
        }
    }
    public void Clear()
    {
        _info.Clear();
    }
}
