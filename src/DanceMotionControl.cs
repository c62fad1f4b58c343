/*
 * Plays dance clips on a character's legacy Animation component, loading each clip by name through
 * AssetManager and falling back to a looping ready clip after each one. Init picks the gender's
 * name table and loads the ready clip. Its callback replays that clip through PlayDanceMotion, the
 * same path every dance clip takes. OnDanceMoitonLoadFinish sets speed, start point and wrap mode
 * from the load arguments, fades the clip in and queues the ready clip behind it.
 */
using UnityEngine;
using System.Collections;
using System;

public class DanceMotionControl : MonoBehaviour
{

    private Animation m_Animation;

    /// <summary>
    /// Set to the clip last started; UnloadWhenPlayFinish clears it only if it still names the clip
    /// being unloaded.
    /// </summary>
    private string _danceStep = null;

    /// <summary>
    /// Indexed by a cast MotionFlag, so Init must run before any member that reads it.
    /// </summary>
    private string[] _motionNames;

    void Awake()
    {
        m_Animation = GetComponent<Animation>();
    }

    /// <summary>
    /// The ready clip is unregistered for both callbacks because it is loaded through each of them.
    /// </summary>
    void OnDisable()
    {
        if (m_Animation != null)
        {
            m_Animation.Stop();
            if (m_Animation.GetClip(_motionNames[(int)MotionFlag.ReadyMotion]) != null)
            {
                m_Animation.RemoveClip(_motionNames[(int)MotionFlag.ReadyMotion]);
            }
            if (m_Animation.GetClip(_motionNames[(int)MotionFlag.ShengLiMotion]) != null)
            {
                m_Animation.RemoveClip(_motionNames[(int)MotionFlag.ShengLiMotion]);
            }
            if (m_Animation.GetClip(_motionNames[(int)MotionFlag.EndMotion]) != null)
            {
                m_Animation.RemoveClip(_motionNames[(int)MotionFlag.EndMotion]);
            }
        }

        AssetManager<AnimationClip>.instance.Unload(_motionNames[(int)MotionFlag.ReadyMotion], OnDaijiLoadFinish);
        AssetManager<AnimationClip>.instance.Unload(_motionNames[(int)MotionFlag.ReadyMotion], OnDanceMoitonLoadFinish);
        AssetManager<AnimationClip>.instance.Unload(_motionNames[(int)MotionFlag.ShengLiMotion], OnDanceMoitonLoadFinish);
        AssetManager<AnimationClip>.instance.Unload(_motionNames[(int)MotionFlag.EndMotion], OnDanceMoitonLoadFinish);
    }

    public void Init(Gender gender)
    {
        _motionNames = gender == Gender.Female ? MotionConfig.femaleMotions : MotionConfig.maleMotions;
        LoadReadyMotion();
    }
    private Action m_ResourceLoadFinished;
    public void InitMotionLoadFinished(Action func)
    {
        m_ResourceLoadFinished = func;
    }

    private void ResourceLoadEnd()
    {
        if (m_ResourceLoadFinished != null)
        {
            m_ResourceLoadFinished();
        }
    }

    private void LoadReadyMotion()
    {
        AssetManager<AnimationClip>.instance.folder = @"Motion";
        AssetManager<AnimationClip>.instance.LoadAsset(this, _motionNames[(int)MotionFlag.ReadyMotion], OnDaijiLoadFinish);
    }

    public void PlayDanceMotion(MotionFlag motionFlag, bool loop = false)
    {
        PlayDanceMotion("Motion", _motionNames[(int)motionFlag], 0f, 0, loop);
    }


    /// <summary>
    /// time becomes the target duration and dt the start offset or delay, arriving as args[0] and
    /// args[1] in the callback; nothing loads while the component is disabled.
    /// </summary>
    public void PlayDanceMotion(string path, string danceMotion, float time, float dt, bool isLoop = false)
    {
        if (enabled)
        {
            AssetManager<AnimationClip>.instance.folder = path;
            AssetManager<AnimationClip>.instance.LoadAsset(this, danceMotion, OnDanceMoitonLoadFinish, time, dt, isLoop);
        }
    }

