/*
 * Base for a pas sequence: it owns the ordered pas list and current and next indices that
 * DanceNotes reads, and InitData fixes the setup order of resetting state, choosing difficulty,
 * then filling the list.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class DanceNotesAbstract
{
    public List<DanceListManager.Pas> m_notes = new List<DanceListManager.Pas>();
    public abstract int m_curNoteIndex { get; }
    public abstract int m_nextNoteIndex { get; }
    public abstract void OnNextNote();
    public abstract int GetNotesReq(int index);
    public abstract int[] getNotesView(int m_curNoteIndex);
    public abstract int GetRevertKeysNum(int m_curNoteIndex);
    public void InitData(int songDifficulty, byte danceMode)
    {
        InitializeData();
        setNodeDifficulty(songDifficulty, danceMode);
        makeNodes();
    }
    protected abstract void InitializeData();
    protected abstract void makeNodes();
    protected abstract void setNodeDifficulty(int songDifficulty, byte danceMode);
}
