/*
 * File helpers for downloaded content: they build download folders under VersionConfig's base
 * path, write and read whole files as bytes or ASCII text, save a texture as a JPEG to the device
 * gallery, check and unpack zip and gzip data, and compare a file with an MD5 string. Most readers
 * swallow exceptions and return a marker instead: -1, an empty string, null or false. Unzip runs
 * on a background thread and reports through callbacks, deleting the archive only after every
 * entry is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;

public class WebFileUtil
{
    public delegate void OnCommonSucess();
    public delegate void OnCommonSucessBytes(List<byte> content);

    public delegate void OnProcessing(float percent, int speed);
    public delegate void OnCommonFailure(string url, string msg);

    public delegate void OnCommonCallback();

    /// <summary>
    /// Folder names end in a slash so they concatenate directly; e.g. GetDownloadConfigTabelsDir
    /// returns the base path followed by Download/ConfigTabels/.
    /// </summary>
    public const string DownloadFileName = "Download/";
    public const string ConfigTabels = "ConfigTabels/";
    public const string Res = "BD/";
    public const string APK = "APK/";

    /// <summary>
    /// 获取配置表下载到的目录
    /// </summary>
    public static string GetDownloadConfigTabelsDir()
    {
        return VersionConfig.GetBasePath() + DownloadFileName + ConfigTabels;
    }

    /// <summary>
    /// 获取高清图片下载到的的目录
    /// </summary>
    public static string GetDownloadResDir()
    {
        return VersionConfig.GetBasePath() + Res;
    }

    /// <summary>
    /// 获取下载应用包的目录
    /// </summary>
    public static string GetDownloadPackageDir()
    {
        return VersionConfig.GetBasePath() + DownloadFileName + APK;
    }

    /// <summary>
    /// 保存文件
    /// </summary>
    /// <param name="picByte">数据</param>
    /// <param name="Path">保存路径名称</param>
    public static void SaveBytesToFile(Byte[] picByte, string Path, int length = 0)
    {
        //写入文件
        FileStream FileStream = new FileStream(Path, FileMode.Create);
        // A length of 0 means the whole array; FileMode.Create replaces any existing file at Path.
        FileStream.Write(picByte, 0, length == 0 ? picByte.Length : length);
        FileStream.Close();
    }

    public static void SaveIntToFile(int ver, string path)
    {
        // Stored as ASCII decimal text, e.g. 42 becomes the two bytes of "42", which
        // ReadIntFromFile parses back.
        string strContent = ver.ToString();
        Byte[] picByte = System.Text.Encoding.ASCII.GetBytes(strContent);
        FileStream FileStream = new FileStream(path, FileMode.Create);
        FileStream.Write(picByte, 0, picByte.Length);
        FileStream.Close();
    }

    public static void SavaStringToFile(string content, string path)
    {
        Byte[] picByte = System.Text.Encoding.ASCII.GetBytes(content);
        FileStream FileStream = new FileStream(path, FileMode.Create);
        FileStream.Write(picByte, 0, picByte.Length);
        FileStream.Close();
    }

    public static void SaveTextureToFile(Texture2D texture2D)
    {
        byte[] tyb = texture2D.EncodeToJPG();
        System.DateTime currentTime = new System.DateTime();
        currentTime = System.DateTime.Now;
        // Numbers are not zero-padded, so day 5 at 9:03:07 gives image5937.jpg.
        string filename = string.Format("image{0}{1}{2}{3}.jpg", currentTime.Day, currentTime.Hour, currentTime.Minute, currentTime.Second);
        string path = Application.persistentDataPath;
        // Only Android and iPhone write anything; on other platforms the encoded JPEG is dropped.
        if (Application.platform == RuntimePlatform.Android)
        {
            path = "/sdcard/DCIM/PELNORIX";

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            path = path + "/" + filename;

            File.WriteAllBytes(path, tyb);

            string[] changedPaths = new string[1];
            changedPaths[0] = path;
            // The gallery does not list a new file until the media scanner sees it, hence the scan
            // after writing.
            ScanFile(changedPaths);
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iPhone the image goes into persistentDataPath instead.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            path = path + "/" + filename;
            SaveBytesToFile(tyb, path);

            Debug.LogError("1111" + path);

            Debug.LogError(Directory.Exists(path));
        }
    }

    /// <summary>
    /// 刷新手机相册视图，安卓平台
    /// </summary>
    private static void ScanFile(string[] path)
    {
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject javaObject = new AndroidJavaObject(
            "android.media.MediaScannerConnection", new object[] { jo, null });
        // Calls the static MediaScannerConnection.scanFile with the current activity as context,
        // the paths, and no MIME types or completion listener.
        javaObject.CallStatic("scanFile", new object[] { jo, path, null, null });
    }

    public static void AppendStringToFile(string content, string path)
    {
        Byte[] picByte = System.Text.Encoding.ASCII.GetBytes(content);
        // FileMode.Append creates the file when it is missing and writes after any existing
        // content.
        FileStream FileStream = new FileStream(path, FileMode.Append);
        FileStream.Write(picByte, 0, picByte.Length);
        FileStream.Close();
    }

    public static int ReadIntFromFile(string fileName)
    {
        try
        {
            string content = ReadStringFromFile(fileName);
            // A missing file gives an empty string from ReadStringFromFile, which int.Parse
            // rejects, so the result is -1 as for any non-number.
            return int.Parse(content);
        }
        catch
        {
            return -1;
        }
    }

    public static string ReadStringFromFile(string fileFullName)
    {
        try
        {
            // Any failure to open or read yields an empty string; bytes are decoded as ASCII.
            using (FileStream fs = new FileStream(fileFullName, FileMode.Open))
            {
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, (int)fs.Length);
                return System.Text.Encoding.ASCII.GetString(bytes);
            }
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    public static byte[] ReadBytesFromFile(string fileFullName)
    {
        try
        {
            using (FileStream fs = new FileStream(fileFullName, FileMode.Open))
            {
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, (int)fs.Length);
                return bytes;
            }
        }
        catch (Exception)
        {
            // Null signals a file that could not be opened or read.
            return null;
        }
    }

    public static bool CanUnzip(string fromDir)
    {
        // Opening happens outside the try, so a missing file throws to the caller instead of
        // returning false.
        FileStream fs = new FileStream(fromDir, FileMode.Open, FileAccess.Read);
        BinaryReader br = new BinaryReader(fs);
        // Stays one space if no byte can be read, and the comparison needs both bytes, so files
        // shorter than two bytes give false.
        var str = " ";
        try
        {
            var FirstVerCode = br.ReadByte().ToString();
            str = FirstVerCode;
            var SecondVerCode = br.ReadByte();
            str += SecondVerCode;
        }
        catch (Exception)
        {
            
        }
        finally
        {
            br.Close();
            fs.Close();
        }
        // Compares the decimal text of the two bytes, joined together, with a fixed string.
        if (str == "8075")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static long GetUnzipSize(string fromDir)
    {
        try
        {
            // Sums the uncompressed size of every entry; e.g. entries of 100 and 250 bytes give
            // 350, and any read error gives -1.
            long bufferSizes = 0;
            var readZipFile = new ICSharpCode.SharpZipLib.Zip.ZipFile(fromDir);
            foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry entry in readZipFile)
            {
                bufferSizes += entry.Size;
            }
            readZipFile.Close();
            return bufferSizes;
        }
        catch (Exception)
        {
            return -1;
        }
    }

    /// <summary>
    /// 解压gz压缩过的byte消息
    /// </summary>
    /// <param name="bytes"></param>
    /// <returns></returns>
    public static Byte[] UnzipBytes(byte[] bytes)
    {
        try
        {
            using (var msin = new MemoryStream(bytes))
            {
                using (var gin = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(msin))
                {
                    using (var msout = new MemoryStream())
                    {
                        // Copies the decompressed stream in 4096-byte chunks until Read returns 0;
                        // corrupt data is logged and gives null.
                        int count = 0;
                        var data = new byte[4096];
                        while ((count = gin.Read(data, 0, data.Length)) != 0)
                        {
                            msout.Write(data, 0, count);
                        }
                        var outData = msout.ToArray();
                        return outData;
                    }
                }
            }
        }
        catch (Exception)
        {
            Singleton<LogManager>.instance.DebugLog("UnzipBytes Error");
            return null;
        }
    }

    //解压一个压缩文件到指定目录
    public static Thread Unzip(string fromDir, string toDir, OnCommonSucess onSucess, OnCommonFailure onFailure, OnProcessing onProcessing)
    {
        float progress = 0;
        // Everything runs on a background thread, so onProcessing, onSucess and onFailure are
        // called on that thread, not on Unity's main thread.
        Thread thread = new Thread(() =>
        {
            try
            {
                if (!Directory.Exists(toDir)) //目录不存在则创建.
                {
                    Directory.CreateDirectory(toDir);
                }

                // The total uncompressed size is read up front with ZipFile so that progress can
                // be expressed as a fraction.
                long bufferSizes = 0;
                var readZipFile = new ICSharpCode.SharpZipLib.Zip.ZipFile(fromDir);
                foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry entry in readZipFile)
                {
                    bufferSizes += entry.Size;
                }
                readZipFile.Close();

                //解压文件
                using (var orgstrm = File.OpenRead(fromDir))
                {
                    using (var stream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(orgstrm))
                    {
                        ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry;
                        while ((theEntry = stream.GetNextEntry()) != null)
                        {
                            // Entries whose resolved path is not strictly inside toDir, such as
                            // names that lead outside with ../, are skipped.
                            if (!IsPathUnderDir(toDir, toDir + theEntry.Name))
                            {
                                continue;
                            }
                            string directoryName = Path.GetDirectoryName(theEntry.Name);
                            string fileName = Path.GetFileName(theEntry.Name);

                            // create directory
                            if (directoryName.Length > 0)
                            {
                                // toDir is joined by plain concatenation, so it must end with a
                                // separator; e.g. out/ plus a/b.txt gives out/a/b.txt.
                                Directory.CreateDirectory(toDir + directoryName);
                            }

                            // Entries that name only a directory have an empty file name and
                            // produce no file.
                            if (fileName != String.Empty)
                            {
                                using (FileStream streamWriter = File.Create(toDir + theEntry.Name))
                                {

                                    int size = 1024;
                                    int len2 = 0;
                                    byte[] data = new byte[1024];
                                    while (true)
                                    {
                                        size = stream.Read(data, 0, data.Length);
                                        if (size > 0)
                                        {
                                            len2 += size;
                                            streamWriter.Write(data, 0, size);

                                            // Each chunk adds its share of the total; e.g. a
                                            // 1024-byte chunk out of 4096 bytes of uncompressed
                                            // content adds 0.25. The speed argument is always 0.
                                            progress += ((float)((float)(size) / (float)(bufferSizes)));

                                            if (onProcessing != null)
                                            {
                                                onProcessing(progress, 0);
                                            }
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The archive is deleted only after all entries were written; on an exception it
                // stays, and onFailure receives fromDir and the message.
                if (File.Exists(fromDir)) //删除zip文件
                {
                    File.Delete(fromDir);
                }
                if (onSucess != null)
                {
                    onSucess();
                }
            }
            catch (Exception e)
            {
                Singleton<LogManager>.instance.DebugLogException(e);
                if (onFailure != null)
                {
                    onFailure(fromDir, e.Message);
                }
            }
        });
        // Background threads do not keep the process alive; the returned Thread lets the caller
        // track or join it.
        thread.IsBackground = true;
        thread.Start();
        return thread;
    }

    private static bool IsPathUnderDir(string baseDir, string path)
    {
        // Both paths are resolved to full form first, and the strict length check rejects toDir
        // itself; e.g. base /d/out/ with entry ../x resolves to /d/x and fails.
        string root = Path.GetFullPath(baseDir);
        string full = Path.GetFullPath(path);
        return full.Length > root.Length && full.StartsWith(root, StringComparison.Ordinal);
    }

    public static bool CheckMD5(string filename, string base_md5)
    {
        try
        {
            // Only a sample is hashed: the whole file when it is below 1024 bytes, otherwise its
            // first 512 and last 512 bytes combined.
            FileStream file = File.OpenRead(filename);
            Byte[] fileMaxM = new Byte[1024];
            if (file.Length < 1024)    //文件小于1K
            {
                fileMaxM = new Byte[file.Length];
                file.Read(fileMaxM, 0, fileMaxM.Length);    //读取文件头信息
            }
            else
            {
                fileMaxM = new Byte[1024];
                file.Read(fileMaxM, 0, 512);            //读取文件头信息
                file.Seek(-512, SeekOrigin.End);        //读取文件尾信息,
                file.Read(fileMaxM, 512, 512);
            }
            file.Close();

            MD5CryptoServiceProvider md5Provider = new MD5CryptoServiceProvider();
            Byte[] hash = md5Provider.ComputeHash(fileMaxM);
            string md5 = "";
            for (int i = 0; i < hash.Length; i++)
            {
                // Each byte becomes two uppercase hex digits, e.g. 10 becomes 0A, and the
                // comparison with base_md5 is case-sensitive.
                string bt = hash[i].ToString("X");
                if (bt.Length == 1)
                {
                    bt = "0" + bt;
                }
                md5 += bt;
            }

            //计算出MD5后和MD5码文件里的比较
            Singleton<LogManager>.instance.DebugLog("md5 --> " + md5);
            Singleton<LogManager>.instance.DebugLog("orig md5 --> " + base_md5);
            if (md5 == base_md5)
            {
                return true;
            }
            else
                return false;
        }
        catch (Exception E)
        {
            // Any error, such as a missing file, is logged and counted as a mismatch.
            Singleton<LogManager>.instance.DebugLogError(E);
            return false;
        }

    }



}
