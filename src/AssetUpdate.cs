/*
 * Loads and unloads the assets a scene state depends on, and keeps the finished results in shared
 * dictionaries. Per-state string tables are indexed by the integer value of the scene manager's
 * current or last state and list semicolon-separated asset paths. On a state change the last and
 * current lists are compared, so only assets that differ are unloaded or loaded. Load callbacks
 * store each asset under its full path, and LoadGameoObject instantiates from those stored prefabs
 * and tracks the copies so OnDestroy can destroy them. Two counters request
 * Resources.UnloadUnusedAssets: UnloadCount as soon as it passes ten, and waitingUnload on the
 * next Update after it drops to zero.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// 资源管理器
public class AssetUpdate : SingletonBehaviour<AssetUpdate>
{
    [SerializeField]
    UIFont[] preloadFonts;                  // 预加载字体 用于提示框、状态条等（强制使用）
    [HideInInspector]
    public Dictionary<string, UIFont> fonts = new Dictionary<string, UIFont>();

    /// <summary>
    /// Font asset names requested from the "Font" folder the first time Update sees preload set;
    /// the results are stored in fonts under the same name.
    /// </summary>
    [SerializeField]
    string[] preloadFontNames;

    // 遮罩
    [SerializeField]
    string[] loadingMasks = new string[51];
    /// <summary>
    /// Atlases keyed by full asset path, filled by OnAtlasLoadFinish for both masks and atlas
    /// dependencies; UnloadMask removes its own entry here.
    /// </summary>
    [HideInInspector]
    public Dictionary<string, UIAtlas> atlases = new Dictionary<string, UIAtlas>();
    /// <summary>
    /// Like loadingMasks, this array and the two below hold one entry per scene state index. Each
    /// entry is a semicolon-separated list of asset paths; an empty entry, or an index past the end
    /// of the array, means nothing to load.
    /// </summary>
    [SerializeField]
    string[] atlasDependencies = new string[51];
    [SerializeField]
    string[] gameObjectDependencies = new string[51];
    [SerializeField]
    string[] effectDependencies = new string[51];
    [HideInInspector]
    public string version;              // 版本号
    [HideInInspector]
    public bool preload;                // 登录后,是否预加载界面上的数据
    [HideInInspector]
    public int waitingLoad;             // 正在加载主界面上资源数量

    bool _BGMusicLoading;
    GameObject _BGMusic;
    bool _musicLoading;
    string _musicName;
    AudioSource _audioSource;

    BigDataReader m_BigDataReader;

    /// <summary>
    /// Counts unload requests, for example from destroyed RenderShow components.
    /// </summary>
    int m_unLoadCount;    
    public int UnloadCount
    {
        get { return m_unLoadCount; }
        // On the eleventh increment from zero the value exceeds 10, so unused assets are unloaded
        // and the count restarts at 0.
        set
        {
            m_unLoadCount = value;
            if( m_unLoadCount > 10) {
                Resources.UnloadUnusedAssets();
                m_unLoadCount = 0;
            }
        }
    }

    /// <summary>
    /// Created and initialised on first access, then reused for every later access.
    /// </summary>
    public BigDataReader M_BigDataReader
    {
        get
        {
            if (m_BigDataReader == null)
            {
                m_BigDataReader = new BigDataReader();
                bool bResult = m_BigDataReader.init();
            }
            return m_BigDataReader;
        }
    }

    /// <summary>
    /// Loaded prefabs keyed by full asset path; both object and effect dependencies land here
    /// through OnGameObjectLoadFinish.
    /// </summary>
    Dictionary<string, GameObject> _gameObjects = new Dictionary<string, GameObject>();

    public Dictionary<string, GameObject> gameObjects { get { return _gameObjects; } }

    /// <summary>
    /// Fonts assigned in the inspector are available at once, keyed by their object name, before
    /// any asynchronous font load finishes.
    /// </summary>
    void Start()
    {
        foreach (UIFont font in preloadFonts)
        {
            fonts[font.name] = font;
        }
    }
    public string versionCode
    {
        get
        {
            return version;
        }
    }

    public string bgMusicName
    {
        get
        {
            return _musicName;
        }
    }

    public AudioSource bgAudioSource
    {
        get
        {
            return _audioSource;
        }
    }

    void Update()
    {
        // Runs once: preload is cleared after the requests are issued, so setting it again repeats
        // them.
        if (preload)
        {
            Singleton<AssetManager<UIFont>>.instance.folder = "Font";
            foreach (string fontName in preloadFontNames)
            {
                Singleton<AssetManager<UIFont>>.instance.LoadAsset(this, fontName, new AssetManager<UIFont>.OnLoadFinish(OnFontLoadFinish), new object[] { fontName });
            }
            preload = false;
        }
        // Set by the waitingUnload setter; because the unload is deferred to Update, it runs at
        // most once per frame.
        if (_unloadUnusedAssets)
        {
            Resources.UnloadUnusedAssets();
            Singleton< LogManager>.instance.DebugLogWarning( "UnloadUnusedAssets");
            _unloadUnusedAssets = false;
        }
    }

    void OnGUI()
    {
    }

    /// <summary>
    /// Tears down in this order: prompt dialog objects and their reward panel, preloaded fonts,
    /// tracked instances, then the current state's dependencies. Each Unload is passed the same
    /// callback that was used for loading.
    /// </summary>
    void OnDestroy()
    {
        if (PromptDlg.getInstance != null)
        {
            foreach(GameObject go in PromptDlg.getInstance.gameObjects)
            {
                if (go != null)
                {
                    DestroyImmediate(go);
                }
            }
            Singleton<AssetManager<GameObject>>.instance.Unload( "Prefabs/PanelReward", "PanelReward", new AssetManager<GameObject>.OnLoadFinish(PromptDlg.getInstance.OnPanelLoadFinish ));
        }

        foreach (string fontName in preloadFontNames)
        {
            Singleton<AssetManager<UIFont>>.instance.Unload(fontName, new AssetManager<UIFont>.OnLoadFinish(OnFontLoadFinish));
        }

        // Entries may already be destroyed, which Unity reports as null, so they are skipped.
        foreach (GameObject go in _gameObjectInstances)
        {
            if (go != null)
            {
                DestroyImmediate(go);
            }
        }

        // Only the current state's lists are unloaded here; assets only in the last state were
        // already passed to Unload by LoadDependencies when the state changed.
        UnloadDependencies(atlasDependencies, new AssetManager<UIAtlas>.OnLoadFinish(OnAtlasLoadFinish));
        UnloadDependencies(gameObjectDependencies, new AssetManager<GameObject>.OnLoadFinish(OnGameObjectLoadFinish));
        UnloadDependencies(effectDependencies, new AssetManager<GameObject>.OnLoadFinish(OnGameObjectLoadFinish));
    }

    /// <summary>
    /// args[0] is the font name passed with the request in Update.
    /// </summary>
    private void OnFontLoadFinish(UIFont asset, object[] args)
    {
        fonts[(string)args[0]] = asset;
    }

    private void OnAtlasLoadFinish(UIAtlas asset, object[] args)
    {
        if (args != null && args.Length > 0)
        {
            atlases[(string)args[0]] = asset;
        }
    }

    private void OnGameObjectLoadFinish(GameObject asset, object[] args)
    {
        if (args != null && args.Length > 0)
        {
            _gameObjects[(string)args[0]] = asset;
        }
    }

    List<GameObject> _gameObjectInstances = new List<GameObject>();
    /// <summary>
    /// Throws KeyNotFoundException if assetName has not finished loading through a dependency list;
    /// each created copy is recorded so OnDestroy can destroy it.
    /// </summary>
    public GameObject LoadGameoObject(string assetName, GameObject parent, bool adjustDepth = false)
    {
        GameObject newGo = Resource.LoadGameObject(_gameObjects[assetName], parent, adjustDepth);
        _gameObjectInstances.Add(newGo);
        return newGo;
    }
    // 加载遮罩
    public void LoadMask()
    {
        // The scene state enum value is used directly as the array index.
        int state = (int)Singleton<SwitchSceneManager>.instance.GetCurState();
        string mask = loadingMasks.Length > state ? loadingMasks[state] : null;
        if (!string.IsNullOrEmpty(mask))
        {
            Singleton<AssetManager<UIAtlas>>.instance.folder = "Atlas";
            // The asset name is the text after the last slash; for a path without a slash,
            // LastIndexOf returns -1 and the whole string is used.
            string assetName = mask.Substring(mask.LastIndexOf("/") + 1);
            Singleton<AssetManager<UIAtlas>>.instance.LoadAsset(this, mask, assetName, new AssetManager<UIAtlas>.OnLoadFinish(OnAtlasLoadFinish), new object[] { mask });
        }
    }
    
    /// <summary>
    /// Looks up the mask for the current state, as LoadMask does, so if the state has changed since
    /// loading it targets a different state's mask.
    /// </summary>
    public void UnloadMask()
    {
        int state = (int)Singleton<SwitchSceneManager>.instance.GetCurState();
        string mask = loadingMasks.Length > state ? loadingMasks[state] : null;
        if (!string.IsNullOrEmpty(mask))
        {
            atlases.Remove(mask);
            string assetName = mask.Substring(mask.LastIndexOf("/") + 1);
            Singleton<AssetManager<UIAtlas>>.instance.Unload(mask, assetName, new AssetManager<UIAtlas>.OnLoadFinish(OnAtlasLoadFinish));            
        }
    }

    // 加载场景依赖的资源
    public void LoadDependencies()
    {
        // Atlases are requested before object and effect prefabs; both use the same comparison of
        // last and current lists.
        LoadAtlasDependencies();
        LoadGameObjectDependencies();
    }

    // 加载依赖图片资源
    public void LoadAtlasDependencies()
    {
        LoadDependencies<UIAtlas>("Atlas", atlasDependencies, new AssetManager<UIAtlas>.OnLoadFinish(OnAtlasLoadFinish));
    }
    
    // 加载依赖物体资源
    public void LoadGameObjectDependencies()
    {
        LoadDependencies<GameObject>("Data", gameObjectDependencies, new AssetManager<GameObject>.OnLoadFinish(OnGameObjectLoadFinish));
        LoadDependencies<GameObject>("EffectPrefab", effectDependencies, new AssetManager<GameObject>.OnLoadFinish(OnGameObjectLoadFinish));
        // Drops tracked instances that have since been destroyed, so the list does not keep
        // growing across scene changes.
        _gameObjectInstances.RemoveAll(obj => { return obj == null; });
    }

    // 加载资源
    void LoadDependencies<T>(string foloder, string[] dependencies, AssetManager<T>.OnLoadFinish onLoadFinish) where T : UnityEngine.Object
    {
        // Compares the last and current states' lists. Example: last "A/x;B/y" and current
        // "B/y;C/z". A/x is unloaded, B/y is left alone, and C/z is loaded with args { "C/z" }, so
        // the callback stores it by its path.
        int lastState = (int)Singleton<SwitchSceneManager>.instance.GetLastState();
        int curState = (int)Singleton<SwitchSceneManager>.instance.GetCurState();
        string lastDependency = dependencies.Length > lastState ? dependencies[lastState] : null;
        string curDependency =  dependencies.Length > curState ? dependencies[curState] : null;
        string[] lastAssets = string.IsNullOrEmpty(lastDependency) ? null : lastDependency.Split(';');
        string[] curAssets = string.IsNullOrEmpty(curDependency) ? null : curDependency.Split(';');
        if (lastAssets != null)
        {
            foreach (string assetPath in lastAssets)
            {
                if (curAssets != null && curAssets.Contains(assetPath))
                {
                    continue;
                }
                string assetName = assetPath.Substring(assetPath.LastIndexOf("/") + 1);
                Singleton<AssetManager<T>>.instance.Unload(assetPath, assetName, onLoadFinish);
            }
        }
        if (curAssets != null)
        {
            foreach (string assetPath in curAssets)
            {
                if (lastAssets != null && lastAssets.Contains(assetPath))
                {
                    continue;
                }
                // The folder is assigned before every load because successive calls point the same
                // GameObject manager at both "Data" and "EffectPrefab".
                Singleton<AssetManager<T>>.instance.folder = foloder;
                string assetName = assetPath.Substring(assetPath.LastIndexOf("/") + 1);
                Singleton<AssetManager<T>>.instance.LoadAsset(this, assetPath, assetName, onLoadFinish, new object[] { assetPath });
            }
        }
    }

    /// <summary>
    /// Unloads every asset listed for the current state, without comparing against any other state.
    /// </summary>
    void UnloadDependencies<T>(string[] dependencies, AssetManager<T>.OnLoadFinish onLoadFinish) where T : UnityEngine.Object
    {        
        int curState = (int)Singleton<SwitchSceneManager>.instance.GetCurState();
        string curDependency =  dependencies.Length > curState ? dependencies[curState] : null;        
        string[] curAssets = string.IsNullOrEmpty(curDependency) ? null : curDependency.Split(';');

        if (curAssets != null)
        {
            foreach (string assetPath in curAssets)
            {
                string assetName = assetPath.Substring(assetPath.LastIndexOf("/") + 1);
                Singleton<AssetManager<T>>.instance.Unload(assetPath, assetName, onLoadFinish);
            }
        }
    }

    //-----------等待卸载的资源-----------
    public int waitingUnload
    {
        get { return _waitingUnload; }
        set
        {
            // The flag is set only on a change to zero, for example from 3 to 0. Setting 0 again,
            // or any other value, before the next Update clears it.
            _unloadUnusedAssets = _waitingUnload != value && value == 0;
            _waitingUnload = value;
        }
    }

    bool _unloadUnusedAssets;
    int _waitingUnload;
}
