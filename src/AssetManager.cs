/*
 * Loads Unity assets of type T from asset bundles and shares each loaded entry among its callers,
 * counting them by their registered callbacks. LoadAsset keys an Asset entry by "bundle+asset". It
 * starts one LoadAsync per new key and one waiter coroutine per call. LoadAsync fills the entry
 * and sets isDone, and each waiter whose callback is still registered then receives the asset.
 * Unload drops a caller's callback and stops its waiters, and the bundle is released after the
 * last callback is gone.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;
using System.IO;
using System.Linq;

public class AssetManager<T> : Singleton<AssetManager<T>> where T : UnityEngine.Object
{
    /// <summary>
    /// Prefix for bundle paths; the values "Font" and "Atlas" also switch on special handling in
    /// LoadAsset and LoadAsync.
    /// </summary>
    public string folder = null;

    /// <summary>
    /// Keys are "bundleName+assetName"; while a key stays here, repeated loads share its single
    /// LoadAsync.
    /// </summary>
    private Dictionary<string, Asset> _assets = new Dictionary<string, Asset>();

    public class Asset
    {
        public string name;
        public T asset;
        public AssetBundle assetBundle;
        public bool isDone = false;
        /// <summary>
        /// Serves as the reference count: the bundle is released only when this holds no callbacks.
        /// </summary>
        public OnLoadFinish onLoadFinishs;
        public bool IsWaitForUnload = false;

        /// <summary>
        /// One callback passed to several LoadAsset calls collects several waiters here, and all
        /// are stopped together when it is unloaded.
        /// </summary>
        public Dictionary<OnLoadFinish, List<Coroutine>> coroutines = new Dictionary<OnLoadFinish, List<Coroutine>>();

        public void Unload(OnLoadFinish onLoadFinish)
        {
            if (onLoadFinishs == null || onLoadFinishs.GetInvocationList().Length == 0)
                return;

            onLoadFinishs -= onLoadFinish;

            RemoveLoadFinish(onLoadFinish);

            Unload();
        }

        public void AddLoadFinish(OnLoadFinish onLoadFinish, Coroutine coroutine)
        {
            if (!coroutines.ContainsKey(onLoadFinish))
            {
                coroutines.Add(onLoadFinish, new List<Coroutine>());
            }
            coroutines[onLoadFinish].Add(coroutine);
        }

        private void RemoveLoadFinish(OnLoadFinish onLoadFinish)
        {
            if (AssetUpdate.instance != null && coroutines.ContainsKey(onLoadFinish)
                && coroutines[onLoadFinish] != null && coroutines[onLoadFinish].Count > 0)
            {
                for (int i = 0; i < coroutines[onLoadFinish].Count; ++i )
                {
                    if (coroutines[onLoadFinish][i]!= null)
                    {
                        AssetUpdate.instance.StopCoroutine(coroutines[onLoadFinish][i]);
                    }
                }

                coroutines[onLoadFinish].Clear();
                coroutines.Remove(onLoadFinish);
            }
        }

        public void Unload()
        {
            if (onLoadFinishs == null || onLoadFinishs.GetInvocationList().Length == 0)
            {
                // Release is deferred while SwitchSceneManager is not idle or loading is
                // unfinished, but only if an active AssetUpdate can run the coroutine; otherwise
                // the entry is released at once.
                if ((!SwitchSceneManager.instance.IsIdle() || !isDone) && AssetUpdate.instance != null && AssetUpdate.instance.gameObject.activeInHierarchy)
                {
                    AssetUpdate.instance.StartCoroutine(WaitForUnload(name));
                }
                else
                {
                    instance._assets.Remove(name);

                    if (assetBundle != null)
                    {
                        bool unloadAllLoadedObjsOrNot = true;
                        // UIFont bundles unload with false, leaving already loaded objects alive;
                        // other types also destroy the objects loaded from the bundle.
                        if (asset is UIFont)
                            unloadAllLoadedObjsOrNot = false;
                        assetBundle.Unload(unloadAllLoadedObjsOrNot);
                    }
                    else
                    {
                        if (AssetUpdate.instance == null || !AssetUpdate.instance.gameObject.activeInHierarchy)
                        {
                            Resources.UnloadUnusedAssets();
                        }
                    }
                }
            }
        }
        private IEnumerator WaitForUnload(string name)
        {
            while (!SwitchSceneManager.instance.IsIdle() || !isDone)
                yield return 1;

            // The entry may already have been removed, for example by UnloadAll, while this
            // coroutine waited; its bundle is still released in that case.
            if (!instance._assets.ContainsKey(name) || instance._assets[name] == this)
                Unload();
        }
        private IEnumerator UnloadUnusedAssets()
        {
            AssetUpdate.instance.waitingUnload++;
            yield return 1;
            AssetUpdate.instance.waitingUnload--;
        }

        /// <summary>
        /// Clearing all callbacks removes the hold of callers, though Unload still defers under the
        /// same conditions. Waiters are not stopped; they find the entry gone or the callbacks
        /// empty and invoke nothing.
        /// </summary>
        public void UnloadImmediately()
        {
            onLoadFinishs = null;
            Unload();
        }
    }

    /// <summary>
    /// asset is null for the font shortcut in LoadAsset and when the bundle failed to load; args
    /// pass through unchanged.
    /// </summary>
    public delegate void OnLoadFinish(T asset, params object[] args);

    public AssetManager()
    {
    }

    /// <summary>
    /// A name without "+" means bundle and asset share that name, so "Hero" becomes "Hero+Hero";
    /// unknown keys give null.
    /// </summary>
    public Asset this[string name]
    {
        get
        {
            name = name.Contains("+") ? name : name + "+" + name;
            return _assets.ContainsKey(name) ? _assets[name] : null;
        }
    }

    public void LoadAsset(MonoBehaviour monoBehaviour, string name, OnLoadFinish onLoadFinish, params object[] args)
    {
        LoadAsset(monoBehaviour, name, name, onLoadFinish, args);
    }

    public void LoadAsset(MonoBehaviour monoBehaviour, string bundleName, string assetName, OnLoadFinish onLoadFinish, params object[] args)
    {
        // On AssetUpdate.instance the coroutines are not stopped when the calling behaviour is
        // destroyed.
        MonoBehaviour monoBehaviourTemp = (AssetUpdate.instance == null) ? monoBehaviour : AssetUpdate.instance;

        // Fonts AssetUpdate already holds are not loaded; the callback gets null once all pending
        // loads finish.
        if (folder == "Font" && AssetUpdate.instance != null && AssetUpdate.instance.fonts.ContainsKey(assetName))
        {
            monoBehaviourTemp.StartCoroutine(LoadFont(monoBehaviour, onLoadFinish, args));
            return;
        }

        string name = bundleName + "+" + assetName;
        if (!_assets.ContainsKey(name))
        {
            // waitingLoad counts this load until LoadAsync decrements it at its end.
            _assets[name] = new Asset();
            _assets[name].name = name;
            _assets[name].isDone = false;

            if (AssetUpdate.instance != null)
            {
                ++AssetUpdate.instance.waitingLoad;
            }
            monoBehaviourTemp.StartCoroutine(LoadAsync(bundleName, assetName));
        }


        // Runs for every call. The waiter runs up to its first yield inside StartCoroutine, so for
        // a finished entry the callback fires before AddLoadFinish records the coroutine.
        _assets[name].AddLoadFinish(onLoadFinish, monoBehaviourTemp.StartCoroutine(LoadAsset(name, onLoadFinish, args)));
    }

    IEnumerator LoadFont(MonoBehaviour monoBehaviour, OnLoadFinish onLoadFinish, params object[] args)
    {
        if (GlobalManager.instance.fontSync)
        {
            yield return 1;
        }

        while (AssetUpdate.instance.waitingLoad != 0)
        {
            yield return 1;
        }

        if (monoBehaviour != null)
        {
            onLoadFinish(null, args);
        }
    }

    IEnumerator LoadAsset(string name, OnLoadFinish onLoadFinish, params object[] args)
    {
        // The delegate holds a callback once, yet every call's waiter invokes it, so it runs once
        // per LoadAsync call.
        if (_assets[name].onLoadFinishs == null || !_assets[name].onLoadFinishs.GetInvocationList().Contains(onLoadFinish))
        {
            _assets[name].onLoadFinishs += onLoadFinish;
        }

        // The loop also ends if the entry is removed, for example by UnloadAll; the check below
        // then returns without a callback.
        for (; _assets.ContainsKey(name) && !_assets[name].isDone; )
        {
            yield return 1;
        }
        if (_assets.ContainsKey(name) == false)
            yield break;

        // Skipped when Unload removed this callback during loading; callback exceptions are logged
        // and do not propagate.
        if (_assets[name].onLoadFinishs != null && _assets[name].onLoadFinishs.GetInvocationList().Contains(onLoadFinish))
        {
            try
            {
                onLoadFinish(_assets[name].asset, args);
            }
            catch (Exception ex)
            {
                Singleton<LogManager>.instance.DebugLogException(ex);
            }
        }
    }

    int GetLoadMethod()
    {
        return GlobalManager.instance.AndroidLoadMethod;
    }

    IEnumerator LoadAsync(string bundleName, string assetName)
    {
        string name = bundleName + "+" + assetName;
        // Captured once, so results land in this object even if its key leaves _assets meanwhile.
        Asset entry = _assets[name];

        // Example: folder "Atlas" and bundle "icon/a" give "Atlas/icon/a.unity3d"; the Replace
        // collapses a doubled slash.
        string relativePath = bundleName + ".unity3d";
        if (folder != string.Empty)
        {
            relativePath = folder + "/" + relativePath;
        }

        relativePath = relativePath.Replace("//", "/");
        // Don't use "#if UNITY_EDITOR",can't clean unity engine's messages
        bool isEditor = false;
        // Atlas bundles named "Activity_..." are fetched through WWW from the data path instead of
        // the memory buffer.
        if (isEditor || (folder == "Atlas" && bundleName.StartsWith("Activity_")))
        {
            string activityPath = VersionConfig.GetDataPath();
            relativePath = bundleName + ".unity3d";
            if (folder != string.Empty)
            {
                relativePath = folder + "/" + relativePath;
            }

            relativePath = relativePath.Replace("//", "/");
            string url;
            if (folder == "Atlas" && bundleName.StartsWith("Activity_"))
            {
                url = "file:///" + activityPath + relativePath;
            }
            else
            {
                if (File.Exists(VersionConfig.GetAssetRoot() + relativePath))
                {
                    url = "file:///" + VersionConfig.GetAssetRoot() + relativePath;
                }
                else
                {
                    url = VersionConfig.GetAssetRootStreaming() + relativePath;
                }
            }

            using (WWW www = new WWW(url))
            {
                yield return www;

                if (string.IsNullOrEmpty(www.error) && www.isDone && www.assetBundle != null)
                {
                    if (folder == "Font")
                    {
                        www.assetBundle.LoadAllAssets();
                    }

                    // Component types are loaded as their GameObject, and the T component is taken
                    // from it.
                    if (typeof(T).IsSubclassOf(typeof(MonoBehaviour)))
                    {
                        AssetBundleRequest request = www.assetBundle.LoadAssetAsync<GameObject>(assetName);

                        yield return request;

                        entry.asset = (request.asset as GameObject).GetComponent<T>();
                    }
                    else
                    {
                        AssetBundleRequest request = www.assetBundle.LoadAssetAsync<T>(assetName);

                        yield return request;

                        entry.asset = request.asset as T;
                    }
                    entry.assetBundle = www.assetBundle;
                }
            }
        }
        else
        {
            byte[] buf = AssetUpdate.instance != null ? AssetUpdate.instance.M_BigDataReader.GetBuffer(relativePath) : null;

            AssetBundle bundle = null;

            int loadMethod = GetLoadMethod();

            bool isIcon = relativePath.StartsWith("Avatar2D/") || relativePath.StartsWith("Atlas/icon/");
            bool isMusic = relativePath.StartsWith("Music/");

            // && binds tighter than ||: music, method 0, and method 1 except icons load
            // asynchronously; method 1 with "Atlas/icon/x.unity3d" or method 2 with
            // "Atlas/x.unity3d" loads synchronously.
            if (isMusic || loadMethod == 0 || loadMethod == 1 && !isIcon)
            {
                AssetBundleCreateRequest bundleRequest = AssetBundle.LoadFromMemoryAsync(buf);

                yield return bundleRequest;

                if (bundleRequest != null && bundleRequest.assetBundle != null && bundleRequest.isDone)
                {
                    bundle = bundleRequest.assetBundle;
                }
            }
            else
            {
                bundle = AssetBundle.LoadFromMemory(buf);
            }

            if (bundle != null)
            {
                if (folder == "Font")
                {
                    bundle.LoadAllAssets();
                }

                if (typeof(T).IsSubclassOf(typeof(MonoBehaviour)))
                {

                    entry.asset = (bundle.LoadAsset<GameObject>(assetName)).GetComponent<T>();
                }
                else
                {
                    entry.asset = bundle.LoadAsset(assetName, typeof(T)) as T;
                }
                entry.assetBundle = bundle;

                yield return 1;
            }
        }

        // Reached even when no bundle loaded, so waiters finish and waitingLoad, which LoadFont
        // waits on, drops back.
        entry.isDone = true;

        if (AssetUpdate.instance != null)
        {
            --AssetUpdate.instance.waitingLoad;
        }
        yield break;
    }

    public void Unload(string name, OnLoadFinish onLoadFinish)
    {
        Unload(name, name, onLoadFinish);
    }

    public void Unload(string bundleName, string assetName, OnLoadFinish onLoadFinish)
    {
        string name = bundleName + "+" + assetName;
        if (_assets.ContainsKey(name))
            _assets[name].Unload(onLoadFinish);
    }

    public void UnloadAll()
    {
        // Iterates over a copy because each UnloadImmediately may remove its own key.
        foreach (string assetName in new List<string>(_assets.Keys))
        {
            if (_assets.ContainsKey(assetName))
                _assets[assetName].UnloadImmediately();
        }

        _assets.Clear();
    }

    public void UnLoadWaiting()
    {
    }
    /// <summary>
    /// Uses GUILayout, so it must run from OnGUI; the Watch button logs every key as an error.
    /// </summary>
    public void DebugLog()
    {
        GUI.color = Color.red;
        GUILayout.Label(typeof(T).ToString() + ":" + _assets.Count.ToString());

        if (GUILayout.Button("Watch"))
        {
            foreach (Asset asset in _assets.Values)
            {
                LogManager.instance.DebugLogError(asset.name);
            }
        }
    }
}
