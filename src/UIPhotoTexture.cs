/*
 * Shows a chat photo by name. When the component is active and the name changes, it displays
 * AssetCache's placeholder and asks ChatPhotoManager to load the image unless the name is empty or
 * the default file name. The result is applied only if the name still matches.
 */
using UnityEngine;

public class UIPhotoTexture : UIDynamicTexture
{
    private string mTextureName;

    public string textureName
    {
        get
        {
            return this.mTextureName;
        }
        set
        {
            // While inactive the name is not stored, so setting the same name later still triggers
            // a load.
            if (!gameObject.activeInHierarchy || !enabled)
            {
                return;
            }
            if (this.mTextureName != value)
            {
                this.mainTexture = SingletonBehaviour<AssetCache>.instance.m_DefinePhotoTextrue;
                if (!string.IsNullOrEmpty(value) && value != VersionConfig.DEFINE_FILENAME)
                {
                    Singleton<ChatPhotoManager>.instance.LoadImage(value, this.HandlePhotoLoadSuccessed);
                }
                this.mTextureName = value;
            }
        }
    }
    private void HandlePhotoLoadSuccessed(Texture2D texture2D, string texureName)
    {
        if (this.mTextureName == texureName)
        {
            this.mainTexture = texture2D;
        }
    }

    void OnDestroy()
    {
        if (mainTexture != null && SingletonBehaviour<AssetUpdate>.instance != null)
        {
            SingletonBehaviour<AssetUpdate>.instance.waitingUnload++;
            SingletonBehaviour<AssetUpdate>.instance.waitingUnload--;
        }
        base.OnDestroy();
    }
}
