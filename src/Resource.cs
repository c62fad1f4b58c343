using UnityEngine;

/// <summary>
/// The template a data view or loader builds its cells from: either a resource set in the scene,
/// or one loaded from resourcePath when dynamicLoading is set.
/// </summary>
public class Resource : MonoBehaviour
{
    /// <summary>
    /// Suffix of the pad variant of a resource name.
    /// </summary>
    public static string strPadResEndWith = "_pad";

    public Object resource;
    public bool dynamicLoading;
    public string resourcePath;

    /// <summary>
    /// A bundle load in progress; resource is set once isDone.
    /// </summary>
    public class Bundle
    {
        public bool isDone;
        public GameObject resource;

        public void OnLoadFinish(GameObject asset, params object[] args)
        {
            resource = asset;
            isDone = true;
        }
    }

    private Bundle _bundle;

    /// <summary>
    /// Starts loading the bundle on first use.
    /// </summary>
    public Bundle bundle
    {
        get
        {
            if (_bundle == null)
            {
                _bundle = new Bundle();
                Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, resourcePath, _bundle.OnLoadFinish);
            }
            return _bundle;
        }
    }

    public void UnloadBundle()
    {
        if (_bundle != null)
        {
            Singleton<AssetManager<GameObject>>.instance.Unload(resourcePath, _bundle.OnLoadFinish);
            _bundle = null;
        }
    }

    /// <summary>
    /// A screen of less than 3:2 is a pad's.
    /// </summary>
    public static bool IsPadPlatform()
    {
        return Screen.height > 0 && (float)Screen.width / Screen.height < 1.5f;
    }

    /// <summary>
    /// Loads the resource at path and makes a copy of it under parent; null when there is none.
    /// </summary>
    public static GameObject LoadGameObject(string path, GameObject parent, bool adjustDepth = true)
    {
        GameObject asset = Resources.Load(path, typeof(GameObject)) as GameObject;
        return asset == null ? null : LoadGameObject(asset, parent, adjustDepth);
    }

    /// <summary>
    /// Makes a copy of asset under parent. With adjustDepth its widgets are moved above those the
    /// parent already holds.
    /// </summary>
    public static GameObject LoadGameObject(GameObject asset, GameObject parent, bool adjustDepth = true)
    {
        int depth = 0;
        if (adjustDepth)
        {
            foreach (UIWidget widget in parent.GetComponentsInChildren<UIWidget>(true))
            {
                depth = Mathf.Max(depth, widget.depth + 1);
            }
        }
        GameObject go = NGUITools.AddChild(parent, asset);
        if (adjustDepth)
        {
            foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>(true))
            {
                widget.depth += depth;
            }
        }
        return go;
    }
}
