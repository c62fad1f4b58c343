using UnityEngine;

/// <summary>
/// Calls into the platform's native code; here the platform's browser opens the page.
/// </summary>
public static class ImportExternalDll
{
    public static void PopupBox0(string url)
    {
        Application.OpenURL(url);
    }
}
