/*
 * Single-pick gallery dialog. OpenGallery stores the callback and shows the dialog, and clicking
 * an item passes that item's "Image" RawImage texture to the callback and hides the dialog. Clicks
 * before any OpenGallery call do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Elnonia.NativeGallery
{
    public class EditorGallerySingleUI : MonoBehaviour
    {
        Action<Texture2D> callback;

        public void OpenGallery(Action<Texture2D> callback)
        {
            this.callback = callback;
            gameObject.SetActive(true);
        }

        public void OnGalleryItemClicked(GameObject go)
        {
            if (callback != null)
            {
                RawImage image = go.transform.FindChild("Image").GetComponent<RawImage>();
                callback(image.texture as Texture2D);
                gameObject.SetActive(false);
            }
        }
    }
}
