using UnityEngine;

/// <summary>
/// Textures that stay loaded for the whole game, set on the scene object: the default photo and
/// the predefined super-team flags.
/// </summary>
public class AssetCache : SingletonBehaviour<AssetCache>
{
    public Texture m_DefinePhotoTextrue;
    public Texture[] m_DefineSuperTeamFlags = new Texture[0];
}
