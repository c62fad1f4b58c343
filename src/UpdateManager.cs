using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls what is added with AddLateUpdate once in this frame's late update, lower order first; the
/// same function added again in a frame is called once. It places itself on first use.
/// </summary>
public class UpdateManager : MonoBehaviour
{
    public delegate void OnUpdate(float delta);

    private class Entry
    {
        public MonoBehaviour mb;
        public int order;
        public OnUpdate func;
    }

    private static UpdateManager mInstance;
    private List<Entry> mLate = new List<Entry>();

    public static void AddLateUpdate(MonoBehaviour mb, int updateOrder, OnUpdate func)
    {
        if (mInstance == null)
        {
            GameObject go = new GameObject("UpdateManager");
            DontDestroyOnLoad(go);
            mInstance = go.AddComponent<UpdateManager>();
        }
        foreach (Entry e in mInstance.mLate)
        {
            if (e.func == func)
            {
                return;
            }
        }
        Entry entry = new Entry();
        entry.mb = mb;
        entry.order = updateOrder;
        entry.func = func;
        mInstance.mLate.Add(entry);
    }

    void LateUpdate()
    {
        List<Entry> due = mLate;
        mLate = new List<Entry>();
        due.Sort(delegate (Entry a, Entry b) { return a.order.CompareTo(b.order); });
        foreach (Entry e in due)
        {
            if (e.mb != null)
            {
                e.func(Time.deltaTime);
            }
        }
    }
}
