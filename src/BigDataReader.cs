/*
 * Serves resource bytes out of packed data files by name. init builds one name-to-entry map. It
 * first loads the index supplied by the Android side through BaseUtil, then scans the outer asset
 * root for BD<n>.dat files and reads each one's index in ascending numeric order. Every entry goes
 * into the same dictionary, so a name found in a later file replaces the earlier entry, and
 * higher-numbered outer files win over lower ones and over the Android index. GetBuffer then looks
 * a name up and reads its bytes either through Java or from the stream kept open for that data
 * file.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class BigDataReader {

    /// <summary>
    /// Tells where one data file's bytes are read from. Android-side entries go through Java; other
    /// entries go through the FileStream opened for their file, which every entry of that file
    /// shares.
    /// </summary>
    class FileReader {
        public bool               isAndroid;
        public FileStream         fs;
    }
    
    /// <summary>
    /// One index entry. offset is used with the shared stream, while fName and offsetEx are what
    /// the Android read receives. Its name hides System.IO.FileInfo inside this class, which is why
    /// the directory scan spells out the full type name.
    /// </summary>
    class FileInfo {
        public FileReader dataFileHandler;
        public uint    offset;
        public uint    size;
        public string  fName;
        public uint    offsetEx;
    }
    
    /// <summary>
    /// Keyed by the name stored in the index and filled only by readBigDataIndexFromBuffer.
    /// </summary>
    Dictionary<string, FileInfo> _fileMap;
    
    readonly string BIG_DATA_FILENAME_PREFIX = "BD";
    readonly string INNER_BIG_DATA_FILENAME = "BD0";
    readonly string BIG_DATA_EXT = ".dat";
    /// <summary>
    /// Java class used both to fetch the Android index and to read entry bytes on Android.
    /// </summary>
    AndroidJavaClass _baseUtil = new AndroidJavaClass("com.unity3d.util.BaseUtil");

    /// <summary>
    /// Must run before GetBuffer, which uses the map created here; on the Android path it always
    /// returns true.
    /// </summary>
    public bool init()
    {
        Singleton<LogManager>.instance.DebugLog("BigDataReader init");
        _fileMap = new Dictionary<string, FileInfo>();
        return openBigDatas(searchBigDatas());
    }

    public byte[] GetBuffer(string resPath)
    {
        Singleton<LogManager>.instance.DebugLog("BigDataReader GetBuffer:" + resPath + "   mapCount:" + _fileMap.Count);
        // Only the lookup key is lower-cased, so a request matches just those index names that
        // were stored in lower case.
        resPath = resPath.ToLower();

        if (_fileMap.ContainsKey(resPath))
        {
            FileInfo fi = _fileMap[resPath];
            byte[] buf = null;
            Singleton<LogManager>.instance.DebugLog("BigDataReader GetBuffer fi.dataFileHandler.isAndroid:"+fi.dataFileHandler.isAndroid);
            if(fi.dataFileHandler.isAndroid)
            {
                Singleton<LogManager>.instance.DebugLog("call ReadBigDataAndroid");
                buf = _baseUtil.CallStatic<byte[]>("ReadBigDataAndroid", (int)fi.offsetEx, (int)fi.size, fi.fName);
            }
            else
            {
                FileStream fs = fi.dataFileHandler.fs;
                buf = new byte[fi.size];
                // Seeking before every read is needed because all entries from one data file share
                // one stream position.
                fs.Seek(fi.offset, SeekOrigin.Begin);
                fs.Read(buf, 0, (int)fi.size);
            }
            return buf;
        }
        else
        {
            // A missing name logs an error and the caller gets null.
            Debug.LogError("null");
        }

        return null;
    }

    List<string> searchBigDatas()
    {
        return searchBigDatasCommon();
    }
    
    bool openBigDatas(List<string> fileList)
    {
        // Reads the Android index first, then the outer files in the order given.
        return openBigDataAndroid(fileList);
    }

    List<string> searchBigDatasCommon()
    {
        Singleton<LogManager>.instance.DebugLog("searchBigDatasCommon");
        List<string> fList = new List<string>();
        string path = GetOuterPath();
        if (Directory.Exists(path))
        {
            List<int> numberList = new List<int>();

            DirectoryInfo dirInfo = new DirectoryInfo(path);
            if (dirInfo != null)
            {
                System.IO.FileInfo[] files = dirInfo.GetFiles();
                foreach (System.IO.FileInfo info in files)
                {
                    // Matches names such as BD3.dat or BD12.dat and captures the number.
                    Match m = Regex.Match(info.Name, @"^BD(\d+).dat$");
                    if (m.Success)
                    {
                        numberList.Add(int.Parse(m.Groups[1].ToString()));
                    }
                }

                // Sorting the numbers rather than the names keeps numeric order: BD10, BD2 and BD3
                // give 2, 3, 10, so BD10.dat is read last and its entries win.
                numberList.Sort();
                for (int i = 0; i < numberList.Count; i++)
                {
                    // Paths are rebuilt from the prefix and number by plain concatenation, so
                    // GetOuterPath must already end with a separator.
                    fList.Add(path + BIG_DATA_FILENAME_PREFIX + numberList[i].ToString() + ".dat");
                }
            }
        }

        return fList;
    }

    /// <summary>
    /// Reads the BD0.dat index from the streaming assets folder and then each outer file, returning
    /// false if any of them throws.
    /// </summary>
    bool openBigDatasCommon(List<string> fileList)
    {
        Singleton<LogManager>.instance.DebugLog("openBigDatasCommon Begin");
        string innerPath = GetInnerPath() + INNER_BIG_DATA_FILENAME + BIG_DATA_EXT;
        Singleton<LogManager>.instance.DebugLog("openBigDatasCommon GetInnerPath():"+GetInnerPath());
        try
        {
            readOneBigData(innerPath);
            for (int i = 0; i < fileList.Count; i++)
            {
                readOneBigData(fileList[i]);
            }
        }
        catch (System.Exception e)
        {
            Singleton<LogManager>.instance.DebugLog("openBigDatasCommon Error");
            Debug.LogError(e.Message);
            return false;
        }

        return true;
    }
    
    bool openBigDataAndroid(List<string> fileList)
    {
        Singleton<LogManager>.instance.DebugLog("openBigDataAndroid");
        readOneBigDataAndroid();

        for (int i = 0; i < fileList.Count; i++) {
            readOneBigData (fileList[i]);
        }
        return true;
    }
    
    
    void readOneBigDataAndroid()
    {
        Singleton<LogManager>.instance.DebugLog("readOneBigDataAndroid");
        Singleton<LogManager>.instance.DebugLog("call GetBigDataIndexAndroid");
        byte[] idxBuf = null;
        bool isZero = false;
		isZero = true;
		// isZero is always true when passed; the SDK level comes from AndroidPlatform.
		idxBuf = _baseUtil.CallStatic<byte[]>("GetBigDataIndexAndroid", Singleton<AndroidPlatform>.instance.androidSDK, isZero);
        Singleton<LogManager>.instance.DebugLog("idxBuf："+idxBuf);
        FileReader fr = new FileReader();
        // This reader has no stream, so its entries can only be read through ReadBigDataAndroid.
        fr.isAndroid = true;
        readBigDataIndexFromBuffer(idxBuf,fr);
    }
    
    void readOneBigData(string bdName)
    {
        Singleton<LogManager>.instance.DebugLog("readOneBigData Begin");
        try
        {
            // The stream is not closed here because the FileReader keeps it for later GetBuffer
            // reads of this file's entries.
            FileStream fs = new FileStream(bdName, FileMode.Open,FileAccess.Read);
            byte[] lenBuf = new byte[4];
            // File layout: a four-byte length, then an index of that many bytes. Entry offsets are
            // measured from the start of the file.
            fs.Read(lenBuf, 0, 4);
            int pos = 0;
            int len = BytesReader.ReadInt32(lenBuf, ref pos);
            byte[] idxBuf = new byte[len];
            fs.Read(idxBuf, 0, len);

            FileReader fr = new FileReader();
            fr.isAndroid = false;
            fr.fs = fs;
            readBigDataIndexFromBuffer(idxBuf,fr);
        }
        catch (IOException e)
        {
            Singleton<LogManager>.instance.DebugLog("readOneBigData Error"+e.StackTrace);
            Debug.LogError(e.Message);
        }
    }
    
    void readBigDataIndexFromBuffer(byte[] idxBuf,FileReader fr)
    {
        Singleton<LogManager>.instance.DebugLog("readBigDataIndexFromBuffer");
        
        int pos = 0;
        // Index layout: a count, then for each entry the name key, offset, size, Android file name
        // and Android offset, read in that order.
        uint count = BytesReader.ReadUInt32(idxBuf, ref pos);
        for (uint i=0; i<count; ++i)
        {
            FileInfo fi = new FileInfo();
            string fName = BytesReader.ReadString(idxBuf, ref pos);
            fi.dataFileHandler = fr;
            fi.offset = BytesReader.ReadUInt32(idxBuf, ref pos);
            fi.size = BytesReader.ReadUInt32(idxBuf, ref pos);

            fi.fName = BytesReader.ReadString(idxBuf, ref pos);
            fi.offsetEx = BytesReader.ReadUInt32(idxBuf, ref pos);

            // Assignment rather than Add lets a duplicate name overwrite the earlier entry instead
            // of throwing.
            _fileMap[fName] = fi;
        }
    }

    string GetInnerPath()
    {
        return Application.streamingAssetsPath + "/";
    }

    string GetOuterPath()
    {
        return VersionConfig.GetBigDataAssetRoot();
    }
    
}
