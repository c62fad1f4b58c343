/*
 * Loads product IDs and prices from a text file under the streaming path. Init runs ReadFile as a
 * coroutine on GameMainControl.instance. After a download without error, UpdateData parses the
 * text and m_IsInit is set, so later Init calls skip the read. Until then the arrays and the
 * request string stay null, so the getters must wait for it.
 */
using System.Collections;
using UnityEngine;

public class ProductData : BaseData
{
    /// <summary>
    /// Appended directly to VersionConfig.GetStreamingPath(), so that path must end with a
    /// separator.
    /// </summary>
    const string CONST_SavePath = "productInfo.txt";
    private bool m_IsInit = false;

    private string m_Prefix;
    private string[] m_IDs1;
    private int[] m_ProductCosts;

    private string[] m_IDs2;

    private string m_RequsetStr;

    private IEnumerator ReadFile(string fullPath)
    {
        using (WWW www = new WWW(fullPath))
        {
            yield return www;

            if (www.error == null)
            {
                UpdateData(www.text);
                m_IsInit = true;
            }
            else
            {
                // Stays false on error, so a later Init call retries the read.
                m_IsInit = false;
            }
        }
    }

    private void UpdateData(string s)
    {
        // The text needs at least three lines: the prefix, the priced ID list and the VIP ID list.
        // Fewer lines throw IndexOutOfRangeException.
        string[] strs = s.Split('\n');
        m_Prefix = strs[0];
        m_IDs1 = strs[1].Split(',');
        m_IDs2 = strs[2].Split(',');

        m_ProductCosts = new int[m_IDs1.Length];

        m_RequsetStr = string.Empty;
        // The first price is fixed at 30, and each later entry is its own price. For example,
        // prefix "p" and line "a,60,128" give costs 30, 60, 128 and IDs p.a, p.60, p.128.
        // int.Parse throws FormatException on any later entry that is not an integer.
        m_ProductCosts[0] = 30;
        m_IDs1[0] = m_Prefix + "." + m_IDs1[0];
        m_RequsetStr += m_IDs1[0];

        for (int i = 1; i < m_IDs1.Length; i++)
        {
            m_ProductCosts[i] = int.Parse(m_IDs1[i]);
            m_IDs1[i] = m_Prefix + "." + m_IDs1[i];
            // IDs are joined with no separator, so the example above gives "p.ap.60p.128".
            m_RequsetStr += m_IDs1[i];
        }

        for (int i = 0; i < m_IDs2.Length; i++)
        {
            m_IDs2[i] = m_Prefix + "." + m_IDs2[i];
        }
    }

    public void Init()
    {
        if (!m_IsInit)
        {
            string path = VersionConfig.GetStreamingPath();
            string fullPath = path + CONST_SavePath;
            GameMainControl.instance.StartCoroutine(ReadFile(fullPath));
        }
    }

    public void Reset()
    {
        // Not Init Again at here.
    }

    public string GetProductIdentifierRequest()
    {
        return m_RequsetStr;
    }

    public string GetProductIdentifierByIndex(int index)
    {
        return m_IDs1[index];
    }

    public string GetVIPProductIdentifierByIndex(int index)
    {
        return m_IDs2[index];
    }

    public int GetProductCostByIndex(int index)
    {
        return m_ProductCosts[index];
    }

    /// <summary>
    /// Searches only the VIP list and compares full prefixed IDs.
    /// </summary>
    public bool HasIdentifier(string identifier)
    {
        for (int i = 0; i < m_IDs2.Length; i++)
        {
            if (m_IDs2[i] == identifier)
            {
                return true;
            }
        }
        return false;
    }
}
