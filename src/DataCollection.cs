/*
 * Base classes for indexable data sources that raise DataChanged when AcceptChanges is called.
 * DataCollection gives default answers through virtual members: a count of -1, default values, no
 * fill and no selection. Both the typed and untyped interface getters forward to GetDataValueAt.
 * DataCollectionL supplies a list for storage and overrides count and the indexer.
 */
using System;
using System.Collections.Generic;

public abstract class DataCollection<T> : IDataCollection, IDataCollection<T>
{

    private Action dataChanged;

    object IDataCollection.GetDataValueAt(int index)
    {
        return GetDataValueAt(index);
    }

    object IDataCollection.GetLastDataValueAt(int lastIndex)
    {
        // Index from the end: with a count of 5, lastIndex 0 gives 4, and lastIndex 5 gives -1,
        // which returns default.
        int index = count - lastIndex - 1;
        return index < 0 ? default(T) : GetDataValueAt(index);
    }

    T IDataCollection<T>.GetDataValueAt(int index)
    {
        return GetDataValueAt(index);
    }

    T IDataCollection<T>.GetLastDataValueAt(int lastIndex)
    {
        int index = count - lastIndex - 1;
        return index < 0 ? default(T) : GetDataValueAt(index);
    }

    /// <summary>
    /// 数据改变后Event
    /// </summary>
    public Action DataChanged { get { return this.dataChanged; } set { this.dataChanged = value; } }

    /// <summary>
    /// 修改的索引返回的值
    /// </summary>
    public virtual T GetDataValueAt(int index)
    {
        return default(T);
    }

    /// <summary>
    /// 数据的个数
    /// </summary>
    public virtual int count
    {
        // -1 marks a collection that does not report a size. With it, GetLastDataValueAt always
        // returns default.
        get { return -1; }
    }

    /// <summary>
    /// 改变生效
    /// </summary>
    public void AcceptChanges()
    {
        //处理自己
        if (DataChanged != null)
        {
            DataChanged();
        }
    }

    /// <summary>
    /// FillData returns false by default, and subclasses that load data override it.
    /// </summary>
    public virtual bool FillData()
    {
        return false;
    }

    /// <summary>
    /// 数据的容量
    /// </summary>
    public virtual int capacity
    {
        get { return count; }
    }

    /// <summary>
    /// 数据当前选择的
    /// </summary>
    public virtual int selectIndex
    {
        // -1 means nothing is selected. Assignments are ignored unless a subclass overrides this.
        get { return -1; }
        set { }
    }
}

public abstract class DataCollectionL<T> : DataCollection<T>
{
    protected List<T> _infomation = new List<T>();

    public void AddInformation(T val)
    {
        _infomation.Add(val);
    }

    public override int count
    {
        get { return _infomation.Count; }
    }

    public override T GetDataValueAt(int index)
    {
        // An index at or past the end returns default instead of throwing.
        return _infomation.Count > 0 ? (index < _infomation.Count ? _infomation[index] : default(T)) : default(T);
    }

    public void Clear()
    {
        _infomation.Clear();
    }

    public void Remove(int index)
    {
        // Indices at or past the end are ignored.
        if (index < _infomation.Count)
        {
            _infomation.RemoveAt(index);
        }
    }
}
