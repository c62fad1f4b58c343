/// <summary>
/// One photo of the shown player's album, named by its file name on the photo server; it is
/// fetched from the server's photo catalog and cached under the same name.
/// </summary>
public class SocialPhotoItem
{
    private string m_FileName;

    public SocialPhotoItem(string fileName)
    {
        m_FileName = fileName;
    }

    /// <summary>
    /// Whether the cell shows the delete button; set on the owner's own photos.
    /// </summary>
    public bool isShowClose;

    public string GetFileName()
    {
        return m_FileName;
    }

    public string GetServerFileName()
    {
        return m_FileName;
    }

    public string GetURL()
    {
        SocialInfoManager manager = Singleton<SocialInfoManager>.instance;
        return manager.GetPhotoCatalog() + manager.GetPlayerPhotoCatalog() + m_FileName;
    }

    /// <summary>
    /// The album keeps one size of each photo, so the full-screen view loads the same file.
    /// </summary>
    public string GetBigURL()
    {
        return GetURL();
    }
}
