/*
 * Makes a face blink between two textures: Init finds the face material and loads a happy and a
 * normal texture, and the Start coroutine shows the happy one for 0.05 s, then the normal one for
 * a random 3 to 8 s, forever.
 */
using System.Collections;
using UnityEngine;

public class FaceMotionControl : MonoBehaviour
{
    private Material m_FaceMaterial;

    //表情
    private Texture m_HappyTexture;
    private Texture m_NormalTexture;

    IEnumerator Start()
    {
        while (true)
        {
            // Textures load only after a material is found, so m_FaceMaterial is set whenever
            // either check passes.
            if (m_HappyTexture != null)
            {
                m_FaceMaterial.SetTexture("_MainTex", m_HappyTexture);
            }
            yield return new WaitForSeconds(0.05f);
            if (m_NormalTexture != null)
            {
                m_FaceMaterial.SetTexture("_MainTex", m_NormalTexture);
            }
            yield return new WaitForSeconds(Random.Range(3f, 8f));
        }
    }

    public void Init(string mName, string happyName, string normalName)
    {
        foreach (Material m in GetComponent<Renderer>().sharedMaterials)
        {
            if (m != null && m.name.Contains(mName))
            {
                m_FaceMaterial = m;
                break;
            }
        }
        if (m_FaceMaterial != null)
        {
            AssetManager<Texture>.instance.folder = @"AvatarPart/Textures";
            // The trailing bool returns as args[0] in OnLoadFinish and picks the field the texture
            // fills.
            AssetManager<Texture>.instance.LoadAsset(this, happyName, OnLoadFinish, true);
            AssetManager<Texture>.instance.folder = @"AvatarPart/Textures";
            AssetManager<Texture>.instance.LoadAsset(this, normalName, OnLoadFinish, false);
        }
    }


    private void OnLoadFinish(Texture texture, params object[] args)
    {
        bool isHappy = (bool)args[0];
        if (isHappy)
        {
            m_HappyTexture = texture;
        }
        else
        {
            m_NormalTexture = texture;
        }
    }
}
