/*
 * Reads and writes one member of a singleton through reflection, using two inspector strings: a
 * type name and a member name. The type, the object from the type's static public "instance"
 * property, and the member info are looked up on first use and then cached. A field is tried
 * before a property of the same name. Null writes are dropped, and so are writes whose value
 * cannot be converted to the member's type.
 */
using UnityEngine;
using System;
using System.Reflection;

[AddComponentMenu("System/Singleton Data")]
public class SingletonData : MonoBehaviour
{
	public string singletonName;
	public string dataField;
	
	private Type _singletonType;
	private object _singleton;
	private FieldInfo _dataFieldInfo;
	private PropertyInfo _dataPropertyInfo;
	
	private Type singletonType{
		get{
			if(_singletonType == null)
			{
				// A null result is not cached, so an unresolved name is retried on every access.
				_singletonType = Type.GetType(singletonName);
			}
			return _singletonType;
		}
	}
	
	private object singleton{
		get{
			if(singletonType == null) return null;
			if(_singleton == null)
			{
				System.Reflection.BindingFlags bindingFlags =
					BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy;
				_singleton = singletonType.GetProperty("instance", bindingFlags).GetValue(null, null);
			}
			return _singleton;
		}
	}
	
	private FieldInfo dataFieldInfo{
		get{
			if(singletonType == null || singleton == null) return null;
			if(_dataFieldInfo == null)
			{
				_dataFieldInfo = singletonType.GetField(dataField);
			}
			return _dataFieldInfo;
		}
	}
	
	private PropertyInfo dataPropertyInfo{
		get{
			// "Item" is the name C# gives indexers, which need arguments, so it is never read as a
			// plain property.
			if(singletonType == null || singleton == null || dataField == "Item") return null;
			if(_dataPropertyInfo == null)
			{
				_dataPropertyInfo = singletonType.GetProperty(dataField);
			}
			return _dataPropertyInfo;
		}
	}
	
	public object dataValue{
		get{
			if(singleton == null) return null;
			if(dataFieldInfo != null)
				return dataFieldInfo.GetValue(singleton);
			if(dataPropertyInfo != null && dataField != "Item")
				return dataPropertyInfo.GetValue(singleton, null);
			return null;
		}
		set{
			if(singleton == null || value == null) return;
			if(dataFieldInfo != null)
			{
				if(value.GetType() != dataFieldInfo.FieldType)
				{								
					try {
						// A string "5" written to an int member becomes 5; "abc" throws, and the
						// write is skipped.
						value = Convert.ChangeType(value, dataFieldInfo.FieldType);
						if(value == null) return;
					}
					catch(Exception)
					{
						return;
					}				
				}
				dataFieldInfo.SetValue(singleton, value);
			}
			else if(dataPropertyInfo != null && dataField != "Item")
			{
				if(value.GetType() != dataPropertyInfo.PropertyType)
				{
					try {
						value = Convert.ChangeType(value, dataPropertyInfo.PropertyType);
						if(value == null) return;
					}
					catch(Exception)
					{
						return;
					}				
				}
				dataPropertyInfo.SetValue(singleton, value, null);
			}
		}
	}
}
