/*
 * Plays a list of animation clips in turn, loading each by name when its turn comes and unloading
 * it after it plays. Init stores the list and raises m_bForcePlay, and Update starts the next clip
 * only while SetPlayFlag(true) holds. Each finished once-played clip raises the flag again, so the
 * sequence advances one clip per finish. The loop byte picks the order: 255 random, 254 or 0 play
 * through once, any other value loops back to index loop-1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class FixedMotionControl : MonoBehaviour
{
    /// <summary>
    /// Index to wrap to after the last clip; set only when loop is 1 to 253.
    /// </summary>
    private byte m_nLoopIndex;
    private int m_nCurIndex = -1;
    private string[] m_MotionNameList = null;
    private List<string> m_LoadList = new List<string>();
    private Animation m_Animation;
    private Action m_ResourceLoadFinished;
    private Action m_PlayFinished;
    private string m_ResourcePath;
    private bool m_IsExcuteResourceLoadFinished = false;
    private bool m_Isloop = false;
    private bool m_IsRandom = false;
    private bool m_bIsFirstPlay = true;

    /// <summary>
    /// m_bForcePlay requests the next clip and waits in Update until this is true.
    /// </summary>
    private bool m_bCanPlay = false;
    private bool m_bForcePlay = false;

    private float m_AnimFrameZoom = 1f;
    private float m_AnimNormalizedTime = 0f;
    private byte m_LoopParam = 0;

    private string lastMotionName = string.Empty;

    void Awake()
    {
        m_Animation = GetComponent<Animation>();
    }

    void OnDestroy()
    {
        Reset();
    }

    public string[] GetMotionsName()
    {
        return m_MotionNameList;
    }

    /// <summary>
    /// Keeps m_bCanPlay, m_LoopParam and m_bIsFirstPlay; StopAllCoroutines keeps a pending
    /// UnloadWhenPlayFinish from raising m_bForcePlay for the old list.
    /// </summary>
    public void Reset()
    {
        m_IsExcuteResourceLoadFinished = false;
        m_nCurIndex = -1;
        m_Isloop = false;
        m_IsRandom = false;
        m_MotionNameList = null;
        for (int i = 0; i < m_LoadList.Count; ++i)
        {
            string clipName = m_LoadList[i];
            if (m_Animation != null && m_Animation.GetClip(clipName) != null)
            {
                m_Animation.RemoveClip(clipName);
            }
            AssetManager<AnimationClip>.instance.Unload(clipName, OnMotionLoadFinish);
        }
        m_LoadList.Clear();
        StopAllCoroutines();
        m_PlayFinished = null;
        m_ResourceLoadFinished = null;

        m_bForcePlay = false;
    }

    /// <summary>
    /// True only for the same loop byte and equal names at every index; a null list on either side
    /// counts as different.
    /// </summary>
    private bool CheckParam(string[] motionList, byte loop)
    {

        bool isSame = true;

        if (m_LoopParam == loop && motionList != null && m_MotionNameList != null && m_MotionNameList.Length == motionList.Length)
        {
            for (int i = 0; i < m_MotionNameList.Length; ++i)
            {
                if (m_MotionNameList[i] != motionList[i])
                {
                    isSame = false;
                    break;
                }
            }
        }
        else
        {
            isSame = false;
        }
        return isSame;
    }

    public void Init(string path, string[] motionList, byte loop, Action motionLoadEnd, Action playend, float animNormalizedTime, float animFrameZoom, bool checkSameMotion)
    {
        // Same request as the current one: playback continues, only the callbacks change, and
        // loading is reported at once.
        if (checkSameMotion && CheckParam(motionList, loop))
        {
            m_ResourceLoadFinished = motionLoadEnd;
            m_PlayFinished = playend;
            if (m_ResourceLoadFinished != null)
            {
                m_ResourceLoadFinished();
            }
            return;
        }

        Reset();
        m_LoopParam = loop;
        m_AnimNormalizedTime = animNormalizedTime;
        m_AnimFrameZoom = animFrameZoom;
        m_MotionNameList = motionList;
        m_PlayFinished = playend;
        m_ResourceLoadFinished = motionLoadEnd;
        m_ResourcePath = path;
        m_IsRandom = (loop == 255);


        // An empty list reports loaded and never raises m_bForcePlay, so nothing plays.
        if (m_MotionNameList.Length == 0)
        {
            if (motionLoadEnd != null)
            {
                motionLoadEnd();
            }
            return;
        }

        if (m_IsRandom)
        {
            //随机播放
        }
        else if (loop == 254)
        {
            m_Isloop = false;
        }
        else
        {
            // Three clips with loop 2 give m_nLoopIndex 1 and play 0, 1, 2, 1, 2 and so on; loop 3
            // plays 0 and 1, then holds clip 2 looping.
            if (loop > 0)
            {
                m_nLoopIndex = (byte)(loop - 1);
                m_Isloop = true;
            }
            m_IsRandom = false;
        }

        m_bForcePlay = true;
    }

    public void SetPlayFlag(bool value)
    {
        m_bCanPlay = value;
    }


    private void Play()
    {
        if (m_IsRandom)
        {
            PlayRandomMotion();
        }
        else
        {
            PlayNextMotion();
        }
    }

    void Update()
    {
        if (m_bForcePlay && m_bCanPlay)
        {
            m_bForcePlay = false;
            Play();
        }
    }

    private void PlayMotion(string motionName, bool isLoop)
    {
        // A repeating clip adds its name again; each finish removes one entry.
        m_LoadList.Add(motionName);
        AssetManager<AnimationClip>.instance.folder = m_ResourcePath;
        AssetManager<AnimationClip>.instance.LoadAsset(this, motionName, OnMotionLoadFinish, motionName, isLoop);

    }
    public void InitMotionLoadFinished(Action func)
    {
        m_ResourceLoadFinished = func;
    }

    private void OnMotionLoadFinish(AnimationClip asset, params object[] args)
    {
        // These are the name and loop flag PlayMotion passed to LoadAsset.
        string name = (string)args[0];
        bool loop = (bool)args[1];
        if (asset == null)
        {
            return;
        }

        if (m_Animation != null)
        {
            m_Animation.AddClip(asset, asset.name);
            m_Animation[asset.name].wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
            m_Animation[asset.name].speed = m_AnimFrameZoom;
            if (!loop)
                m_Animation[asset.name].normalizedTime = Mathf.Clamp(m_AnimNormalizedTime, 0f, 1f);
            m_Animation.clip = asset;


            // Reset leaves this flag alone, so only the component's first clip starts without a
            // fade.
            if (m_bIsFirstPlay)
            {
                m_bIsFirstPlay = false;
                m_Animation.Play();
            }
            else
            {
                m_Animation.CrossFade(asset.name, 0.3f);
            }

            if (!loop)
            {
                StartCoroutine(UnloadWhenPlayFinish(asset.name));
            }
            // Reports loaded once per Init, at the end of the frame after this one; a null
            // callback leaves the flag unset.
            StartCoroutine(ExcuteResourceLoadFinished());
        }
    }

    private IEnumerator ExcuteResourceLoadFinished()
    {
        yield return 1;
        yield return new WaitForEndOfFrame();
        if (!m_IsExcuteResourceLoadFinished)
        {
            if (m_ResourceLoadFinished != null)
            {
                m_ResourceLoadFinished();
                m_IsExcuteResourceLoadFinished = true;
            }
        }
    }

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
        AssetManager<AnimationClip>.instance.Unload(clipName, OnMotionLoadFinish);
        m_LoadList.Remove(clipName);
        // A looping clip never gets here, so it keeps playing and the sequence stops advancing.
        m_bForcePlay = true;
    }

    private void PlayNextMotion()
    {
        // Without looping, the last index ends the sequence with m_PlayFinished.
        if (!m_Isloop && m_nCurIndex == m_MotionNameList.Length - 1)
        {
            if (m_PlayFinished != null)
            {
                m_PlayFinished();
            }
            return;
        }


        m_nCurIndex++;

        if (m_nCurIndex >= m_MotionNameList.Length)
        {
            m_nCurIndex = m_nLoopIndex;
        }

        if (m_nCurIndex == m_nLoopIndex && m_nCurIndex == m_MotionNameList.Length - 1 && m_Isloop)
        {
            PlayMotion(m_MotionNameList[m_nCurIndex], true);
        }
        else
        {
            PlayMotion(m_MotionNameList[m_nCurIndex], false);
        }
    }

    private void PlayRandomMotion()
    {
        // The int upper bound is excluded, so every index can be picked, repeats included; random
        // mode never calls m_PlayFinished.
        int index = UnityEngine.Random.Range(0, m_MotionNameList.Length);
        PlayMotion(m_MotionNameList[index], false);
    }
}
