/*
 * Offers the same three signatures as AdvancedImagePickerAndroid, but each one only writes a debug
 * log line. None invokes its callback, and ImportAllImages always returns zero.
 */
using UnityEngine;
using System;

public class AdvancedImagePickerEditor
{
    public static void OpenMultipleImagePicker(int maxImages, bool rotateImages, Action<bool, bool, string[]> callback)
    {
        Singleton<LogManager>.instance.DebugLog("Editor not load");
    }

    public static void LoadAssetFromAssetLibrary(string assetUrl, Action<Texture2D> callback, int maxSize)
    {
        Singleton<LogManager>.instance.DebugLog("Editor not load");
    }

    public static int ImportAllImages(Action<bool, bool, string[]> callback)
    {
        Singleton<LogManager>.instance.DebugLog("Editor not load");
        return 0;
    }
}
