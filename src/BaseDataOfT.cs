/*
 * Caches values of T by long id, each stamped with Time.fixedTime when stored. ReqInformation
 * first drops entries older than GetExpireTime. On a cache hit it raises the subclass's message
 * event with the id on the next frame; otherwise it calls OnMsgReq to fetch the value. Subclasses
 * supply the event and the fetch, and may change the expiry.
 */
using System.Collections.Generic;

public abstract class BaseData<T> : BaseData
{
    //               时间 , 数据
    protected Dictionary<long,KeyValuePair<float , T>> _inforDic = new Dictionary<long, KeyValuePair<float, T>>();
    protected abstract GameEvent GetMsgTriggerEvent();
    protected abstract void OnMsgReq(long id);

    protected System.Collections.IEnumerator TriggerEventInNextFrame(GameEvent evt, params object[] param)
    {
        yield return 1; // wait for 1 frame
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(evt, param);
    }

    public virtual T GetInformation(long id)
    {
        // Returns default(T) for an unknown id, so a miss and a stored default look the same.
        return _inforDic.ContainsKey(id) ? _inforDic[id].Value : default(T);
    }

    public virtual void AddInformation(long id, T info)
    {
        // Replacing an entry also resets its age.
        _inforDic[id] = new KeyValuePair<float, T>(UnityEngine.Time.fixedTime, info);
    }

    public virtual void ReqInformation(long id)
    {
        CheckDetailsOutOfDate();
        if (_inforDic.ContainsKey(id))
        {
            // The hit is reported through a coroutine on GameMainControl, so the event arrives
            // after the caller has returned.
            SingletonBehaviour<GameMainControl>.instance.StartCoroutine(TriggerEventInNextFrame(GetMsgTriggerEvent(), id));
        }
        else
            OnMsgReq(id);
    }

    public virtual void RemoveInformation(long id)
    {
        if (_inforDic.ContainsKey(id))
            _inforDic.Remove(id);
    }

    protected virtual void CheckDetailsOutOfDate()
    {
        float nowTime = UnityEngine.Time.fixedTime;
        List<long> needDelDatas = new List<long>();
        foreach (KeyValuePair<long, KeyValuePair<float, T>> item in _inforDic)
        {
            // An entry expires once its age reaches the limit. For example, with a limit of 60, an
            // entry stored at 10 is dropped at 70.
            if (nowTime - item.Value.Key >= GetExpireTime())
                needDelDatas.Add(item.Key);
        }
        // Expired keys are collected first because removing from a Dictionary while enumerating it
        // throws.
        foreach (long item in needDelDatas)
        {
            _inforDic.Remove(item);
        }
    }

    protected virtual float GetExpireTime()
    {
        return Singleton<GlobalManager>.instance.CacheExpireTime;
    }

    public virtual void Reset()
    {
    }
}
