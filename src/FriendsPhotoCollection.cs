/*
 * Exposes a replaceable list of PhotosInfo as a DataCollection. count and GetDataValueAt read the
 * current list, Clear swaps in a new empty list, and SetPhotosList swaps in the caller's list
 * object itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendsPhotoCollection : DataCollection<PhotosInfo>
{
    private List<PhotosInfo> m_PhotosList = new List<PhotosInfo>();

    public void Clear()
    {
        m_PhotosList = new List<PhotosInfo>();
    }

    public override int count
    {
        get { return m_PhotosList.Count; }
    }

    public override PhotosInfo GetDataValueAt(int index)
    {
        return m_PhotosList[index];
    }

    public void SetPhotosList(List<PhotosInfo> list)
    {
        m_PhotosList = list;
    }

    public int GetMaxId()
    {
        return m_PhotosList[1].M_DynamicId;
    }

}
