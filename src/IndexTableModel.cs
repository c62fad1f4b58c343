/*
 * Table of file paths keyed by int, with a call that deletes every listed file.
 */
using UnityEngine;

public class IndexTableRow
{
	public string m_FilePath;
}

public class IndexTableModel : CollectionSingleton<IndexTableModel, IndexTableRow, int>
{
    protected override int indexerFieldID
    {
        get { return 0; }
    }

	public void DeleteFile()
	{
		// Reads keys 1 to count, so rows must be keyed in that range.
		for(int i=1;i<=count;i++)
		{
			TxtFileHelper.DeleteFile(_informations[i].m_FilePath);
		}
	}
}
