/*
 * A write-only property shows a team flag. An empty value gives preset 0, a "FlagN" value gives
 * preset N read from its last character, and any other value loads a named texture with an "_s"
 * suffix.
 */
using UnityEngine;

public class SuperTeamFlagPhoto : MonoBehaviour
{
    [SerializeField]
    private UIPhoto m_GroupPhoto;

    public string M_SetFlag
    {
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                value = SingletonBehaviour<AssetCache>.instance.m_DefineSuperTeamFlags[0].name;
                m_GroupPhoto.SetMainTexture(SingletonBehaviour<AssetCache>.instance.m_DefineSuperTeamFlags[0]);
            }
            else if (value.StartsWith("Flag"))
            {

                int index = int.Parse(value.Substring(value.Length - 1));
                m_GroupPhoto.SetMainTexture(SingletonBehaviour<AssetCache>.instance.m_DefineSuperTeamFlags[index]);
            }
            else
            {
                // An uploaded flag name like "abc" loads the texture "abc_s".
                m_GroupPhoto.textureName = value + "_s";
            }
        }
    }
}
