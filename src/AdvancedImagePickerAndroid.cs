/*
 * Bridges to the Java class com.unity3d.nativegallery.AndroidGallery through JNI. Each picker
 * method registers a NativeIOSDelegate and passes its name to Java. When that delegate receives an
 * args map, it parses succeeded, cancelled and a semicolon-joined path string, then hands the
 * split paths to the caller. LoadAssetFromAssetLibrary fetches the bytes for one path from Java,
 * limited to the smaller of the requested size and the GPU's maximum texture size, and decodes
 * them into a Texture2D before calling back synchronously.
 */
using UnityEngine;
using System;
using Elnonia.NativeGallery;

public class AdvancedImagePickerAndroid
{
    private static AndroidJavaClass _AndroidCls = null;

    /// <summary>
    /// Created on first access and reused for all later static calls.
    /// </summary>
    private static AndroidJavaClass AndroidCls
    {
        get
        {
            if (_AndroidCls == null)
            {
                _AndroidCls = new AndroidJavaClass("com.unity3d.nativegallery.AndroidGallery");
            }
            return _AndroidCls;
        }
    }

    public static void OpenMultipleImagePicker(int maxImages, bool rotateImages, Action<bool, bool, string[]> callback)
    {
        // A non-Android platform is only logged; execution still continues into the JNI calls.
        if (Application.platform != RuntimePlatform.Android)
        {
            Debug.LogError("AdvancedImagePickerAndroid: OpenMultipleImagePicker: Cannot do this on a non Android platform.");
        }

        // Only the delegate's name crosses to Java, so the pick result comes back through that
        // named delegate, whose lambda parses the args map.
        string GameObjectName = NativeIOSDelegate.CreateNativeIOSDelegate(args =>
        {
            bool succeeded = Convert.ToBoolean(args["succeeded"]);
            bool cancelled = Convert.ToBoolean(args["cancelled"]);
            string pathsUrls = Convert.ToString(args["paths"]);
            // Empty pieces are dropped, so "a;b;" yields two paths and an empty string yields an
            // empty array.
            string[] paths = pathsUrls.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries); //split the paths by marks ";"

            Debug.Log("AdvancedImagePickerAndroid: OpenMultipleImagePicker returned with ok=" + succeeded + "; cancelled=" + cancelled + "; paths=" + pathsUrls);
            callback(succeeded, cancelled, paths);

        }).name; //Callback after picking images

        AndroidCls.CallStatic("OpenMultipleImagePicker", GameObjectName, maxImages, rotateImages);
    }

    public static int ImportAllImages(Action<bool, bool, string[]> callback)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            Debug.LogError("OpenMultipleImagePicker: Cannot do this on a non Android platform");
        }
        string GameObjectName = NativeIOSDelegate.CreateNativeIOSDelegate(args =>
        {
            bool succeeded = Convert.ToBoolean(args["succeeded"]);
            bool cancelled = Convert.ToBoolean(args["cancelled"]);
            string pathsUrls = Convert.ToString(args["paths"]);
            string[] paths = pathsUrls.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries); //split the paths by marks ";"

            Debug.Log("AdvancedImagePickerAndroid: ImportAllImages returned with ok=" + succeeded + "; cancelled=" + cancelled + "; paths=" + pathsUrls);
            callback(succeeded, cancelled, paths);

        }).name;

        // Unlike the picker, this Java call returns an int directly, which is returned to the
        // caller in addition to the path list given to the callback.
        int numImages = AndroidCls.CallStatic<int>("ImportAllImages", GameObjectName);

        Debug.Log("Import all images; numImages=" + numImages);
        return numImages;
    }

    /// <summary>
    /// Returns the byte array Java produced for one path, or null when Java returns null or a null
    /// raw reference; an empty array is logged but still returned.
    /// </summary>
    private static byte[] LoadPngBytesFromPath(string assetUrl, int maxTextureSize)
    {
        if (assetUrl.StartsWith("file://"))
        {
            //converts a url to a file path. e.g. if the asset url is: "file:///mnt/sdcard/Android/data/com.DefaultCompany.Gallery_Test/temp/pick.jpg"   then this function will return "/mnt/sdcard/Android/data/com.DefaultCompany.Gallery_Test/temp/pick.jpg"
            assetUrl = assetUrl.Replace("file://", string.Empty);
        }

        AndroidJavaObject jo = AndroidCls.CallStatic<AndroidJavaObject>("LoadPngBytesFromPath", assetUrl, maxTextureSize);

        bool okay = true;
        if (jo == null)
        {
            Debug.LogError("Error the returned object was null");
            okay = false;
        }
        else if (jo.GetRawObject() == IntPtr.Zero)
        {
            Debug.LogError("Error cannot convert raw object to Int32");
            okay = false;
        }

        if (okay)
        {
            Debug.Log("Converting raw object to byte array");
            // ConvertFromJNIArray copies into a managed array, so calling ClearPngByteBuffer
            // afterwards leaves the returned bytes intact; the clear must come after this copy.
            byte[] bytes = AndroidJNIHelper.ConvertFromJNIArray<byte[]>(jo.GetRawObject());
            if (bytes == null || bytes.Length == 0)
            {
                Debug.LogError("Error readig bytes from the asset library (1)");
            }
            
            AndroidCls.CallStatic("ClearPngByteBuffer");
            return bytes;
        }
        else
        {
            Debug.LogError("Error reading bytes from the asset library (2)");
            return null;
        }
    }

    public static void LoadAssetFromAssetLibrary(string assetUrl, Action<Texture2D> callback, int maxSize)
    {
        // Runs synchronously and invokes the callback before returning, which the path loops in
        // AdvancedImagePicker depend on.
        byte[] bytes = LoadPngBytesFromPath(assetUrl: assetUrl, maxTextureSize: GetMaxTextureSize(maxSize));
        // The 2x2 size is only initial; LoadImage resizes the texture to the decoded image's
        // dimensions.
        Texture2D result = new Texture2D(2, 2);
        result.LoadImage(bytes);

        callback(result);
    }

    // Returns my device's largest acceptable texture size. It is capped at the provided max size.
    private static int GetMaxTextureSize(int cap = 2048)
    {
        try
        {
            using (AndroidJavaClass glClass = new AndroidJavaClass("android.opengl.GLES20"))
            {
                using (AndroidJavaClass intBufferClass = new AndroidJavaClass("java.nio.IntBuffer"))
                {
                    // A one-int IntBuffer receives the GL_MAX_TEXTURE_SIZE value written by
                    // glGetIntegerv.
                    AndroidJavaObject gles20 = intBufferClass.CallStatic<AndroidJavaObject>("allocate", 1);
                    int GL_MAX_TEXTURE_SIZE = glClass.GetStatic<int>("GL_MAX_TEXTURE_SIZE");
                    glClass.CallStatic("glGetIntegerv", GL_MAX_TEXTURE_SIZE, gles20);

                    int size = gles20.Call<int>("get", 0);
                    // The result is the smaller of the device limit and cap: a 4096 device limit
                    // with cap 1024 gives 1024, and a 2048 limit with cap 4096 gives 2048.
                    if (size < cap)
                    {
                        return size;
                    }
                    return cap;
                }
            }
        }
        catch (Exception err)
        {
            Debug.LogError("Error getting maximum texture size : " + err.ToString());
            // Any JNI or GL exception falls back to 1024, whatever cap was given.
            return 1024;
        }
    }
}
