// Stand-in for the native gallery plugin (AndroidGallery): a device with no gallery app, where nothing is ever picked.
using System;
using UnityEngine;

namespace Elnonia.NativeGallery
{
    public class AndroidGallery
    {
        /// <summary>No gallery opens, so the callback is never called.</summary>
        public static void OpenGallery(Action<Texture2D> callback, bool rotateImage = true)
        {
            Debug.Log("AndroidGallery: no gallery on this device");
        }
    }
}
