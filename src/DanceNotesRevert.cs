/*
 * Sequence whose displayed keys can be reverted: getNotesView raises a random subset of a pas's
 * keys by 4, and the revert difficulty setting decides how many. GetRevertKeysNum reports that
 * count from the most recent getNotesView call, so it must follow the build.
 */
using System;
using System.Collections.Generic;
internal class DanceNotesRevert : DanceNotesTemplate
{
    public DanceNotesRevert() { }

    /// <summary>
    /// Last count used; GetRevertKeysNum ignores its argument and returns this.
    /// </summary>
    private int tempCount;

    public override int[] getNotesView(int m_curNoteIndex)
    {
        DanceListManager.Pas pas = m_notes[m_curNoteIndex];

        // Any other setting leaves tempCount at its previous value.
        if (DataShortcut.M_DanceData.M_RevertModeDiff == 0)
        {
            tempCount = 0; //不变
        }
        else if (DataShortcut.M_DanceData.M_RevertModeDiff == 1)
        {
            tempCount = pas.counterkey;    //统一
        }
        else if (DataShortcut.M_DanceData.M_RevertModeDiff == 2)
        {
            tempCount = pas.diffCountKey;    //随机
        }
        int[] ret = getRevertNotesView(pas.notes, tempCount);
        return ret;
    }

    private int[] getRevertNotesView(int[] notes, int tarCountKey)
    {
        // Zero or less returns the stored array itself, not a copy.
        if (tarCountKey <= 0)
        {
            return notes;
        }
        List<int> tempSource = new List<int>();
        int[] ret = new int[notes.Length];//必须新建数组，不然数据会冲突
        notes.CopyTo(ret, 0);
        for (int i = 0; i < ret.Length; i++)
        {
            tempSource.Add(i);
        }
        int tempIndex = 0;
        // Each pass takes a different position out of the pool, e.g. 5 notes with count 2 raise
        // two distinct positions by 4.
        for (int i = 0; i < tarCountKey; i++)
        {
            tempIndex = UnityEngine.Random.Range(0, tempSource.Count);
            ret[tempSource[tempIndex]] += 4;
            tempSource.RemoveAt(tempIndex);
        }
        return ret;
    }

    private int[] GetRandomResult(List<int> tempList, int catchCount)
    {
        int[] ret = new int[catchCount];
        int tempIndex = 0;
        for (int i = 0; i < catchCount; i++)
        {
            tempIndex = UnityEngine.Random.Range(0, tempList.Count);
            ret[i] = tempList[tempIndex];
            tempList.RemoveAt(tempIndex);
        }
        return ret;
    }

    public override int GetRevertKeysNum(int m_curNoteIndex)
    {
        return tempCount;
    }
}
