/*
 * Loads effect prefabs through the shared AssetManager, instantiates them under a parent
 * transform, and removes them when a timer runs out. EffectObject handles one effect: Play loads
 * it if needed, then creates the display object, raises PlayStarted, and schedules PlayFinished
 * after the duration. EffectPlayer creates EffectObjects in two ways. Play starts each one at once
 * and tracks it in a list. PlayQueued runs one at a time and preloads the first few queued
 * entries. Each finish handler unloads its effect, and the queued handler then dequeues the next
 * one.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds one effect's load state and instance. Callers subscribe to its three events before calling
/// Play, because each event is raised only through the private callback helpers.
/// </summary>
public class EffectObject : System.IDisposable
{
    public System.Action<EffectObject> LoadFinished;
    public System.Action<EffectObject> PlayStarted;
    public System.Action<EffectObject> PlayFinished;

    /// <summary>
    /// Overloads without a bundleName use the asset name as the bundle name, and a duration of zero
    /// means no finish timer is scheduled.
    /// </summary>
    public EffectObject(string folder, string assetName, Transform node) : this(folder, assetName, assetName, node, 0) { }
    public EffectObject(string folder, string assetName, Transform node, float duration) : this(folder, assetName, assetName, node, duration) { }
    public EffectObject(string folder, string bundleName, string assetName, Transform node) : this(folder, bundleName, assetName, node, 0) { }
    public EffectObject(string folder, string bundleName, string assetName, Transform node, float duration)
    {
        _folder = folder;
        _bundleName = bundleName;
        _assetName = assetName;
        _node = node;
        _duration = duration;
    }

    /// <summary>
    /// The finalizer passes false, so it only marks the object disposed. Assets are unloaded only
    /// by an explicit Dispose.
    /// </summary>
    ~EffectObject()
    {
        Dispose(false);
    }

    public bool isDone
    {
        get;
        private set;
    }

    public GameObject displayObject
    {
        get;
        private set;
    }
    public bool isError
    {
        get
        {
            // A load that completed with a null asset counts as an error. Before completion isDone
            // is false, so this is false too.
            return isDone && _asset == null;
        }
    }

    private string _folder;
    private string _bundleName;
    private string _assetName;
    private float _duration;
    private Transform _node;
    private GameObject _asset;
    private bool _disposed = false;

    #region IDispose

    public void Dispose()
    {
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed == false)
        {
            if (disposing)
            {
                Unload();
            }
            _disposed = true;
        }
    }

    #endregion 

    public void Play(float time)
    {
        // Replaces the duration given to the constructor. It has an effect only if the display
        // object has not been created yet.
        _duration = time;
        Play();
    }

    public void Play()
    {
        // If the asset is already loaded, this plays at once. Otherwise it starts the load and
        // attaches playback to LoadFinished, which OnLoadFinish raises.
        if (isDone)
        {
            PlayInternal();
        }
        else
        {
            Load();
            LoadFinished += (_) => { this.PlayInternal(); };
        }
    }

    private void PlayInternal()
    {
        // The object is created only once, so a later call with displayObject already set does
        // nothing. A failed load raises PlayFinished straight away, so EffectPlayer's finish
        // handlers still run.
        if (displayObject == null && isDone && _asset != null)
        {
            displayObject = Resource.LoadGameObject(_asset, _node.gameObject, false);
            this.PlayStartCallback();

            // With a duration of zero or less no timer is added, so PlayFinished is raised only
            // for a failed load.
            if (_duration > 0)
            {
                Utility.Timers.inst.Add(_duration, 1, OnPlayFinish);
            }
        }
        else if (isError)
        {
            this.PlayFinishCallback();
        }
    }

    public void Load()
    {
        Load(SingletonBehaviour<AssetUpdate>.instance);
    }

    public void Load(MonoBehaviour monoBehaviour)
    {
        // The folder is state on the shared singleton, so it is set right before each request, and
        // every EffectObject sets its own.
        Singleton<AssetManager<GameObject>>.instance.folder = _folder;
        Singleton<AssetManager<GameObject>>.instance.LoadAsset(monoBehaviour, _bundleName, _assetName, OnLoadFinish);
    }

    public void Unload()
    {
        if (displayObject != null)
        {
            GameObject.DestroyImmediate(displayObject);
        }
        // Passes the same OnLoadFinish callback that was used when loading, together with the
        // bundle and asset names.
        Singleton<AssetManager<GameObject>>.instance.Unload(_bundleName, _assetName, OnLoadFinish);
    }

    /// <summary>
    /// Completion callback from AssetManager. It stores the asset, where null makes isError true,
    /// marks loading as done, and then raises LoadFinished.
    /// </summary>
    private void OnLoadFinish(GameObject asset, params object[] args)
    {
        _asset = asset;
        isDone = true;
        LoadFinishCallBack();
    }

    private void OnPlayFinish(object param)
    {
        this.PlayFinishCallback();
    }

    private void LoadFinishCallBack()
    {
        if (LoadFinished != null)
        {
            LoadFinished(this);
        }
    }

    private void PlayStartCallback()
    {
        if (PlayStarted != null)
        {
            PlayStarted(this);
        }
    }
    
    private void PlayFinishCallback()
    {
        if (PlayFinished != null)
        {
            PlayFinished(this);
        }
    }
}

/// <summary>
/// Plays effects by path or by folder and asset name, either at once or through a queue that plays
/// one at a time.
/// </summary>
public class EffectPlayer : System.IDisposable
{
    private const string DefaultEffectFolder = "Effect2D";

    /// <summary>
    /// Sets how many queued effects may start loading before their turn. A new entry is preloaded
    /// only while fewer than this many are waiting. With 2, an entry added when two are already
    /// waiting is loaded only when it is dequeued and played.
    /// </summary>
    public static int CountOfQueuedLoadCache = 2;

    public EffectPlayer() { }
    ~EffectPlayer()
    {
        Dispose(false);
    }

    #region IDispose

    public void Dispose()
    {
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed == false)
        {
            if (disposing)
            {
                // Unloads both the effects played at once and any still waiting in the queue.
                // _queuedEffect has already been dequeued, so it is in neither collection.
                foreach (var effect in _effectList)
                {
                    effect.Unload();
                }

                foreach (var effect in _effectQueue)
                {
                    effect.Unload();
                }
            }
            _disposed = true;
        }
    }

    #endregion

    public void Play(string assetPath, float duration, System.Action<EffectObject> PlayStarted = null)
    {
        Play(assetPath, DefaultNode(), duration, PlayStarted);
    }

    public void Play(string assetPath, Transform node, float duration, System.Action<EffectObject> PlayStarted = null)
    {
        // Uses the text after the last slash as the asset name and the full path as the bundle
        // name. For "fx/hit" the asset name is "hit". A path with no slash gives itself, because
        // LastIndexOf returns -1 and -1 + 1 is 0.
        var assetName = assetPath.Substring(assetPath.LastIndexOf("/") + 1);
        Play(DefaultEffectFolder, assetPath, assetName, node, duration, PlayStarted);
    }

    public void Play(string folder, string assetName, float duration, System.Action<EffectObject> PlayStarted = null)
    {
        Play(folder, assetName, assetName, DefaultNode(), duration, PlayStarted);
    }

    public void Play(string folder, string bundleName, string assetName, Transform node, float duration, System.Action<EffectObject> PlayStarted = null)
    {
        // A null node falls back to the object tagged PopupNode.
        if (node == null)
        {
            node = GameObject.FindGameObjectWithTag(DefaultNodeTag).transform;
        }
        
        var player = new EffectObject(folder, bundleName, assetName, node, duration);
        player.PlayStarted += PlayStarted;
        // OnPlayFinish removes the list entry when the effect finishes or its load fails.
        player.PlayFinished += OnPlayFinish;
        _effectList.Add(player);
        player.Play();
    }

    public void PlayQueued(string assetPath, float duration, System.Action<EffectObject> PlayStarted = null)
    {
        PlayQueued(assetPath, DefaultNode(), duration, PlayStarted);
    }

    public void PlayQueued(string assetPath, Transform node, float duration, System.Action<EffectObject> PlayStarted = null)
    {
        var assetName = assetPath.Substring(assetPath.LastIndexOf("/") + 1);
        PlayQueued(DefaultEffectFolder, assetPath, assetName, node, duration, PlayStarted);
    }

    public void PlayQueued(string folder, string assetName, float duration, System.Action<EffectObject> PlayStarted = null)
    {
        // The default node is passed here, as on the non-queued path.
        PlayQueued(folder, assetName, assetName, DefaultNode(), duration, PlayStarted);
    }

    public void PlayQueued(string folder, string bundleName, string assetName, Transform node, float duration, System.Action<EffectObject> PlayStarted = null)
    {
        var player = new EffectObject(folder, bundleName, assetName, node, duration);
        player.PlayStarted += PlayStarted;
        player.PlayFinished += OnPlayQueuedFinish;

        // Preloads only while fewer than CountOfQueuedLoadCache entries are waiting.
        // PlayQueuedInternal then dequeues it at once if nothing is playing.
        if (_effectQueue.Count < CountOfQueuedLoadCache)
        {
            player.Load();
        }

        _effectQueue.Enqueue(player);
        PlayQueuedInternal();
    }

    private Transform DefaultNode()
    {
        return GameObject.FindGameObjectWithTag(DefaultNodeTag).transform;
    }

    public void Destroy()
    {
        Dispose(true);
    }

    #region Private



    /// <summary>
    /// Starts the next queued effect only when none is current. OnPlayQueuedFinish clears
    /// _queuedEffect and calls back here, which chains playback from one effect to the next.
    /// </summary>
    private void PlayQueuedInternal()
    {
        if (_queuedEffect == null)
        {
            if (_effectQueue.Count > 0)
            {
                _queuedEffect = _effectQueue.Dequeue();
                _queuedEffect.Play();
            }
        }
    }

    private void OnPlayFinish(EffectObject effect)
    {
        // Unload destroys the instance and releases the asset before the effect leaves the list.
        effect.Unload();
        _effectList.Remove(effect);
    }

    private void OnPlayQueuedFinish(EffectObject effect)
    {
        effect.Unload();
        _queuedEffect = null;
        PlayQueuedInternal();
    }

    #endregion

    private List<EffectObject> _effectList = new List<EffectObject>();

    private Queue<EffectObject> _effectQueue = new Queue<EffectObject>();

    private EffectObject _queuedEffect = null;
    private bool _disposed = false;

    private const string DefaultNodeTag = "PopupNode";
}
