using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Dance list manager.
/// </summary>
public class DanceListManager : CollectionSingleton<DanceListManager, DanceListManager.DanceListModel, int>
{

    /// <summary>
    /// 存储音符数据的字典
    /// </summary>
    protected Dictionary<int, List<Pas>> m_notePas = new Dictionary<int, List<Pas>>() { };

    /// <summary>
    /// 被消耗掉的音符路线
    /// </summary>
    protected Dictionary<int, List<Pas>> m_usedPas = new Dictionary<int, List<Pas>>() { };

    /// <summary>
    /// Gets the indexer field I.
    /// </summary>
    /// <value>The indexer field I.</value>
    protected override int indexerFieldID
    {
        get
        {
            return 0;
        }
    }

    /// <summary>
    /// Processs the data.
    /// </summary>
    public void processData()
    {
        // Rows are read from 1 to count, so the table must be indexed from 1 with no gaps.
        for (int i = 1; i <= count; i++)
        {
            DanceListModel data = this[i];

            if (!m_notePas.ContainsKey(data.pasLvl))
            {
                m_notePas[data.pasLvl] = new List<Pas>();
            }

            Pas pas = new Pas();
            pas.pasLvl = data.pasLvl;
            pas.pasName = data.pasName;
            // The absolute value of pasLvl is the step count. pasKey must have at least that many
            // characters, or indexing key fails.
            pas.notes = new int[Math.Abs(pas.pasLvl)];

            char[] key = data.pasKey.ToCharArray();
            for (int j = 0; j < Math.Abs(pas.pasLvl); j++)
            {
                // Keys '2', '4', '6' and '8' map to the four directions. Any other character
                // leaves that note at 0.
                switch (key[j])
                {
                    case '2': pas.notes[j] = (int)DesignerCSVTargetData.Note.DOWN; break;
                    case '4': pas.notes[j] = (int)DesignerCSVTargetData.Note.LEFT; break;
                    case '6': pas.notes[j] = (int)DesignerCSVTargetData.Note.RIGHT; break;
                    case '8': pas.notes[j] = (int)DesignerCSVTargetData.Note.UP; break;
                }
            }
            pas.counterkey = data.counterkey;
            pas.diffCountKey = data.diffCountKey;

            m_notePas[data.pasLvl].Add(pas);
        }
    }

    /// <summary>
    /// 存储没有被使用过的音符
    /// </summary>
    public void prepareNotes()
    {
        // Refills every level's pool from the full set, so all patterns become available again.
        m_usedPas.Clear();

        foreach (KeyValuePair<int, List<Pas>> p in m_notePas)
        {

            if (!m_usedPas.ContainsKey(p.Key))
            {
                m_usedPas[p.Key] = new List<Pas>();
            }

            foreach (Pas notes in p.Value)
            {
                m_usedPas[p.Key].Add(notes);
            }
        }
    }

    /// <summary>
    /// Gets the note by level.
    /// </summary>
    /// <returns>The note by level.</returns>
    /// <param name="lvl">Lvl.</param>
    public Pas GetNoteByLevel(int lvl)
    {
        if (m_usedPas.ContainsKey(lvl))
        {
            List<Pas> pas = m_usedPas[lvl];
            // Once a level's pool is used up, all pools are refilled, so no pattern repeats until
            // every one at that level has been drawn.
            if (pas.Count == 0)
            {
                prepareNotes();
                pas = m_usedPas[lvl];
            }
            // The pick is random without replacement. Each returned pattern is removed from the
            // pool.
            int index = UnityEngine.Random.Range(0, pas.Count);
            Pas p = pas[index];
            pas.RemoveAt(index);
            return p;
        }
        // An unknown level, or a call made before prepareNotes, returns null.
        return null;
    }

    /// <summary>
    /// Defines the <see cref="DanceListModel" />
    /// </summary>
    public class DanceListModel
    {
        /// <summary>
        /// The id.
        /// </summary>
        public int id;

        /// <summary>
        /// The pasLvl.
        /// </summary>
        public int pasLvl;

        /// <summary>
        /// The pasName.
        /// </summary>
        public string pasName = string.Empty;

        /// <summary>
        /// The pasKey.
        /// </summary>
        public string pasKey = string.Empty;

        /// <summary>
        /// The counterkey.
        /// </summary>
        public int counterkey;

        /// <summary>
        /// The diffCountKey.
        /// </summary>
        public int diffCountKey;
    }

    /// <summary>
    /// Defines the <see cref="Pas" />
    /// </summary>
    public class Pas
    {
        /// <summary>
        /// The pasLvl.
        /// </summary>
        public int pasLvl;

        /// <summary>
        /// The pasName.
        /// </summary>
        public string pasName;

        /// <summary>
        /// The notes.
        /// </summary>
        public int[] notes;

        /// <summary>
        /// The counterkey.
        /// </summary>
        public int counterkey;

        /// <summary>
        /// The diffCountKey.
        /// </summary>
        public int diffCountKey;

    }
}
