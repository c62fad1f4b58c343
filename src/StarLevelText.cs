/*
 * Loads Star.bytes from the Data folder at start, passes its bytes to StarLevelManager and then
 * unloads the asset. OnDestroy also calls Unload with the same name and callback.
 */
using UnityEngine;


public class StarLevelText : MonoBehaviour
{
    const string textName = "Star.bytes";
	void Start ()
	{
	    // The folder is set on the shared singleton right before this load.
	    Singleton<AssetManager<TextAsset>>.instance.folder = "Data";
        Singleton<AssetManager<TextAsset>>.instance.LoadAsset(this, textName, OnTextLoadFinish);
	}

    void OnTextLoadFinish(TextAsset asset, object[] args)
    {
        var temp = asset;
        // A null asset leaves the manager's bytes untouched.
        if (temp != null)
        {
            Singleton<StarLevelManager>.instance.streamReader = temp.bytes;
            temp = null;
            Singleton<AssetManager<TextAsset>>.instance.Unload(textName, OnTextLoadFinish);

        }
    }

    void OnDestroy()
    {
        Singleton<AssetManager<TextAsset>>.instance.Unload(textName, OnTextLoadFinish);
        
    }
}
