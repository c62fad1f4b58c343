/*
 * Default sequence logic. setNodeDifficulty maps the dance mode and song difficulty to a path
 * difficulty and loop point, and makeNodes fills m_notes from DancePathManager's sequence through
 * DanceListManager. Advancing past the end wraps to the loop point rather than to 0, so pases
 * before it play only once.
 */
using System;
using System.Collections.Generic;

class DanceNotesTemplate : DanceNotesAbstract
{

    protected int _m_curNoteIndex;
    protected int _m_nextNoteIndex;
    protected int _m_noteLoopPoint;
    protected int _difficulty = 1;

    public DanceNotesTemplate()
    {

    }

    public override int m_curNoteIndex
    {
        get { return _m_curNoteIndex; }
    }

    public override int m_nextNoteIndex
    {
        get { return _m_nextNoteIndex; }
    }

    protected override void InitializeData()
    {
        m_notes.Clear();
        _m_curNoteIndex = 0;
        _m_nextNoteIndex = 1;
    }

    protected override void setNodeDifficulty(int songDifficulty, byte danceMode)
    {
        // e.g. battle mode with song difficulty 5 gives 5, with 3 gives 4; unlisted modes give 2
        // or 1.
        switch ((DANCE_MODE)danceMode)
        {
            case DANCE_MODE.DANCEMODE_HEARTBEAT:
                _difficulty = 3;
                break;
            case DANCE_MODE.DANCEMODE_BATTLE:
                _difficulty = songDifficulty > 3 ? 5 : 4;
                break;
            case DANCE_MODE.DANCEMODE_NEWGUIDE:
                _difficulty = 6;
                break;
            case DANCE_MODE.DANCEMODE_SCORE:
                _difficulty = songDifficulty > 3 ? 8 : 7;
                break;
            default:
                _difficulty = songDifficulty > 3 ? 2 : 1;
                break;
        }
        // Ladder score mode overrides whatever the mode chose.
        if (DataShortcut.M_LadderData.IsLadderScoreMode)
        {
            _difficulty = songDifficulty > 3 ? 8 : 7;
        }
        // Kept one less than GetLoopPonit returns and used directly as a list index.
        _m_noteLoopPoint = Singleton<DancePathManager>.instance.GetLoopPonit(_difficulty) - 1;
    }

    protected override void makeNodes()
    {
        List<int> notesIndex = Singleton<DancePathManager>.instance.GetNotesSeq(_difficulty);
        Singleton<DanceListManager>.instance.prepareNotes();
        for (int i = 0; i < notesIndex.Count; i++)
        {
            m_notes.Add(Singleton<DanceListManager>.instance.GetNoteByLevel(notesIndex[i]));
        }
    }

    /// <summary>
    /// e.g. 10 pases with loop point 3: current 9 becomes 3 with next 4; current 8 becomes 9 with
    /// next wrapping to 3.
    /// </summary>
    public override void OnNextNote()
    {
        _m_curNoteIndex++;
        if (_m_curNoteIndex >= m_notes.Count)
        {
            _m_curNoteIndex = _m_noteLoopPoint;
        }

        _m_nextNoteIndex = _m_curNoteIndex + 1;
        if (_m_nextNoteIndex >= m_notes.Count)
        {
            _m_nextNoteIndex = _m_noteLoopPoint;
        }
    }

    /// <summary>
    /// Same wrap as OnNextNote, applied to one index without changing state.
    /// </summary>
    public override int GetNotesReq(int index)
    {
        index++;
        if (index >= m_notes.Count)
        {
            index = _m_noteLoopPoint;
        }
        return index;
    }

    public override int[] getNotesView(int m_curNoteIndex)
    {
        // Returns the stored array itself.
        return m_notes[m_curNoteIndex].notes;
    }

    public override int GetRevertKeysNum(int m_curNoteIndex)
    {
        return 0;
    }
}
