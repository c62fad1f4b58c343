/*
 * Demonstrates the multi-image picker. OnClickItem requests up to ten images with a 1024 size cap
 * and collects each loaded texture in a list owned by that request. Once the done callback reports
 * success, it shows the textures in the images array in load order. Failures and cancellation are
 * only logged.
 */
using System.Collections.Generic;
using UnityEngine;
using Elnonia.NativeGallery;
using UnityEngine.UI;

public class NativeGalleryDemo : MonoBehaviour
{
    /// <summary>
    /// Texture i goes to images[i], so this array needs at least as many entries as textures
    /// returned, which can be up to maxImages.
    /// </summary>
    [SerializeField]
    private UITexture[] images;

    private int maxImages = 10;
    
    /// <summary>
    /// Passed on as the cap for GetMaxTextureSize, so the device's GL limit can lower it further.
    /// </summary>
    private int maxSize = 1024; //Images larger than this size are resampled

    private void OnClickItem()
    {
        // A fresh list per click, captured by both callbacks, so the done callback sees exactly
        // the textures added during this request.
        List<Texture2D> resultTextures = new List<Texture2D>();
        AdvancedImagePicker.OpenMultipleImagePicker(maxImagesToPick: maxImages,
                                                    maxSize: maxSize,
                                                    onTextureCallback: (Texture2D tex, int texid, bool okay, string strerr) =>
                                                    {
                                                        Debug.Log("Texture callback #" + texid + " ");
                                                        // A null texture with okay true reaches the inner
                                                        // else and is logged as an unknown error; okay false
                                                        // is logged with the error string.
                                                        if (tex != null && okay)
                                                        {
                                                            // Process the texture tex
                                                            resultTextures.Add(tex);
                                                        }
                                                        else
                                                        {
                                                            if (!okay)
                                                            {
                                                                Debug.LogError("Error: loading texture : " + strerr);
                                                            }
                                                            else
                                                            {
                                                                Debug.LogError("Error: Unknown error ; texture is null");
                                                            }
                                                        }
                                                        // Returning true lets delivery continue; the editor
                                                        // multi-select dialog stops delivering textures when
                                                        // this returns false.
                                                        return true;
                                                    },
                                                    onDoneCallback: (bool ok, bool cancelled, string strErrorMsg) =>
                                                    {
                                                        Debug.Log("done loading textures; number results = " + resultTextures.Count);
                                                        // Textures are shown only for a successful,
                                                        // uncancelled pick; a cancel is just logged.
                                                        if (ok && !cancelled)
                                                        {
                                                            // Done loading !

                                                            // Process the array of returned textures
                                                            ShowTextures(resultTextures.ToArray());
                                                        }
                                                        else
                                                        {
                                                            if (cancelled)
                                                            {
                                                                Debug.Log("User cancelled");
                                                            }
                                                            else
                                                            {
                                                                if (!ok)
                                                                {
                                                                    Debug.LogError("Error: picking multiple images : " + strErrorMsg);
                                                                }
                                                                else
                                                                {
                                                                    Debug.LogError("Error: Unknown error when picking multiple textures");
                                                                }
                                                            }
                                                        }
                                                    });
    }

    private void ShowTextures(Texture2D[] texs)
    {
        for (int i = 0; i < texs.Length;i++ )
        {
            images[i].mainTexture = texs[i];
        }
    }

}
