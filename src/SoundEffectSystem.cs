/*
 * Front end for SoundEffectControl that fills in the volume from game settings, turning its 0 to
 * 100 value into the 0 to 1 that AudioSource uses.
 */
using UnityEngine;

public class SoundEffectSystem:BaseSystem<SoundEffectControl>
{
    public SoundEffectSystem(SoundEffectControl soundControl) : base(soundControl)
    {
    }

    public void StopAll()
    {
        control.StopAllSound();
    }

    public void Play(int itemCode)
    {
        // The SoundEffect direct entry for the item gives, in param, the name of the sound to
        // load.
        DirectInfo directInfo = Singleton<DirectModel>.instance.GetDirectInfoByType(itemCode,DirectModel.DirectType.SoundEffect);
        if (directInfo != null)
        {
            Play(directInfo.param, DataShortcut.M_GetGameSettingData.GetSoundVolume() / 100f);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("no found the music ,itemCode = " + itemCode);
        }
    }

    public void Play(string name)
    {
        this.Play(name, DataShortcut.M_GetGameSettingData.GetSoundVolume() / 100f);
    }

    public void Play(string name,string folderName)
    {
        this.Play(name, DataShortcut.M_GetGameSettingData.GetSoundVolume() / 100f,folderName:folderName);
    }

    public void Play(string name, string folderName, Transform parent)
    {
        // Of the overloads that choose the volume themselves, only this one passes blend 1, giving
        // a 3D sound positioned at parent.
        this.Play(name, DataShortcut.M_GetGameSettingData.GetSoundVolume() / 100f,parent:parent,folderName:folderName,blend:1);
    }

    public void Play(string name,float volume, float pitch = 1, Transform parent = null, string folderName= "SoundEffect",float blend=0)
    {
        control.PlaySound(name,volume,pitch,folderName, parent,blend);
    }

    public void UnLoadAllSound()
    {
        control.UnLoadAll();
    }
}
