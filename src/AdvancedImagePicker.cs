/*
 * Turns the path lists produced by the Android picker into textures, one per path, and reports
 * them through two caller callbacks: a per-texture callback, then a single done callback. Both
 * public methods hand a lambda to AdvancedImagePickerAndroid. When it reports success with paths,
 * they walk the paths in order and load each one through LoadAssetFromAssetLibrary. The walk
 * depends on that loader calling back before it returns, because the callback reads the shared
 * iter counter and, at the last path, fires onDoneCallback and clears the flag that ends the while
 * loop.
 */
using System;
using UnityEngine;

public class AdvancedImagePicker
{
    /// <summary>
    /// Opens the native multi-select picker with rotation always enabled. maxImagesToPick goes to
    /// the picker as its limit, and maxSize becomes the size cap applied when each texture is
    /// loaded.
    /// </summary>
    public static void OpenMultipleImagePicker(int maxImagesToPick, int maxSize, Func<Texture2D, int, bool, string, bool> onTextureCallback, Action<bool, bool, string> onDoneCallback)
    {
        AdvancedImagePickerAndroid.OpenMultipleImagePicker(maxImages: maxImagesToPick,
                                                           rotateImages: true,
                                                           callback: (bool succeeded, bool cancelled, string[] _paths) =>
                                                           {
                                                               // Only a successful, uncancelled pick goes on to
                                                               // load textures; every other outcome goes to the
                                                               // else branch below.
                                                               if (succeeded && !cancelled)
                                                               {
                                                                   if (_paths.Length > 0)
                                                                   {
                                                                       //Import a texture;
                                                                       int iter = 0;
                                                                       // The loop has no bound of its own. It stops only
                                                                       // when the loader callback for the last path sets
                                                                       // this flag to false, so it relies on
                                                                       // LoadAssetFromAssetLibrary invoking its callback
                                                                       // synchronously.
                                                                       bool loop = true;
                                                                       while (loop)
                                                                       {
                                                                           string path = _paths[iter];
                                                                           Singleton<LogManager>.instance.DebugLog("image" + iter + " path:" + _paths[iter]);
                                                                           // The lambda captures iter itself, not a copy, and
                                                                           // sees the current index because it runs before iter
                                                                           // += 1 below. Example with three paths: the calls
                                                                           // for iter 0 and 1 only deliver textures; at iter 2,
                                                                           // 2 + 1 == 3, so the done callback fires and loop
                                                                           // becomes false; iter then becomes 3 and the while
                                                                           // condition ends.
                                                                           AdvancedImagePickerAndroid.LoadAssetFromAssetLibrary(assetUrl: path,
                                                                                                                     callback: (Texture2D texture) =>
                                                                                                                     {
                                                                                                                         // Process the texture
                                                                                                                         onTextureCallback(texture, iter, texture != null, string.Empty);

                                                                                                                         if (iter + 1 == _paths.Length)
                                                                                                                         {
                                                                                                                             // All done processing textures
                                                                                                                             onDoneCallback(succeeded, cancelled, string.Empty);
                                                                                                                             loop = false;
                                                                                                                         }
                                                                                                                     }, maxSize: maxSize);

                                                                           iter += 1;
                                                                       };
                                                                   }
                                                               }
                                                               else
                                                               {
                                                                   // The error text is "cancelled" only when the picker
                                                                   // reported a cancel; otherwise it is empty, and the
                                                                   // original succeeded and cancelled flags are passed
                                                                   // on unchanged.
                                                                   string errMsg = (cancelled) ? "cancelled" : string.Empty;
                                                                   onDoneCallback(succeeded, cancelled, errMsg);
                                                               };
                                                           });
    }

    /// <summary>
    /// Same flow as OpenMultipleImagePicker, but over every image the Java side imports, with no
    /// index in the texture callback and no per-path log. The returned int is the count from the
    /// Java call itself, separate from the path list handed to the callback.
    /// </summary>
    public static int ImportAllImages(int maxSize, Func<Texture2D, bool, string, bool> onTextureCallback, Action<bool, bool, string> onDoneCallback)
    {
        return AdvancedImagePickerAndroid.ImportAllImages(callback: (bool succeeded, bool cancelled, string[] _paths) =>
                                               {
                                                   if (succeeded && !cancelled)
                                                   {
                                                       if (_paths.Length > 0)
                                                       {
                                                           //Import a texture;
                                                           int iter = 0;
                                                           bool loop = true;
                                                           // As above, this loop ends only when the last path's
                                                           // synchronous loader callback sets loop to false.
                                                           while (loop)
                                                           {
                                                               string path = _paths[iter];
                                                               AdvancedImagePickerAndroid.LoadAssetFromAssetLibrary(assetUrl: path,
                                                                                                         callback: (Texture2D texture) =>
                                                               {
                                                                   // Process the texture
                                                                   onTextureCallback(texture, texture != null, string.Empty);

                                                                   if (iter + 1 == _paths.Length)
                                                                   {
                                                                       // All done processing textures
                                                                       onDoneCallback(succeeded, cancelled, string.Empty);
                                                                       loop = false;
                                                                   }
                                                               }, maxSize: maxSize);

                                                               iter += 1;
                                                           };
                                                       }

                                                   }
                                                   else
                                                   {
                                                       string errMsg = (cancelled) ? "cancelled" : string.Empty;
                                                       onDoneCallback(succeeded, cancelled, errMsg);
                                                   };
                                               });
    }
}
