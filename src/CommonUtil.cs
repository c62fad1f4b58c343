using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Small helpers the views and data classes share: layers, number, time and text formats, and the
/// list formats of the config tables (numbers joined by ';' or ',').
/// </summary>
public class CommonUtil
{
    private static readonly char[] ListSeparators = new char[] { ';', ',' };
    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Puts a transform and everything under it on a layer.
    /// </summary>
    public static void ChangeLayer(Transform transform, int layer)
    {
        if (transform == null)
        {
            return;
        }
        transform.gameObject.layer = layer;
        for (int i = 0; i < transform.childCount; i++)
        {
            ChangeLayer(transform.GetChild(i), layer);
        }
    }

    public static void ChangeLayer(Transform transform, string layerName)
    {
        ChangeLayer(transform, LayerMask.NameToLayer(layerName));
    }

    /// <summary>
    /// A coin amount with its thousands grouped, e.g. 1234567 gives "1,234,567".
    /// </summary>
    public static string ForMatCoinNumber(long coin)
    {
        return coin.ToString("#,0");
    }

    public static int[] GetArrayByString(string value)
    {
        return GetListByString(value).ToArray();
    }

    /// <summary>
    /// The numbers of a table list such as "1001;1002;1003"; empty entries are skipped.
    /// </summary>
    public static List<int> GetListByString(string value)
    {
        List<int> list = new List<int>();
        if (string.IsNullOrEmpty(value))
        {
            return list;
        }
        foreach (string item in value.Split(ListSeparators, StringSplitOptions.RemoveEmptyEntries))
        {
            list.Add(int.Parse(item.Trim()));
        }
        return list;
    }

    /// <summary>
    /// A position written "x;y;z" (or with commas); missing parts are 0.
    /// </summary>
    public static Vector3 GetVector3ByString(string value)
    {
        string[] parts = string.IsNullOrEmpty(value) ? new string[0] : value.Split(ListSeparators);
        return GetVector3ByString(parts.Length > 0 ? parts[0] : null, parts.Length > 1 ? parts[1] : null, parts.Length > 2 ? parts[2] : null);
    }

    public static Vector3 GetVector3ByString(string x, string y, string z)
    {
        return new Vector3(ParseFloat(x), ParseFloat(y), ParseFloat(z));
    }

