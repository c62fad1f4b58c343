/*
 * Keeps the recent touch positions for each key and flags a key whose last N touches all landed on
 * exactly the same point. Reset, not the constructor, creates the lists and reads N and the factor
 * from the global settings, so it must run before Add.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AntiPlugData : BaseData
{
    float m_factor;
    List<Vector2>[] m_points = new List<Vector2>[4];
    /// <summary>
    /// Until Init runs, the limit is int.MaxValue, so no list can fill and nothing is flagged.
    /// </summary>
    int m_maxPointCount = Int32.MaxValue;

    public AntiPlugData()
    {
    }

    void Init()
    {
        m_maxPointCount = Singleton<GlobalManager>.instance.AntiPluginCheckCount;
        m_factor = Singleton<GlobalManager>.instance.AntiPluginCheckFactor;
    }

    public bool Add(float x, float y, int keyIndex)
    {
        LogManager.instance.DebugLog("Antiplugin: x -> " + x + " y -> " + y);

        // keyIndex must be 0 to 3; points beyond the limit are dropped from the front, so the list
        // holds only the latest N.
        m_points[keyIndex].Add(new Vector2(x, y));
        while (m_points[keyIndex].Count > m_maxPointCount)
        {
            m_points[keyIndex].RemoveAt(0);
        }

        return CheckPoints();
    }
    
    bool CheckPoints()
    {
        bool checkFlag = false;
        // Only keys 0 to 2 are checked, and only once their list is full. Example: with N = 3,
        // three taps at (100, 200) on key 1 return true, while one tap at (101, 200) among them
        // breaks the run.
        for (int i = 0; i < 3; i++)
        {
            checkFlag = false;
            if (m_points[i].Count == m_maxPointCount)
            {
                float maxHorOffset = Screen.width * m_factor;
                float x = m_points[i][0].x;
                float y = m_points[i][0].y;
                int index = 1;
                for (index = 1; index < m_points[i].Count; ++index)
                {
                    if (Math.Abs(m_points[i][index].x - x) >= float.Epsilon)
                    {
                        break;
                    }
                    if (Math.Abs(m_points[i][index].y - y) >= float.Epsilon)
                    {
                        break;
                    }
                }

                if (index == m_points[i].Count)
                {
                    checkFlag = true;
                }

                if (checkFlag)
                {
                    break;
                }
            }
        }
        return checkFlag;
    }

    public void Clear()
    {
        for (int i = 0; i < m_points.Length; i++)
        {
            m_points[i] = new List<Vector2>();
        }
    }

    public void Reset()
    {
        Clear();
        Init();
    }

    public string dump()
    {
        string content = string.Empty;
        for (int i = 0; i < 3; i++)
        {
            content += "KeyIndex: " + i;
            content += "\n";
            for (int j = 1; j < m_points[i].Count; ++j )
            {
                var point = m_points[i][j];
                content += string.Format("({0}, {1}), ", point.x, point.y);
            }
            content += "\n";
        }
        return content;
    }
}
