/*
 * Couples a scene's FileBrowser to loading a chosen file. Start sets the browser's pattern to
 * *.ogg and its two icons, and each of those setters rebuilds the listing. A double click in
 * GUILayoutx.SelectionList raises the static flag; Update sees it, clears it and starts WaitLoad,
 * which loads m_textPath through WWW and switches to the room scene.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class TextFileFinder : MonoBehaviour 
{

    public GUITexture text;

    protected string m_textPath;
	public GUISkin skin;
    protected FileBrowser m_fileBrowser;
    [SerializeField]
    protected Texture2D m_directoryImage;
    [SerializeField]
    protected Texture2D m_fileImage;
    private string error = string.Empty;
    private string url = string.Empty;
    public static bool flag;

    void Start()
    {
        // The browser is the scene's FileBrowser, registered in its Awake, which runs before any Start.
        m_fileBrowser = FileBrowser.GetInstance();
        m_fileBrowser.SelectionPattern = "*.ogg";
        m_fileBrowser.DirectoryImage = m_directoryImage;
        m_fileBrowser.FileImage = m_fileImage;

    }

    protected void OnGUI()
    {
        GUI.skin = skin;
    }

    void Update()
    {
        if (flag)
        {
            StartCoroutine(WaitLoad());
            // Cleared right after starting, so each raised flag starts one load.
            flag = false;
        }
    }

    private IEnumerator WaitLoad()
    {
        WWW asset = new	WWW("file:///" + m_textPath);
        yield return asset;
        string str = asset.url;

        int index;

        // On Android the URL is split at '/'; on other platforms it is split at '\'.
        if (Application.platform == RuntimePlatform.Android)
            index = asset.url.LastIndexOf("/");
        else
            index = asset.url.LastIndexOf("\\");
        string songName = asset.url.Substring(index + 1, (str.Length - index - 5));        
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateRoom);
    }

    protected void OnGUIMain()
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label("Text File", GUILayout.Width(100), GUILayout.Width(150), GUILayout.Height(100));
        GUILayout.FlexibleSpace();
        GUILayout.Label(m_textPath ?? "none selected", GUILayout.Width(150), GUILayout.Height(100));

        if (GUILayout.Button("...", GUILayout.ExpandWidth(false), GUILayout.Width(200), GUILayout.Height(100)))
        {
            m_fileBrowser.SelectionPattern = "*.ogg";
            m_fileBrowser.DirectoryImage = m_directoryImage;
            m_fileBrowser.FileImage = m_fileImage;

        }

        GUILayout.EndHorizontal();
        GUILayout.Label("error :" + error);
        GUILayout.Label("url :" + url);

    }
    /// <summary>
    /// Stores the chosen path that WaitLoad loads and drops the browser reference.
    /// </summary>
    protected void FileSelectedCallback(string path)
    {
        m_fileBrowser = null;
        m_textPath = path;

    }
}
