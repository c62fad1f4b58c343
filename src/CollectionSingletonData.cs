/*
 * Unity component that reads or writes one member of one record in a collection singleton, with
 * everything found by reflection. The type named by collectionSingletonName and its static
 * instance are looked up on first use and cached. Assigning index then finds the matching Item
 * indexer and the field or property named by dataField, and dataValue uses those to get or set. A
 * dataField of "Indexer" stands for the whole record.
 */
using System.Reflection;
using System;
using UnityEngine;

[AddComponentMenu("System/Collection Singleton Data")]
public class CollectionSingletonData : MonoBehaviour
{
    public string collectionSingletonName;
    public string dataField;

    private object _index = null;
    private Type _collectionSingletonType = null;
    private object _collectionSingleton = null;
    private PropertyInfo _indexerInfo = null;
    private FieldInfo _dataFieldInfo = null;
    private PropertyInfo _dataPropertyInfo = null;

    private Type collectionSingletonType
    {
        get
        {
            if (_collectionSingletonType == null)
            {
                // Type.GetType returns null for an unknown name, and the members below then do
                // nothing or return null. A null result is looked up again on the next access.
                _collectionSingletonType = Type.GetType(collectionSingletonName);
            }
            return _collectionSingletonType;
        }
    }

    private object collectionSingleton
    {
        get
        {
            if (collectionSingletonType == null)
            {
                return null;
            }
            if (_collectionSingleton == null)
            {
                // FlattenHierarchy lets a public static instance declared on a base class be
                // found.
                _collectionSingleton = collectionSingletonType.GetProperty("instance",
                    BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy).GetValue(null, null);
            }
            return _collectionSingleton;
        }
    }

    public object index
    {
        set
        {
            if (collectionSingletonType == null || collectionSingleton == null)
            {
                return;
            }
            // The reflection lookups are redone only when the index changes. A null index keeps
            // the old lookups but clears _index.
            if (value != null && !object.Equals(_index, value))
            {
                // The indexer is matched by the runtime type of value, so that type must equal the
                // key type exactly. For example, an int index against a long-keyed collection
                // finds no indexer, and dataValue stays null.
                _indexerInfo = collectionSingletonType.GetProperty("Item", new Type[] { value.GetType() });
                Type dataType = _indexerInfo == null ? null : _indexerInfo.PropertyType;
                _dataFieldInfo = dataType == null ? null : dataType.GetField(dataField);
                // A field takes precedence over a property of the same name, and "Item" is never
                // looked up as a property.
                _dataPropertyInfo = (dataType == null || _dataFieldInfo != null || dataField == "Item") ? null : dataType.GetProperty(dataField);
            }
            _index = value;
        }
    }

    public object dataValue
    {
        get
        {
            if (_index == null || _indexerInfo == null)
            {
                return null;
            }
            object dataObject = _indexerInfo.GetValue(collectionSingleton, new object[] { _index });
            // Returns the whole record for "Indexer", otherwise the field, otherwise the property;
            // returns null when the record is missing.
            return dataObject == null ? null :
                (dataField == "Indexer" ? dataObject :
                (_dataFieldInfo == null ? ((_dataPropertyInfo == null || dataField == "Item") ? null : _dataPropertyInfo.GetValue(dataObject, null)) : _dataFieldInfo.GetValue(dataObject)));
        }
        set
        {
            if (_index == null || _indexerInfo == null || value == null)
            {
                return;
            }
            object dataObject = _indexerInfo.GetValue(collectionSingleton, new object[] { _index });
            // Only records that already exist can be changed or replaced; a key with no record
            // makes the setter do nothing.
            if (dataObject == null)
            {
                return;
            }
            if (dataField == "Indexer") // replace data
            {
                collectionSingletonType.GetMethod("AddInformation", new Type[] { _index.GetType(), _indexerInfo.PropertyType }).Invoke(collectionSingleton, new object[] { _index, value });
            }
            if (_dataFieldInfo != null)
            {
                if (value.GetType() != _dataFieldInfo.FieldType)
                {
                    // A value of another type is converted first; for example, the string "5"
                    // becomes 5 for an int field.
                    value = Convert.ChangeType(value, _dataFieldInfo.FieldType);
                    if (value == null)
                    {
                        return;
                    }
                }
                _dataFieldInfo.SetValue(dataObject, value);
            }
            else if (_dataPropertyInfo != null && dataField != "Item")
            {
                if (value.GetType() != _dataPropertyInfo.PropertyType)
                {
                    value = Convert.ChangeType(value, _dataPropertyInfo.PropertyType);
                    if (value == null)
                    {
                        return;
                    }
                }
                _dataPropertyInfo.SetValue(dataObject, value, null);
            }
        }
    }
}
