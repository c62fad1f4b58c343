/*
 * Non-singleton keyed record collection: T1 records stored under T2 keys, read by key or by
 * position in the key order. AcceptChanges runs the BeforeAcceptChanges hook first and then raises
 * DataChanged. Adding, removing or clearing never notifies by itself.
 */
using System.Collections.Generic;
using System;

public abstract class DataCollection<T1, T2> : IDataCollection, IDataCollection<T1> where T1 : class,new()
{
    private Action dataChanged;
    protected Dictionary<T2, T1> _informations = new Dictionary<T2, T1>();

    #region Implementation of IDataCollection
    object IDataCollection.GetDataValueAt(int index)
    {
        return GetDataValueAt(index);
    }

    object IDataCollection.GetLastDataValueAt(int lastIndex)
    {
        // With 3 records, lastIndex 0 maps to position 2, and lastIndex 3 maps to -1, which
        // returns null.
        int index = count - lastIndex - 1;
        return (index < 0) ? null : GetDataValueAt(index);
    }

    T1 IDataCollection<T1>.GetDataValueAt(int index)
    {
        return GetDataValueAt(index);
    }

    T1 IDataCollection<T1>.GetLastDataValueAt(int lastIndex)
    {
        int index = count - lastIndex - 1;
        return (index < 0) ? null : GetDataValueAt(index);
    }

    #endregion

    /*-------------------interface implemented-------------------*/
    #region Properties

    #region Implementation of IDataCollection
    public Action DataChanged
    {
        get { return dataChanged; }
        set { dataChanged = value; }
    }

    public virtual int capacity
    {
        get { return count; }
    }

    public virtual int selectIndex
    {
        get { return -1; }
        set { }
    }

    public virtual bool FillData()
    {
        return false;
    }
    #endregion
    public T1 GetDataValueAt(int index)
    {
        // A position at or past count returns null, and each call copies the whole key list
        // through keys.
        return index < keys.Count ? _informations[keys[index]] : null;
    }
    public T1 GetLastDataValueAt(int lastIndex)
    {
        int index = count - lastIndex - 1;
        return (index < 0) ? null : GetDataValueAt(index);
    }
    public T1 this[T2 index]
    {
        get
        {
            // A missing key gives null instead of an exception.
            return _informations.ContainsKey(index) ? _informations[index] : null;
        }
    }

    public virtual List<T2> keys
    {
        get
        {
            return new List<T2>(_informations.Keys);
        }
    }

    public virtual int count
    {
        get
        {
            return _informations.Count;
        }
    }
    #endregion

    #region Methods

    public bool ContainsKey(T2 index)
    {
        return _informations.ContainsKey(index);
    }


    public void AddInformation(T2 index, T1 information)
    {
        if (_informations.ContainsKey(index))
        {
            // Replaces an existing record or adds a new one, without raising DataChanged.
            _informations[index] = information;
        }
        else
        {
            _informations.Add(index, information);
        }
    }

    public void Remove(T2 index)
    {
        _informations.Remove(index);
    }

    public void RemoveAt(int pos)
    {
        // pos is a position in the current keys order, not a key.
        _informations.Remove(keys[pos]);
    }

    public virtual void Clear()
    {
        _informations.Clear();
    }

    protected virtual void BeforeAcceptChanges()
    {
    }

    public void AcceptChanges()
    {
        // The hook runs first, so subclasses can adjust data before DataChanged listeners run.
        BeforeAcceptChanges();
        if (DataChanged!=null)DataChanged();
    }
    #endregion
}
