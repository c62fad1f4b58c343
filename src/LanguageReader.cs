/// <summary>
/// The language table (ConfigTableType.Language): one text per key name. LanguageKey members are
/// looked up by their name, so a number the server sends, cast to LanguageKey, finds its text.
/// </summary>
public class LanguageReader : CollectionSingleton<LanguageReader, LanguageReader.LanguageInformation, string>
{
    public class LanguageInformation
    {
        public string key;
        public string text;
    }

    protected override int indexerFieldID { get { return 1; } }

    /// <summary>
    /// The text of a key; a key the table lacks reads as itself.
    /// </summary>
    public new string this[string key]
    {
        get
        {
            LanguageInformation information = base[key];
            return information == null ? key : information.text;
        }
    }

    public string this[LanguageKey key]
    {
        get { return this[key.ToString()]; }
    }
}
