/// <summary>
/// Whether the scene behind a full-screen view is to be shown; views set it once they are ready.
/// </summary>
public static class HideSceneLoad
{
    public static bool ShowScene;
}