    private static float ParseFloat(string value)
    {
        return string.IsNullOrEmpty(value) ? 0f : float.Parse(value.Trim(), System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The last decimal digit, e.g. 312 gives 2.
    /// </summary>
    public static byte GetLastInt(int value)
    {
        return (byte)(Math.Abs(value) % 10);
    }

    /// <summary>
    /// Local time of a Unix time stamp in seconds.
    /// </summary>
    public static DateTime GetTime(long timeStamp)
    {
        return Epoch.AddSeconds(timeStamp).ToLocalTime();
    }

    public static long GetTimeStamp(DateTime time)
    {
        return (long)(time.ToUniversalTime() - Epoch).TotalSeconds;
    }

    public static string GetTimeString(long timeStamp)
    {
        return GetTime(timeStamp).ToString("yyyy-MM-dd HH:mm");
    }

    public static string GetTimeStringYYYMMDD(long timeStamp)
    {
        return GetTime(timeStamp).ToString("yyyy-MM-dd");
    }

    /// <summary>
    /// A daily window written "HH:mm-HH:mm", as today's start and end; false when the text is not
    /// such a window.
    /// </summary>
    public static bool GetDayLimitTime(string value, out DateTime startTime, out DateTime endTime)
    {
        startTime = endTime = DateTime.MinValue;
        string[] parts = string.IsNullOrEmpty(value) ? new string[0] : value.Split('-');
        TimeSpan start, end;
        if (parts.Length != 2 || !TimeSpan.TryParse(parts[0].Trim(), out start) || !TimeSpan.TryParse(parts[1].Trim(), out end))
        {
            return false;
        }
        startTime = DateTime.Today + start;
        endTime = DateTime.Today + end;
        return true;
    }

    /// <summary>
    /// A date window written "yyyy/MM/dd HH:mm-yyyy/MM/dd HH:mm" (or with '|' between the two);
    /// false when the text is not such a window.
    /// </summary>
    public static bool GetYearLimitTime(string value, out DateTime startTime, out DateTime endTime)
    {
        startTime = endTime = DateTime.MinValue;
        if (string.IsNullOrEmpty(value))
        {
            return false;
        }
        int split = value.IndexOf('|');
        if (split < 0)
        {
            split = value.IndexOf('-', value.IndexOf(' ') + 1);
        }
        return split > 0 && DateTime.TryParse(value.Substring(0, split).Trim(), out startTime) && DateTime.TryParse(value.Substring(split + 1).Trim(), out endTime);
    }

    /// <summary>
    /// Whether a day of the week (0 Sunday to 6 Saturday) is in a list such as "1;3;5" (7 also
    /// stands for Sunday). An empty list allows every day.
    /// </summary>
    public static bool GetWeekLimitTime(string value, int dayOfWeek)
    {
        List<int> days = GetListByString(value);
        return days.Count == 0 || days.Contains(dayOfWeek) || (dayOfWeek == 0 && days.Contains(7));
    }

    /// <summary>
    /// The text of a reward: item name and count, and the days of a time-limited item.
    /// </summary>
    public static string GetRewardMessage(int itemCode, int count)
    {
        return GetRewardMessage(itemCode, -1, count);
    }

    public static string GetRewardMessage(int itemCode, int days, int count)
    {
        ItemInformationManager.ItemInformation info = Singleton<ItemInformationManager>.instance[itemCode];
        string message = (info == null ? itemCode.ToString() : info.itemName) + " x" + count;
        if (days > 0)
        {
            message += " " + days + UserMgr.getInstance.languageReader[LanguageKey.PANEL_VIP_NEW_INFO_TIP2];
        }
        return message;
    }

    /// <summary>
    /// A gift weight in grams, shown in kilograms from 1000 g, e.g. 1500 gives "1.5kg".
    /// </summary>
    public static string GetWeightString(int weight)
    {
        return weight >= 1000 ? (weight / 1000f).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "kg" : weight + "g";
    }

    public static void CopyToClipBoard(string text)
    {
        GUIUtility.systemCopyBuffer = text;
    }

    public static string UrlEncode(string text)
    {
        return Uri.EscapeDataString(text ?? string.Empty);
    }

    public static string UrlDecode(string text)
    {
        return Uri.UnescapeDataString(text ?? string.Empty);
    }

    /// <summary>
    /// Bytes of all files under a folder; 0 when it does not exist.
    /// </summary>
    public static long GetDirectoryLength(string path)
    {
        if (!Directory.Exists(path))
        {
            return 0;
        }
        long length = 0;
        foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
        {
            length += new FileInfo(file).Length;
        }
        return length;
    }

    /// <summary>
    /// Deletes the files under a folder; the folders stay.
    /// </summary>
    public static void DeleteDirsFile(string path)
    {
        if (!Directory.Exists(path))
        {
            return;
        }
        foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
        {
            File.Delete(file);
        }
    }

    /// <summary>
    /// Where a world position seen by the camera of one layer lies for the camera of another
    /// layer, e.g. a 3D role's head in the UI.
    /// </summary>
    public static Vector3 ConvertToTargetPos(int layer, Vector3 position, int targetLayer)
    {
        Camera camera = NGUITools.FindCameraForLayer(layer);
        Camera targetCamera = NGUITools.FindCameraForLayer(targetLayer);
        if (camera == null || targetCamera == null)
        {
            return position;
        }
        Vector3 screen = camera.WorldToScreenPoint(position);
        screen.z = 0f;
        return targetCamera.ScreenToWorldPoint(screen);
    }

    /// <summary>
    /// A title wider than its label's line width moves left once, so its end can be read.
    /// </summary>
    public static void LabelTweenTitle(UILabel label)
    {
        float overflow = label.relativeSize.x * label.transform.localScale.x - label.lineWidth;
        if (label.lineWidth > 0 && overflow > 0)
        {
            TweenPosition.Begin(label.gameObject, overflow / 40f, label.transform.localPosition - new Vector3(overflow, 0f, 0f));
        }
    }
}
