/*
 * Creates handlers from a type name by reflection. GetHandller builds a new, uncached instance
 * from the executing assembly on every call. GetSingletonHandller looks in the assembly that holds
 * InstructionHandller and caches the instance under its name, so later calls return the same
 * object. handllerNames is rebuilt on each new cache entry; ClearHandllerDic empties the cache but
 * leaves that list as it was.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 通过方法的反射机制创建多个不同的实例
/// </summary>
public class HandllerFactory<T> where T : class
{
	//保存已创建的实例，key为类名
	private Dictionary<string, T> handllerDic;
    
	public HandllerFactory()
	{
		handllerDic = new Dictionary<string, T>();
	}

	private List<string> _handllerNames;
	public List<string> handllerNames
	{
		get{
			if (_handllerNames == null)
				_handllerNames = new List<string>(handllerDic.Keys);
			return _handllerNames;
		}
	}

	/// <summary>
	/// 不保存引用的创建方式
	/// </summary>
	public T GetHandller(string handllerName, string preFix = "")
	{
		Assembly asm = Assembly.GetExecutingAssembly();
		// CreateInstance takes a full type name, so preFix must supply any namespace. A type that
		// is not found gives null, which fails the type check, so null is returned.
		Object o = asm.CreateInstance(preFix + handllerName);

		if (o is T)
		{
			T t = (T)o;
			return t;
		}
		else {
			return null;
		}
	}

	/// <summary>
	/// 保存引用的创建方式
	/// </summary>
	public T GetSingletonHandller(string handllerName, string preFix = "")
	{
		// The cache key is handllerName alone, without preFix, so the same name with two prefixes
		// returns the first instance.
		if (handllerDic.ContainsKey(handllerName))
		{
            Singleton<LogManager>.instance.DebugLog("NewPlayerGuide: " + handllerDic[handllerName].ToString() + " is created");
			return handllerDic[handllerName];
		}

		Assembly asm = typeof(InstructionHandller).Assembly;
        Object o = asm.CreateInstance(preFix + handllerName);

		if (o is T)
		{
			T t = (T)o;
			handllerDic.Add(handllerName, t);
			// Rebuilding the snapshot keeps handllerNames in step with the cache after each new
			// entry.
			_handllerNames = new List<string>(handllerDic.Keys);
			Singleton<LogManager>.instance.DebugLog("NewPlayerGuide: " + t.ToString() + " is created");
			return t;
		}
		else {
			return null;
		}
	}

	/// <summary>
	/// 清除保存的引用
	/// </summary>
	public void ClearHandllerDic()
	{
		handllerDic.Clear();
	}
}
