using UnityEngine;

/// <summary>
/// One wish effect playing in the wedding room: when it started (Time.fixedTime), its item and
/// effect name, and the spawned object once the view has placed it.
/// </summary>
public class EffectAssetInfo
{
    public float m_Key;
    public string m_EffectName;
    public int m_ItemID;
    public GameObject m_Assets;
}
