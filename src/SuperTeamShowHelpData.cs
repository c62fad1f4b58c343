/*
 * Keeps the ranked list of show records for the help view. SuperTeamShowHelpData wraps one
 * collection that the view binds to, and each item carries a group, a score and a record file.
 * Sort orders the items by score and numbers the ranks that the icon and rank-text properties
 * read.
 */
using System;
using System.Collections.Generic;

public class SuperTeamShowHelpData : BaseData
{
    private SuperTeamShowHelpCollectionData data = new SuperTeamShowHelpCollectionData();

    public SuperTeamShowHelpCollectionData GetData()
    {
        return data;
    }
    public void AddInformation(SuperTeamShowHelpItem info)
    {
        data.AddInformation(info);
    }
    /// <summary>
    /// index is a position in the sorted list, so it must be below count.
    /// </summary>
    public string GetRecodeFileByIndex(int index)
    {
        return data.GetDataValueAt(index).recordFile;
    }
    public void Sort()
    {
        data.Sort();
    }
    public void AcceptChange()
    {
        data.AcceptChanges();
    }
    public void Clear()
    {
        data.Clear();
    }

    public void Reset()
    {
    }
}

public class SuperTeamShowHelpItem
{
    public int top;
    public int groupId;
    public string groupName;
    public int score;
    public string recordFile;

    public SuperTeamShowHelpItem()
    {

    }
    public SuperTeamShowHelpItem(int groupid, string groupName, int score, string recordFile)
    {
        groupId = groupid;
        this.groupName = groupName;
        this.score = score;
        this.recordFile = recordFile;
    }
    /// <summary>
    /// Ranks 1 to 3 get their own icon. Any other rank, including 0 before Sort runs, gets the
    /// default icon.
    /// </summary>
    public string M_Top_Icon
    {
        get
        {
            string returnValue = "G_dengjidi";
            if (top == 1)
            {
                returnValue = "G_icon_no1";
            }
            else if (top == 2)
            {
                returnValue = "G_icon_no2";
            }
            else if (top == 3)
            {
                returnValue = "G_icon_no3";
            }
            return returnValue;
        }
    }
    /// <summary>
    /// Empty for ranks below 4, which includes rank 0 before sorting; rank 7 gives "7".
    /// </summary>
    public string M_Top
    {
        get
        {
            if (top < 4)
                return string.Empty;

            return top.ToString();
        }
    }
}

public class SuperTeamShowHelpCollectionData : DataCollection<SuperTeamShowHelpItem>
{
    private List<SuperTeamShowHelpItem> _information = new List<SuperTeamShowHelpItem>();

    public override int count
    {
        get
        {
            return _information.Count;
        }
    }
    public void AddInformation(SuperTeamShowHelpItem item)
    {
        _information.Add(item);
    }
    public override SuperTeamShowHelpItem GetDataValueAt(int index)
    {
        return _information[index];
    }
    /// <summary>
    /// Sorts highest score first, then assigns ranks 1 to n by position. List.Sort is not stable,
    /// so items with equal scores may come out in any order.
    /// </summary>
    public void Sort()
    {
        _information.Sort((SuperTeamShowHelpItem a, SuperTeamShowHelpItem b) =>
        {
            return b.score - a.score;
        });
        for (int i = 0; i < _information.Count; i++)
        {
            _information[i].top = i + 1;
        }
    }
    public void Clear()
    {
        _information.Clear();
    }
}
