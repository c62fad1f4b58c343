/*
 * Requests the male and female adult idle clips from AssetManager on Awake. It releases them by
 * the same names and callback when destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreloadIdleMotion : MonoBehaviour
{
    private List<string> m_CacheMotionNames = new List<string>();
	// Use this for initialization
	void Awake ()
    {

        string[] maleIdleAnimClip = MotionConfig.GetIdleAnimNames(Gender.Male, false);
        string[] femleIdleAnimClip = MotionConfig.GetIdleAnimNames(Gender.Female, false);

        m_CacheMotionNames.AddRange(maleIdleAnimClip);
        m_CacheMotionNames.AddRange(femleIdleAnimClip);
        // The folder is set on the shared manager before loading, so the clip names are looked up
        // under "Motion/".
        AssetManager<AnimationClip>.instance.folder = "Motion/";

        foreach (var motionName in m_CacheMotionNames)
        {
            AssetManager<AnimationClip>.instance.LoadAsset(this, motionName, OnMotionLoadFinish);
        }
	}
    void OnDestroy()
    {
        foreach (var motionName in m_CacheMotionNames)
        {
            AssetManager<AnimationClip>.instance.Unload(motionName, OnMotionLoadFinish);
        }
    }
    /// <summary>
    /// Empty, because only the loading matters; the same delegate is needed to match each Unload
    /// call.
    /// </summary>
    private void OnMotionLoadFinish(AnimationClip asset, object[] args)
    {
    }
}
