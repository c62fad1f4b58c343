using System.Collections.Generic;
using System;

/// <summary>
/// Dance path manager.
/// </summary>
public class DancePathManager : CollectionSingleton<DancePathManager, DancePathManager.DancePathModel, int>
{
    protected Dictionary<int, List<int>> m_notePath = new Dictionary<int, List<int>>() { };

    /// <summary>
    /// Gets the indexer field I.
    /// </summary>
    /// <value>The indexer field I.</value>
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }

    /// <summary>
    /// Processs the data.
    /// </summary>
    public void processData()
    {
        for (int i = 1; i <= count; i++)
        {
            DancePathModel data = this[i];

            // Rows with the same id append to one sequence.
            if (!m_notePath.ContainsKey(data.id))
            {
                m_notePath[data.id] = new List<int>();
            }

            // seq holds integers separated by ';'. An empty or non-numeric part throws from
            // int.Parse.
            string[] contentPer = data.seq.Split(';');
            for (int j = 0; j < contentPer.Length; j++)
            {
                m_notePath[data.id].Add(int.Parse(contentPer[j]));
            }
        }
    }

    /// <summary>
    /// Gets the notes seq.
    /// </summary>
    /// <returns>The notes seq.</returns>
    /// <param name="difficulty">Difficulty.</param>
    public List<int> GetNotesSeq(int difficulty)
    {
        if (m_notePath.ContainsKey(difficulty))
        {
            return m_notePath[difficulty];
        }
        return null;
    }

    /// <summary>
    /// Gets the loop ponit.
    /// </summary>
    /// <returns>The loop ponit.</returns>
    /// <param name="difficulty">Difficulty.</param>
    public int GetLoopPonit(int difficulty)
    {
        if (m_notePath.ContainsKey(difficulty))
        {
            // Assumes the indexer finds the row by the same id used as the key of m_notePath.
            return this[difficulty].loopPoint;
        }
        return 0;
    }

    /// <summary>
    /// Defines the <see cref="DancePathModel" />
    /// </summary>
    public class DancePathModel
    {
        /// <summary>
        /// The id.
        /// </summary>
        public int id;

        /// <summary>
        /// The seq.
        /// </summary>
        public string seq = string.Empty;

        /// <summary>
        /// The loopPoint.
        /// </summary>
        public int loopPoint;
    }

}
