/*
 * Stores items in groups, where each group key holds an ordered list and a key-to-item index,
 * alongside two per-group dictionaries of paging tasks. Check creates an empty group the first
 * time any key is used, so every accessor works on an unknown key and leaves that group behind.
 * Clearing a group also resets its paging tasks, while ResetDataInformation drops all groups and
 * tasks.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Untyped base, so list data of any item type can expose its paging task dictionaries and the
/// empty UpdateCurrentId hook.
/// </summary>
public abstract class FriendsBlogBaseData : BaseData
{
    public abstract Dictionary<object, CPagingTask> GetCTaskDic(object id);
    public abstract Dictionary<object, SPagingTask> GetSTaskDic(object id);

    public virtual void UpdateCurrentId(object t)
    {
    }
}

public class FriendsBlogBaseData<T> : FriendsBlogBaseData
{
    /// <summary>
    /// Holds one group. The list keeps display order, while the dictionary indexes only the items
    /// that were added with a key.
    /// </summary>
    private class BaseData
    {
        private List<T> _dataInformation;

        private Dictionary<object, T> _dic;

        public BaseData()
        {
            this._dataInformation = new List<T>();
            this._dic = new Dictionary<object, T>();
        }

        public void AddDic(object obj, T t)
        {
            // Dictionary.Add throws on a duplicate key, so callers check Contains first.
            this._dic.Add(obj, t);
        }

        public void UpdateDic(object obj, T t)
        {
            this._dic[obj] = t;
        }

        public bool Contains(object obj)
        {
            return this._dic.ContainsKey(obj);
        }

        public void AddDataInformation(T clas)
        {
            this._dataInformation.Add(clas);
        }

        public void AddDataInformationRange(List<T> cls)
        {
            this._dataInformation.AddRange(cls);
        }

        public void InsertDataInformationRange(List<T> cls)
        {
            this._dataInformation.InsertRange(0, cls);
        }

        public void InsertDataInformation(int index,T cls)
        {
            this._dataInformation.Insert(index, cls);
        }

        public void RemoveDataInformation(object obj)
        {
            // The item is found through the index, and List.Remove then removes its first equal
            // occurrence from the list.
            if(Contains(obj))
            {
                _dataInformation.Remove(GetDataInformationById(obj));
                _dic.Remove(obj);
            }
        }

		public void RemoveDataInformation(int index)
		{
            // Removing by index changes only the list; any dictionary entry for that item stays.
            this._dataInformation.RemoveAt(index);
		}

        public T GetDataInformation(int index)
        {
            // An out-of-range index returns default(T) instead of throwing.
            return 0 <= index && index < this._dataInformation.Count ? this._dataInformation[index] : default(T);
        }

        public T GetDataInformationById(object obj)
        {
            return _dic.ContainsKey(obj) ? _dic[obj] : default(T);
        }

        public List<T> GetDataInformationsRange(int index, int count)
        {
            // The count is capped at the number of items remaining after index.
            return this._dataInformation.GetRange(index, this._dataInformation.Count - index < count ? this._dataInformation.Count - index : count);
        }

        public List<T> GetDataInformations()
        {
            // Returns the stored list itself, so changes by the caller change the group.
            return this._dataInformation;
        }

        public void ClearDataInformation()
        {
            this._dataInformation.Clear();
            this._dic.Clear();
        }

        public int GetDataInformationCount()
        {
            return this._dataInformation.Count;
        }
    }

    private Dictionary<object, FriendsBlogBaseData<T>.BaseData> _BaseData;

    private Dictionary<object, CPagingTask> _C_TASKS;

    private Dictionary<object, SPagingTask> _S_TASKS;

    public FriendsBlogBaseData()
    {
        this._BaseData = new Dictionary<object, BaseData>();
        this._C_TASKS = new Dictionary<object, CPagingTask>();
        this._S_TASKS = new Dictionary<object, SPagingTask>();
    }

    private void Check(object obj)
    {
        if (!this._BaseData.ContainsKey(obj))
        {
            this._BaseData.Add(obj, new FriendsBlogBaseData<T>.BaseData());
        }
    }

    /// <summary>
    /// 添加数据信息
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="clas"></param>
    /// <param name="key"></param>
    /// <returns>返回值为是否在数据结构中找到该数据</returns>
    public bool AddDataInformation(object obj, T clas, object key = null)
    {
        Check(obj);
        // Without a key, the item is appended and not indexed, and the result is always true. With
        // a key that already exists, nothing is added and the result is false.
        if (key == null)
        {
            this._BaseData[obj].AddDataInformation(clas);//将数据添加到list中
            return true;
        }
        else
        {
            if (!this._BaseData[obj].Contains(key))//确认数据是否存在在字典中
            {
                this._BaseData[obj].AddDic(key, clas);//将数据添加到字典中,方便查询
                this._BaseData[obj].AddDataInformation(clas);//将数据添加到list中
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Adds or overwrites the dictionary entry only; the list is not touched. Returns whether the
    /// key was already present.
    /// </summary>
    public bool CheckContains(object obj, object key, T clas)
    {
        Check(obj);
        bool contain = _BaseData[obj].Contains(key);//以key唯一确定内容，如果有直接修改值，没有就添加到尾部
        if (!contain)
        {
            this._BaseData[obj].AddDic(key, clas);
        }
        else
        {
            this._BaseData[obj].UpdateDic(key, clas);
        }
        return contain;
    }

    public T GetDataInformationByObj(object obj, object key)
    {
        Check(obj);
        if (this._BaseData[obj].Contains(key))
        {
            return this._BaseData[obj].GetDataInformationById(key);
        }
        return default(T);
    }

    public void AddDataInformationRange(object obj,List<T> cls)
    {
        Check(obj);
        this._BaseData[obj].AddDataInformationRange(cls);
    }

    public void InsertDataInformationRange(object obj, List<T> cls)
    {
        Check(obj);
        this._BaseData[obj].InsertDataInformationRange(cls);
    }

    public void InsertDataInformation(object obj, int index, T cls)
    {
        Check(obj);
        this._BaseData[obj].InsertDataInformation(index, cls);
    }

    public T GetDataInformation(object obj, int index)
    {
        Check(obj);
        return this._BaseData[obj].GetDataInformation(index);
    }

    public List<T> GetDataInformationsRange(object obj, int index, int count)
    {
        Check(obj);
        return this._BaseData[obj].GetDataInformationsRange(index, count);
    }

    public List<T> GetDataInformations(object obj)
    {
        Check(obj);
        return this._BaseData[obj].GetDataInformations();
    }

    public void ClearDataInformation(object obj)
    {
        Check(obj);
        this._BaseData[obj].ClearDataInformation();
        // Paging for the cleared group starts over, so its next load begins again from the first
        // page.
        if (this._C_TASKS.ContainsKey(obj))
        {
            this._C_TASKS[obj].Reset();
        }
        if (this._S_TASKS.ContainsKey(obj))
        {
            this._S_TASKS[obj].Reset();
        }
    }

    public void ResetDataInformation()
    {
        // Unlike ClearDataInformation, this removes the groups and tasks themselves instead of
        // emptying or resetting them.
        _BaseData.Clear();
        _C_TASKS.Clear();
        _S_TASKS.Clear();
    }

    public int GetDataInformationCount(object obj)
    {
        Check(obj);
        return this._BaseData[obj].GetDataInformationCount();
    }

    public void RemoveDataInformation(object obj,object key)
    {
        Check(obj);
        this._BaseData[obj].RemoveDataInformation(key);
    }

    public void RemoveDataInformationByIndex(object obj, int index)
    {
        Check(obj);
        this._BaseData[obj].RemoveDataInformation(index);
    }

    public Dictionary<object, CPagingTask> GetCTaskDic()
    {
        // These overloads pass null, and the overrides ignore their argument and return the shared
        // dictionary.
        return GetCTaskDic(null);
    }

	public Dictionary<object,SPagingTask> GetSTaskDic()
	{
        return GetSTaskDic(null);
	}

    public override Dictionary<object, CPagingTask> GetCTaskDic(object obj)
    {
        return this._C_TASKS;
    }

    public override Dictionary<object, SPagingTask> GetSTaskDic(object obj)
    {
        return this._S_TASKS;
    }
}
