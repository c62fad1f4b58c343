/*
 * Keeps the photo items in the order their file names were added. ClearPhotoItems empties the list
 * before a new set is loaded.
 */
using System.Collections.Generic;

/// <summary>
/// The photos of the player whose info is shown.
/// </summary>
public partial class SocialData
{
    private List<SocialPhotoItem> m_PhotoItems = new List<SocialPhotoItem>();

    public SocialPhotoItem this[int index]
    {
        // A negative index, or one at or past the count, yields null instead of throwing.
        get { return (index >= 0 && index < m_PhotoItems.Count) ? m_PhotoItems[index] : null; }
    }

    public void AddPhotoItem(string fileName)
    {
        m_PhotoItems.Add(new SocialPhotoItem(fileName));
    }

    public void ClearPhotoItems()
    {
        m_PhotoItems.Clear();
    }

    public int GetPhotoCount()
    {
        return m_PhotoItems.Count;
    }
}
