/*
 * One ladder season number plus its decimal string form.
 */
using UnityEngine;

public class LadderSeasonCell
{
    public int m_Season = 0;

    public string M_Season
    {
        get { return m_Season.ToString(); }
    }
}