    /// <summary>
    /// Marks the ready clip as looping, then requests it again so playback starts through
    /// OnDanceMoitonLoadFinish like any other clip.
    /// </summary>
    private void OnDaijiLoadFinish(AnimationClip asset, params object[] args)
    {
        if (m_Animation != null)
        {
            m_Animation.AddClip(asset, asset.name);

            m_Animation[asset.name].wrapMode = WrapMode.Loop;
            PlayDanceMotion("Motion", _motionNames[(int)MotionFlag.ReadyMotion], 0f, 0, false);
        }
    }

    private void OnDanceMoitonLoadFinish(AnimationClip asset, params object[] args)
    {

        if (asset == null)
        {
            return;
        }

        float duringTime = (float)args[0];
        // type is the dt argument: positive is a start offset in seconds, negative a delay before
        // playing.
        float type = (float)args[1];

        if (m_Animation != null)
        {
            string clipName = asset.name;
            m_Animation.AddClip(asset, clipName);
            AnimationState ani = m_Animation[clipName];

            if ((bool)args[2])
            {
                ani.wrapMode = WrapMode.Loop;
            }
            else
            {
                ani.wrapMode = WrapMode.Once;
            }

            // The ready clip loops whatever the flag says, so it never reaches
            // UnloadWhenPlayFinish.
            if (clipName == _motionNames[(int)MotionFlag.ReadyMotion])
                ani.wrapMode = WrapMode.Loop;

            if (duringTime > 0)
            {
                // Stretches the clip to last duringTime seconds: a 2 s clip with duringTime 4 gets
                // speed 0.5, and type 1 then starts it at normalizedTime 0.25, one real second in.
                ani.speed = ani.length / duringTime;
                if (type > 0)
                {
                    ani.normalizedTime = type / duringTime;
                }
            }
            else
            {
                ani.speed = 1;
                ani.normalizedTime = 0;
            }

            if (type >= 0)
            {
                m_Animation.CrossFade(clipName, 0.3f);
                // CompleteOthers holds the ready clip until the faded-in clip ends.
                m_Animation.CrossFadeQueued(_motionNames[(int)MotionFlag.ReadyMotion], 0.3f, QueueMode.CompleteOthers);

                if (ani.wrapMode == WrapMode.Once)
                {
                    StartCoroutine(UnloadWhenPlayFinish(clipName));
                }
            }
            else
            {
                // A type of -1.5 waits 1.5 s before the fade.
                StartCoroutine(delayPlayMotion(clipName, -type, ani.wrapMode == WrapMode.Loop));
            }

            _danceStep = clipName;

            // Fires after every dance clip load, not only the first.
            ResourceLoadEnd();
        }
    }

    IEnumerator delayPlayMotion(string name, float dt, bool loop)
    {
        yield return new WaitForSeconds(dt);
        m_Animation.CrossFade(name, 0.3f);
        m_Animation.CrossFadeQueued(_motionNames[(int)MotionFlag.ReadyMotion], 0.3f, QueueMode.CompleteOthers);
        if (!loop)
        {
            StartCoroutine(UnloadWhenPlayFinish(name));
        }
    }

    /// <summary>
    /// Forces a single play so IsPlaying turns false, polls each frame, then removes the clip and
    /// unregisters the callback.
    /// </summary>
    IEnumerator UnloadWhenPlayFinish(string clipName)
    {
        if (m_Animation != null && m_Animation.GetClip(clipName) != null)
        {
            m_Animation[clipName].wrapMode = WrapMode.Once;
        }
        while (m_Animation != null && m_Animation.IsPlaying(clipName))
        {
            yield return 1;
        }

        if (m_Animation != null && m_Animation.GetClip(clipName) != null)
        {
            m_Animation.RemoveClip(clipName);
        }
        AssetManager<AnimationClip>.instance.Unload(clipName, OnDanceMoitonLoadFinish);
        if (_danceStep == clipName)
        {
            _danceStep = null;
        }
    }
}
