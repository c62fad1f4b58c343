/// <summary>
/// Holds one row of a screen table: its id and name, the screen before it with an object path, and
/// its linked screens and paths. ScreenTreeCsvManager stores these rows with an int key and field
/// index 1.
/// </summary>
public class ScreenTreeCsv {
    public int screenId;
    public string screenName;
    public string preScreen;
    public string preObjPath;
    public string lindedScreens;
    public string lindedObjPath;
}

public class ScreenTreeCsvManager : CollectionSingleton<ScreenTreeCsvManager, ScreenTreeCsv, int> {

    protected override int indexerFieldID {
        get { return 1; }
    }
}
