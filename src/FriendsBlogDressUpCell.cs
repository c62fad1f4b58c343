/*
 * Loads a UI atlas for an item code and points a set of sprites at it. UpdateDress hides the
 * sprites, unloads the previous atlas and starts an asynchronous load. The completion callback
 * then names each sprite from the item code and its suffix and shows it, or makes the sprites
 * transparent if the atlas is missing.
 */
using System;
using UnityEngine;

public class FriendsBlogDressUpCell : MonoBehaviour
{
    private const string PATH = "Picture/FriendsBlog/";
    [SerializeField] private UISprite[] sprite;
    [SerializeField] private string[] m_rightName;

    private string m_AtlasName;
    private int m_ItemCode;
    [SerializeField]
    private bool isUpdateAlpha = true;
    private string m_Path = string.Empty;

    public int M_ItemCode
    {
        get { return m_ItemCode; }
        // Only a changed code triggers a reload, using the default path and an atlas named after
        // the code.
        set { if (value != m_ItemCode) UpdateDress(value, string.Empty, string.Empty, true); }
    }

    void Start()
    {
        
    }

    public void UpdateDress(int itemCode, string atlasName = "", string path = "", bool needItemCode = true, System.Action act = null)
    {
        for (int i = 0; i < sprite.Length; i++)
        {
            sprite[i].gameObject.SetActive(false);
        }
        // The old atlas is unloaded before m_Path and m_AtlasName are overwritten, since Unload
        // builds its key from them.
        UnLoad();
        m_Path = path == string.Empty ? PATH : path;

        Singleton<LogManager>.instance.DebugLog(itemCode);
        m_ItemCode = itemCode;
        m_AtlasName = atlasName == string.Empty ? itemCode.ToString() : atlasName;
        // itemCode, needItemCode and act travel through the load call and come back as objs[0],
        // objs[1] and objs[2] in OnLoadAtlasFinished.
        Singleton<AssetManager<UIAtlas>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, m_Path + m_AtlasName, m_AtlasName, OnLoadAtlasFinished,itemCode,needItemCode, act);
    }

    public void UnLoad()
    {
        Singleton<AssetManager<UIAtlas>>.instance.Unload(m_Path + m_AtlasName, m_AtlasName, OnLoadAtlasFinished);
    }

    void OnLoadAtlasFinished(UIAtlas atlas, params object[] objs)
    {
        if (atlas)
        {
            string itemCode = objs[0].ToString();
            bool needItemCode = (bool)objs[1];
            
            for (int i = 0; i < sprite.Length; i++)
            {
                // m_rightName must have an entry for each sprite. With code 1002 and suffix "_a",
                // the name is "1002_a", or just "_a" when needItemCode is false.
                string returnName = needItemCode ? itemCode + m_rightName[i] : m_rightName[i];
                UpdateSpriteAtlasAndSprite(atlas,returnName, sprite[i]);
            }
            var act = objs[2] as Action;
            // The callback runs only when the atlas loaded.
            if (act != null) act();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("atlas:" + m_ItemCode + " not exist,导外部资源去");
            if(isUpdateAlpha)
            {
                for (int i = 0; i < sprite.Length; i++)
                {
                    sprite[i].alpha = 0;
                }
            }
        }
    }

    void UpdateSpriteAtlasAndSprite(UIAtlas atlas,string spriteName, UISprite sprite)
    {
        // Alpha is restored here because a failed load may have set it to 0.
        if (isUpdateAlpha) sprite.alpha = 1;
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        sprite.atlasFullName = m_Path+atlas.name;
        sprite.gameObject.SetActive(true);
    }

    void OnDestroy()
    {
        UnLoad();
       m_Path= string.Empty;
       m_AtlasName= string.Empty;
    }
}
