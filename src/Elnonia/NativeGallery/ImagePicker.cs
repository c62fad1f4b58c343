/*
 * Forwards a single-image request to AndroidGallery; results go through a static field, so the
 * latest OpenGallery caller's callback receives them.
 */
using System;
using UnityEngine;

namespace Elnonia.NativeGallery
{
    public class ImagePicker
    {
        static Action<Texture2D> _callback = null;

        public static void OpenGallery(Action<Texture2D> callback, bool rotateImage = true)
        {
            _callback = callback;
            AndroidGallery.OpenGallery(callback: tex => _callback(tex), rotateImage: rotateImage);
        }
    }  
}
