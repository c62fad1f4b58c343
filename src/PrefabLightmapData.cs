using UnityEngine;


//  Generic data structure for preserving lighting parameters
//  across instances of a prefab
//
public class PrefabLightmapData : MonoBehaviour {

    /// <summary>
    /// Captured per renderer by SaveLightmap and reapplied by LoadLightmap, so baked lighting
    /// survives instantiation of the prefab.
    /// </summary>
    [System.Serializable] public struct RendererInfo {
        public Renderer renderer;
        public int lightmapIndex;
        public Vector4 lightmapOffsetScale;
        public bool realtime;
        public int realtimeLightmapIndex;
        public Vector4 realtimeLightmapScaleOffset;
    }


    public LightmapsMode				lightmapsMode;
    public bool							realtime;
    public System.Collections.Generic.List<RendererInfo>	m_RendererInfo = new System.Collections.Generic.List<RendererInfo>();      //  Per-renderer static lightmap parameters.
    public System.Collections.Generic.List<Texture2D>    	lightmapFar = new System.Collections.Generic.List<Texture2D>();             //  Far (directional) lightmaps.
    public System.Collections.Generic.List<Texture2D>    	lightmapNear = new System.Collections.Generic.List<Texture2D>();            //  Near (higher-res) lightmaps.


    private LightmapsMode				oldLightmapsMode;
    private LightmapData[]				oldLightmaps;


    /// <summary>
    /// Runs before LoadLightmap overwrites the scene's settings, so OnDestroy can put back exactly
    /// what the scene had.
    /// </summary>
    private void Awake() {
        //  Cache off current scene lightmap settings
        oldLightmapsMode = LightmapSettings.lightmapsMode;
        oldLightmaps = LightmapSettings.lightmaps;

        //  Attempt to load prefab lightmaps/parameters
        LoadLightmap();

        //  Fix missing prefab shaders after restarting the scene
        foreach (RendererInfo entry in m_RendererInfo) {
            // Assumes every saved renderer still exists; a null renderer here throws before any
            // shader is touched.
            foreach (Material material in entry.renderer.sharedMaterials) {
                if (material.shader != null) {
                    // Reassigns each shader by looking it up again by name; a shader Shader.Find
                    // cannot resolve becomes null.
                    material.shader = Shader.Find(material.shader.name);
                }
            }
        }
    }


    /// <summary>
    /// Restores the whole scene lightmap array, so with two of these alive the last one destroyed
    /// wins.
    /// </summary>
    private void OnDestroy() {
        //  Restore scene lightmap settings
        LightmapSettings.lightmapsMode = oldLightmapsMode;
        LightmapSettings.lightmaps = oldLightmaps;
    }


    /// <summary>
    /// Editor-side capture; call after a bake so indices match the current
    /// LightmapSettings.lightmaps order.
    /// </summary>
    public void SaveLightmap() {
        //  Clear old data in case of re-bake
        m_RendererInfo.Clear();
        lightmapFar.Clear();
        lightmapNear.Clear();

        //  Collect array of renderers in object, save data for all static objects
        MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mesh in renderers) {
            // Index -1 means the renderer is not lightmapped, so it is skipped and LoadLightmap
            // never touches it.
            if (mesh.lightmapIndex != -1) {
                //  Fill in renderer info structure, add to data
                RendererInfo info = new RendererInfo();
                info.renderer = mesh;
                info.lightmapIndex = mesh.lightmapIndex;
                info.lightmapOffsetScale = mesh.lightmapScaleOffset;

                // Realtime values are zeroed when absent so a stale index is never carried into
                // LoadLightmap.
                if (mesh.realtimeLightmapIndex == -1) {
                    info.realtime = false;
                    info.realtimeLightmapIndex = -1;
                    info.realtimeLightmapScaleOffset = Vector4.zero;
                } else {
                    info.realtime = true;
                    info.realtimeLightmapIndex = mesh.realtimeLightmapIndex;
                    info.realtimeLightmapScaleOffset = mesh.realtimeLightmapScaleOffset;
                }

                //  Add to list
                m_RendererInfo.Add(info);
            }
        }

        //  Save lightmaps and lighting mode
        lightmapsMode = LightmapSettings.lightmapsMode;
        // Textures are stored by position, so each renderer's saved lightmapIndex keeps pointing
        // at the same slot.
        foreach (LightmapData lightmap in LightmapSettings.lightmaps) {
            lightmapFar.Add(lightmap.lightmapFar);
            lightmapNear.Add(lightmap.lightmapNear);
        }
    }


    /// <summary>
    /// An empty renderer list leaves scene settings untouched, even if textures were saved.
    /// </summary>
    public void LoadLightmap() {
        //  If no renderer data or lightmaps are present, return
        if (m_RendererInfo.Count <= 0) {
            return;
        }

        //  Assign static lightmap parameters
        foreach (RendererInfo info in m_RendererInfo) {
            info.renderer.lightmapIndex = info.lightmapIndex;
            info.renderer.lightmapScaleOffset = info.lightmapOffsetScale;
            // Realtime data is applied only when both the component flag and the per-renderer flag
            // are set.
            if (realtime && info.realtime) {
                info.renderer.realtimeLightmapIndex = info.realtimeLightmapIndex;
                info.renderer.realtimeLightmapScaleOffset = info.realtimeLightmapScaleOffset;
            }
        }

        //  Assign lightmaps, lighting mode
        if (lightmapFar.Count > 0 || lightmapNear.Count > 0) {
            LightmapSettings.lightmapsMode = lightmapsMode;

            // Lists may differ in length; the longer one sets the count and missing slots stay
            // unassigned, e.g. 3 far and 2 near give 3 entries, the last without a near map.
            int nLightmaps = Mathf.Max(lightmapFar.Count, lightmapNear.Count);
            LightmapData[] lightmaps = new LightmapData[nLightmaps];
            for (int i = 0; i != nLightmaps; ++i) {
                LightmapData newData = new LightmapData();
                if (i < lightmapFar.Count) {
                    newData.lightmapFar = lightmapFar[i];
                }
                if (i < lightmapNear.Count) {
                    newData.lightmapNear = lightmapNear[i];
                }
                lightmaps[i] = newData;
            }
            LightmapSettings.lightmaps = lightmaps;
        }
    }
}
