/*
 * Holds a singleton table of T2 records keyed by T3. The table is filled from a network Message by
 * ParseMessage, or by assigning bytes to streamReader, which runs ParseCSVStreaming. Both parsers
 * build each record by reflection over T2's public fields, choose its key through indexerFieldID,
 * and ask the OnInformationHanlder hook whether to keep it. Reads by position go through keys, a
 * fresh copy of the dictionary's key order, and the typed and untyped interface methods share that
 * same lookup. Changes notify no one by themselves; AcceptChanges raises DataChanged.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public abstract class CollectionSingleton<T1, T2, T3> : Singleton<T1>, IDataCollection, ICollectionSingleton, IDataCollection<T2> where T1 : new() where T2 : class,new()
{
    private Action dataChanged;

    protected Dictionary<T3, T2> _informations = new Dictionary<T3, T2>();
    #region Implementation of IDataCollection
    object IDataCollection.GetDataValueAt(int index)
    {
        return GetDataValueAt(index);
    }

    object IDataCollection.GetLastDataValueAt(int lastIndex)
    {
        // Counts from the end. With 5 records, lastIndex 0 maps to position 4 and lastIndex 1 to
        // position 3; a lastIndex of 5 or more gives a negative index and null.
        int index = count - lastIndex - 1;
        return (index < 0) ? null : GetDataValueAt(index);
    }

    T2 IDataCollection<T2>.GetDataValueAt(int index)
    {
        return GetDataValueAt(index);
    }

    T2 IDataCollection<T2>.GetLastDataValueAt(int lastIndex)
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

    /// <summary>
    /// Subclasses may override these defaults: capacity equals count, selectIndex always reads -1
    /// and ignores writes, and FillData fills nothing and returns false.
    /// </summary>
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

    public T2 GetDataValueAt(int index)
    {
        // Only the upper bound is checked, so a position at or past count returns null. keys
        // builds a new list on every call, so each positional read copies every key.
        return index < keys.Count ? _informations[keys[index]] : null;
    }

    public T2 GetLastDataValueAt(int lastIndex)
    {
        int index = count - lastIndex - 1;
        return (index < 0) ? null : GetDataValueAt(index);
    }

    public T2 this[T3 index]
    {
        get
        {
            // A missing key gives null instead of throwing.
            return _informations.ContainsKey(index) ? _informations[index] : null;
        }
    }

    public virtual List<T3> keys
    {
        get
        {
            // Each call returns a new list in the dictionary's enumeration order, so callers can
            // change it without touching the table.
            return new List<T3>(_informations.Keys);
        }
    }

    public virtual int count
    {
        get
        {
            return _informations.Count;
        }
    }

    /// <summary>
    /// 0 makes the record's row number its key. Any other value n takes the n-th public field of T2
    /// (1-based, in GetFields order) and converts it to T3; for example, 2 uses the second field.
    /// </summary>
    protected abstract int indexerFieldID { get; }

    public byte[] streamReader
    {
        set
        {
            // Bytes are parsed only when the table is empty, so a second assignment is ignored
            // until Clear empties it.
            if (_informations.Count == 0)
            {
                ParseCSVStreaming(value);
            }
        }
    }
    #endregion

    #region Methods
    //false,不添加到information中
    protected virtual bool OnInformationHanlder(T2 information)
    {
        return true;
    }

    public void ParseMessage(Message message)
    {
        int count = 0;
        message.Pop(ref count);
        // The message holds the record count first, then every public field of every record in
        // GetFields order, so T2's field order must match the sender's.
        FieldInfo[] fields = typeof(T2).GetFields();
        for (int i = 0; i != count; ++i)
        {
            T2 information = new T2();
            foreach (FieldInfo field in fields)
            {
                // The field's current value goes into Pop, and whatever Pop leaves there is
                // written back into the field.
                object value = field.GetValue(information);
                message.Pop(ref value);
                field.SetValue(information, value);
            }

            // Row numbers start at 0 here but at 1 in ParseCSVStreaming. So when indexerFieldID is
            // 0, the same record gets a different key depending on its source.
            T3 index = (T3)Convert.ChangeType(indexerFieldID == 0 ? i : fields[indexerFieldID - 1].GetValue(information), typeof(T3));
            if (indexerFieldID == 0)
            {
                // If T2 has a public property named index, it also receives the row number.
                PropertyInfo property = typeof(T2).GetProperty("index");
                if (property != null)
                {
                    property.SetValue(information, i, null);
                }
            }
            // The hook runs before storing, so a rejected record never enters the table. A record
            // with a duplicate key overwrites the earlier one.
            if (OnInformationHanlder(information))
            {
                _informations[index] = information;
            }
        }
    }

    public void ParseCSVStreaming(byte[] streaming)
    {
        byte[] streamingBytes = streaming;

        int position = 0;

        // The layout read here is an Int32 record count, an Int32 header length, that many
        // one-byte header flags, and then the records.
        int recordCount = BytesReader.ReadInt32(streamingBytes, ref position);

        int typeHeaderLength = BytesReader.ReadInt32(streamingBytes, ref position);

        byte[] verticalHeadersFlags = new byte[typeHeaderLength];

        for (int i = 0; i < typeHeaderLength; i++)
        {
            verticalHeadersFlags[i] = BytesReader.ReadUInt8(streamingBytes, ref position);
        }

        for (int i = 1; i <= recordCount; i++)
        {
            T2 information = new T2();
            // A record for which readFields returns false is skipped but still uses up a row
            // number, so with indexerFieldID 0 the keys can have gaps.
            if (BytesReader.readFields(information, streamingBytes, ref position, verticalHeadersFlags, typeHeaderLength))
            {
                FieldInfo[] fieldInfos = typeof(T2).GetFields();
                T3 indexValue = (T3)Convert.ChangeType(indexerFieldID == 0 ? i : fieldInfos[indexerFieldID - 1].GetValue(information), typeof(T3));

                if (indexerFieldID == 0)
                {
                    PropertyInfo propertyInfo = typeof(T2).GetProperty("index");
                    if (propertyInfo != null)
                    {
                        propertyInfo.SetValue(information, i, null);
                    }
                }
                _informations[indexValue] = information;
                // Handler runs after insertion here, so it can already look the record up; a false
                // result takes the record out again.
                if (!OnInformationHanlder(information))
                {
                    _informations.Remove(indexValue);
                }
            }
        }
        // Runs once after every record has been read, whether or not any were kept.
        AllInformationHanlder();
    }

    protected virtual void AllInformationHanlder()
    {
    }


    public bool ContainsKey(T3 index)
    {
        return _informations.ContainsKey(index);
    }


    public void AddInformation(T3 index, T2 information)
    {
        // Adds or replaces without raising DataChanged; call AcceptChanges afterwards to notify
        // listeners.
        if (_informations.ContainsKey(index))
        {
            _informations[index] = information;
        }
        else
        {
            _informations.Add(index, information);
        }
    }


    public void Remove(T3 index)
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

    public void AcceptChanges()
    {
        if(DataChanged!=null)DataChanged();
    }
    #endregion
}
