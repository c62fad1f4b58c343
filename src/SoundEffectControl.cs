/*
 * Plays short sound effects, each on its own temporary GameObject and AudioSource. PlaySound loads
 * the clip asynchronously. OnSoundLoadFinish builds and starts the source, records when the clip
 * last started and schedules UnLoadSound. UnLoadSound destroys the source after the clip ends and
 * releases the clip once no later play of it is still running. StopAllSound and UnLoadAll end
 * everything at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音效控制
/// </summary>

public class SoundEffectControl:BaseControl 
{
    /// <summary>
    /// key:加载的name，value:播放时间(播放完后才释放音乐资源)
    /// </summary>
    private Dictionary<string, float> m_SoundNameDic = new Dictionary<string, float>();
    /// <summary>
    /// Live sources kept so StopAllSound can reach them; UnLoadSound removes one at a time.
    /// </summary>
    private List<AudioSource> m_AudioSources = new List<AudioSource>();

    protected override void OnInit()
    {
    }


    protected override void AddEvent()
    {
    }


    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        UnLoadAll();
    }

    /// <summary>
    /// 加载完成即播放音乐
    /// </summary>
    public void PlaySound(string musicName,float volume, float pitch,string folderName,Transform parent,float blend=0)
    {
        Singleton<AssetManager<AudioClip>>.instance.folder = folderName;
        // The trailing values come back in OnSoundLoadFinish as objs[0] to objs[4] in this order;
        // they are unboxed by exact cast, so volume, pitch and blend must stay floats.
        Singleton<AssetManager<AudioClip>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance,musicName,OnSoundLoadFinish,musicName,volume,pitch,parent,blend);
    }

    /// <summary>
    /// 声音载入完成
    /// </summary>
    /// <param name="objs">objs[0]=播放资源名称 objs[1]=volume  objs[2]=pitch objs[3]=parent</param>
    private void OnSoundLoadFinish(AudioClip audioClip, params object[] objs)
    {
        if (audioClip == null)
        {
            Singleton<LogManager>.instance.DebugLog("No found " + (string)objs[0]);
            return;
        }

        float volume = (float)objs[1];
        float pitch = (float)objs[2];
        Transform parent = (Transform)objs[3];
        float blend = (float)objs[4];

        GameObject obj = new GameObject("Sound");
        // With a null parent the object sits at the scene root.
        obj.transform.SetParent(parent);
        AudioSource audioSource = obj.AddComponent<AudioSource>();
        audioSource.clip = audioClip;
        audioSource.loop = false;
        audioSource.volume = volume;
        audioSource.pitch = pitch;

        // Only blend 1 gives a positioned 3D sound that fades linearly to silence 6 units from the
        // parent's origin; other values keep the default 2D sound.
        if (blend == 1)
        {
            audioSource.spatialBlend = blend;
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            audioSource.maxDistance = 6;
            audioSource.transform.localPosition = Vector3.zero;
        }
        
        audioSource.Play();
        m_AudioSources.Add(audioSource);

        if (m_SoundNameDic.ContainsKey(audioClip.name))
        {
            m_SoundNameDic[audioClip.name] = Time.time;
        }
        else
            m_SoundNameDic.Add(audioClip.name, Time.time);

        SingletonBehaviour<AssetUpdate>.instance.StartCoroutine(UnLoadSound(audioClip.name, audioClip.length,audioSource));
    }

    private IEnumerator UnLoadSound(string clipName,float time,AudioSource audio)
    {
        yield return new WaitForSeconds(time+1);

        // Releases the clip only if no later play started. A 2-second clip played at t=10 and t=11
        // is kept by the first check at t=13 (11+2 is not below 13) and released by the second at
        // t=14.
        if (m_SoundNameDic.ContainsKey(clipName) && m_SoundNameDic[clipName] + time < Time.time)
        {

            Singleton<AssetManager<AudioClip>>.instance.Unload(clipName, OnSoundLoadFinish);
            m_SoundNameDic.Remove(clipName);
        }

        m_AudioSources.Remove(audio);
        // The source may already have been destroyed by StopAllSound, in which case Unity's object
        // check is false.
        if (audio)
        {
           GameObject.DestroyImmediate(audio.gameObject);
        }
    }

    /// <summary>
    /// 停止所有声音
    /// </summary>
    public void StopAllSound()
    {
        for (int i = m_AudioSources.Count - 1; i >= 0; i--)
        {
            if (!m_AudioSources[i])
                continue;
            m_AudioSources[i].Stop();
            GameObject.DestroyImmediate(m_AudioSources[i].gameObject);
        }
        m_AudioSources.Clear();
    }

    /// <summary>
    /// 释放声音资源
    /// </summary>
    public void UnLoadAll()
    {
        StopAllSound();

        // Pending UnLoadSound coroutines then find no entry and skip the unload.
        foreach (string resource in m_SoundNameDic.Keys)
        {
            Singleton<AssetManager<AudioClip>>.instance.Unload(resource, OnSoundLoadFinish);
        }
        m_SoundNameDic.Clear();
    }
}
