/*
 * Holds announcement entries keyed by slot and loads each entry's atlas from a local asset bundle.
 * Assigning text to streamReader parses it and keeps only shown rows, under keys 0, 1, 2 and so
 * on. It then starts a chain of coroutines on StateUpdate that loads one bundle per run in key
 * order and sets isLoadFinish after the last. AddChannelInfo and the indexer give direct access to
 * entries. isLoadDownFinish restarts the whole chain once it has completed.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnnounceManager : StateManager<AnnounceManager>, ICollectionSingleton
{
    public class AnnounceDetail
    {
        public int AnnounceIndex;
        public string picName; //图片名
        public int GoToState;
        public int order;//显示公告的顺序
        public bool Show;//是否显示公告
        public string mine;
        private UIAtlas _atlas;

        public UIAtlas atlas
        {
            get
            {
                return _atlas;
            }
            set
            {
                _atlas = value;
            }
        }
    }


    Dictionary<int, AnnounceDetail> _AnnounceInfo = new Dictionary<int, AnnounceDetail>();
    /// <summary>
    /// Holds the request while a bundle is loading and is reset to null when it returns, so it is
    /// non-null only while a load is pending.
    /// </summary>
    public WWW wwwInfo = null;
    /// <summary>
    /// Key of the entry the loader works on next; it equals AnnounceCount once the chain has
    /// finished.
    /// </summary>
    public int _curLoadPicIndex = 0;
    public bool isLoadFinish = false;
    public int AnnounceIndex;
    public string picName;
    public int GoToState;
    public int order;
    public bool Show;
    public bool isLoadFromLocal;
    public void AddChannelInfo(int bySlot, int AnnounceIndex, string picName, int GoToState, int order, bool Show)
    {
        // An existing slot is updated in place; a new slot gets a fresh entry first.
        if (!_AnnounceInfo.ContainsKey(bySlot))
        {
            _AnnounceInfo[bySlot] = new AnnounceDetail();
        }

        _AnnounceInfo[bySlot].AnnounceIndex = AnnounceIndex;
        _AnnounceInfo[bySlot].picName = picName;
        _AnnounceInfo[bySlot].order = order;
        _AnnounceInfo[bySlot].Show = Show;
    }

    public void clear()
    {
        _AnnounceInfo.Clear();
    }

    public AnnounceDetail this[int bySlot]
    {
        get
        {
            return _AnnounceInfo.ContainsKey(bySlot) ? _AnnounceInfo[bySlot] : null;
        }
    }

    public List<int> slots
    {
        get
        {
            return new List<int>(_AnnounceInfo.Keys);
        }
    }

    public int AnnounceCount
    {
        get
        {
            return _AnnounceInfo.Count;
        }
    }

    public string streamReader
    {
        set
        {
            // The first line is skipped. Each following line is one comma-separated row (index,
            // picture name, state, a fourth column, show flag), read until the first empty line or
            // the end. Example: the row "5,pic,2,0,1" becomes a shown entry named pic.
            Dictionary<int, AnnounceDetail> _AnnounceInfoTo = new Dictionary<int, AnnounceDetail>();
            string[] temp = value.Split('\n');
            string[] temp2 = value.Split('\n');
            int B_AnnounceIndex = 0;
            int B_picName = 1;
            int B_GoToState = 2;
            int B_order = 3;
            int B_Show = 4;
            string[] picName = new string[temp.Length - 1];
            int index = 1;
            int j = 0;
            for (; index != temp.Length; index++)
            {

                if (temp[index] == null || temp[index] == string.Empty)
                {
                    break;
                }
                AnnounceDetail detail=new AnnounceDetail();
                temp2 = temp[index].Split(',');


                detail.AnnounceIndex = int.Parse(temp2[B_AnnounceIndex]);
                detail.picName = temp2[B_picName];
                picName[index-1] = detail.picName;
                detail.GoToState = int.Parse(temp2[B_GoToState]);
                // Order is a random number from 0 to 99, so the sort below shuffles the shown
                // entries.
                detail.order = UnityEngine.Random.Range(0, 100);
                detail.Show = int.Parse(temp2[B_Show]) == 1 ? true : false;
                detail.mine = "lalala";

                if (detail.Show)
                {
                    // Only shown rows are stored, under consecutive keys counted by j, so hidden
                    // rows leave no gaps.
                    _AnnounceInfoTo[j++] = detail;
                }
            }

            List<KeyValuePair<int, AnnounceDetail>> nodeList = new List<KeyValuePair<int, AnnounceDetail>>(_AnnounceInfoTo);
            nodeList.Sort((s1, s2) => { return s1.Value.order.CompareTo(s2.Value.order); });
            // Keys keep their values from the filter pass, so the loader, which looks up by key,
            // still walks keys 0 to Count-1.
            _AnnounceInfo.Clear();
            _curLoadPicIndex = 0;
            foreach (KeyValuePair<int, AnnounceDetail> node in nodeList)
            {
                _AnnounceInfo.Add(node.Key, node.Value);
            }

            // Starts the chain only when at least one entry is shown.
            if (_AnnounceInfo.Count > 0)
            {
                StateUpdate.instance.StartCoroutine(loadBundleAnnouncePic());
            }
        }
    }

    IEnumerator loadBundleAnnouncePic()
    {
        string url = null;
        string path = null;

        bool isInterNet = false;
        if (!Directory.Exists(Application.persistentDataPath + "/AnnounceUnity"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/AnnounceUnity");
        }

        // Reads only from the persistent data folder; the file name is the picture name with
        // ".unity3d" added.
        url = "file:///" + Application.persistentDataPath + "/AnnounceUnity/" + _AnnounceInfo[_curLoadPicIndex].picName + ".unity3d";

        path = Application.persistentDataPath + "/AnnounceUnity/" + _AnnounceInfo[_curLoadPicIndex].picName;

        using (WWW www = new WWW(url))
        {
            wwwInfo = www;
            yield return www;
            wwwInfo = null;

            if (www.error == null)
            {
                if (isInterNet == true)
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }

                    if (!File.Exists(path))
                    {
                        File.WriteAllBytes(path + ".unity3d", www.bytes);
                    }
                }

                AssetBundle bundle = www.assetBundle;
                AssetBundleRequest request = bundle.LoadAssetAsync(_AnnounceInfo[_curLoadPicIndex].picName, typeof(UIAtlas));

                _AnnounceInfo[_curLoadPicIndex].atlas = request.asset as UIAtlas;
                // Unloading with false frees the bundle but keeps the loaded atlas alive.
                bundle.Unload(false);

            }
            else
            {
                LoadFileError();
            }


            // A failed load still advances, so one bad file doesn't stop the remaining entries.
            _curLoadPicIndex += 1;

            if (_curLoadPicIndex >= _AnnounceInfo.Count)
            {
                isLoadFinish = true;
            }

            else
            {
                StateUpdate.instance.StartCoroutine(loadBundleAnnouncePic());
            }
        }


    }

    public string GetCurLoadPicName()
    {
        // Only valid while loads remain; once the index reaches the count, there is no such key
        // and the dictionary lookup throws.
        return _AnnounceInfo[_curLoadPicIndex].picName;
    }

    public bool isLoadDownFinish()
    {
        // Returns true once every entry has loaded, and at the same time rewinds the index and
        // starts the chain again.
        if (_curLoadPicIndex >= _AnnounceInfo.Count)
        {
            _curLoadPicIndex = 0;

            StateUpdate.instance.StartCoroutine(loadBundleAnnouncePic());
            return true;
        }
        return false;
    }

    void LoadFileError()
    {

    }
}
