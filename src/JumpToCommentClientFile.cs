/*
 * Saves and restores one click record, a button index and a click time, as a single "index|time"
 * line in a text file under the base path. WriteCommentFile saves the record, and ReadCommentFile
 * loads it back into the public clickIndex and clickTime fields.
 */
using UnityEngine;
using System.IO;
using System;

public class JumpToCommentClientFile : Singleton<JumpToCommentClientFile>
{
    string m_commentFile=null;
    private string M_CommontFile
    {
        get
        {
            // The path is built on first use and then cached; a null or empty cached value makes
            // it be built again.
            if (string.IsNullOrEmpty(m_commentFile))
                m_commentFile = VersionConfig.GetBasePath() + "Comment.txt";
            return m_commentFile;
        }
    }

    public DateTime clickTime;
    public int clickIndex;
    public void JumpNow(string url)
    {
        ImportExternalDll.PopupBox0(url);
    }
    public void WriteCommentFile(int buttonIndex, DateTime clickTime)
    {
        if (!File.Exists(M_CommontFile))
        {
            FileStream fileStream = new FileStream(M_CommontFile, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fileStream);
            sw.WriteLine(buttonIndex.ToString() + "|" + clickTime.ToString());
            sw.Close();
            fileStream.Close();
        }
        else
        {
            FileStream fileStream = File.Open(M_CommontFile, FileMode.Open, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fileStream);
            sw.WriteLine(buttonIndex.ToString() + "|" + clickTime.ToString());
            sw.Close();
            fileStream.Close();
        }
    }

    public void ReadCommentFile()
    {
        string tempStr = string.Empty;
        if (File.Exists(M_CommontFile))
        {
            FileStream fileStream = new FileStream(M_CommontFile, FileMode.Open, FileAccess.Read);
            StreamReader sr = new StreamReader(fileStream);
            tempStr = sr.ReadLine();
            sr.Close();
            fileStream.Close();
        }

        // A missing file or an empty first line falls back to index 0 and the current time.
        if (string.IsNullOrEmpty(tempStr))
        {
            this.clickIndex = 0;
            this.clickTime = DateTime.Now;
        }
        else
        {
            // Only the first line is read, so "3|time" gives index 3 and the parsed time; ToString
            // and Parse both use the current culture's format, and a malformed line makes
            // int.Parse or DateTime.Parse throw.
            string[] strs = tempStr.Split('|');

            this.clickIndex = int.Parse(strs[0]);
            this.clickTime = DateTime.Parse(strs[1]);
        }
    }
}
