/*
 * Copies a named public field or property from one component to another by reflection, one way or
 * both ways, and converts the value to the target member's type. A ForwardOnceFlag on the same
 * GameObject picks which ForwardValue components copy only at startup. With no flag, every one
 * copies each frame; with an empty onceGroup, every one copies once; otherwise only the listed
 * ones copy once. Startup copies run in Awake and Start, and ongoing ones run in Update for
 * one-way links and LateUpdate for two-way links.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;

#region ForwardOnceFlag
[AddComponentMenu("System/Forward Once Flag")]
public class ForwardOnceFlag : MonoBehaviour {
	
	private class OnceData {
	};

	public string[] extraFields;
	public GameObject[] extraItems;

	OnceData _onceData = new OnceData();
	public List<ForwardValue> onceGroup = new List<ForwardValue>();
}
#endregion

#region ForwardValue
[AddComponentMenu("System/Forward Value")]
public class ForwardValue : MonoBehaviour {

	public MonoBehaviour source;
	public MonoBehaviour destination;

	public string sourceField;
	public string destinationField;

	public bool biDirectional;
	public bool doneWhenAwake;
	public bool doneWhenStart;

	public bool declaredOnly = true;

	object _sourceValue;
	object _destinationValue;

	delegate void SetPropertyValue(object value);

	/// <summary>
	/// The cached value is converted to the new value's type so Equals compares like with like. On
	/// a change, the value is pushed to the destination and recorded in both caches, so the
	/// destinationValue setter in the same pass sees no change and does not push it back.
	/// </summary>
	object sourceValue {
		set {
			if(value != null && !ChangeType(ref _sourceValue, value.GetType()))return;
			if(!object.Equals(_sourceValue, value)) {
				SetValue(destination, destinationField, value);
				_destinationValue = value;
				_sourceValue = value;
			}
		}
	}
	
	object destinationValue {
		set {
			if(value != null && !ChangeType(ref _destinationValue, value.GetType()))return;
			if(!object.Equals(_destinationValue, value)) {
				SetValue(source, sourceField, value);
				_sourceValue = value;
				_destinationValue = value;
			}
		}
	}

	bool _once {
		get {
			ForwardOnceFlag fof = GetComponent<ForwardOnceFlag>();
			return fof != null && (fof.onceGroup.Count == 0 || fof.onceGroup.Contains(this));
		}
	}

	/// <summary>
	/// True with no flag, or when the flag's group is non-empty and leaves this component out.
	/// </summary>
	bool _always {
		get {
			ForwardOnceFlag fof = GetComponent<ForwardOnceFlag>();
			return fof == null || (fof.onceGroup.Count != 0 && !fof.onceGroup.Contains(this));
		}
	}


	void Awake() {
		if(!doneWhenAwake)return;
		
		if(biDirectional) {
			// The source is read first and wins: after it is pushed, the destination reads back
			// the same value and nothing flows the other way.
			sourceValue = GetValue(source, sourceField);
			destinationValue = GetValue(destination, destinationField);
		}
		else
			SetValue(destination, destinationField, GetValue(source, sourceField));

		// Continuous components also repeat the copy in Start.
		doneWhenStart |= _always;
	}
	
	void Start() {
		// A once component with neither flag still copies here, since the skip needs doneWhenAwake
		// or _always to be true.
		if(!doneWhenStart && (_always || doneWhenAwake))return;

		if(biDirectional) {
			sourceValue = GetValue(source, sourceField);
			destinationValue = GetValue(destination, destinationField);
		}
		else
			SetValue(destination, destinationField, GetValue(source, sourceField));
	}
	
	void Update() {
			if (!biDirectional && _always)
				SetValue(destination, destinationField, GetValue(source, sourceField));
	}

	void LateUpdate() {
		if(biDirectional && _always) {
			sourceValue = GetValue(source, sourceField);
			destinationValue = GetValue(destination, destinationField);
		}
	}
	
	/// <summary>
	/// Looks for a public instance field first, then a property; returns null for a null object, a
	/// missing member, or a property named Item.
	/// </summary>
	object GetValue(object obj, string name) {
		if (obj == null) return null;
		FieldInfo fi = obj.GetType().GetField(name);
		if (fi != null) { return fi.GetValue(obj); }
		if (name == "Item") return null;
		PropertyInfo pi = obj.GetType().GetProperty(name);
		return pi == null ? null : pi.GetValue(obj, null);
	}
	
	void SetValue(object obj, string name, object value) {
		if (obj == null) return;
		FieldInfo fi = obj.GetType().GetField(name);
		if (fi != null) {
			if(!ChangeType(ref value, fi.FieldType))return;
			fi.SetValue(obj, value);
			return;
		}
		if (name == "Item") return;
		PropertyInfo pi = obj.GetType().GetProperty(name);
		if( pi == null || !ChangeType(ref value, pi.PropertyType))return;
		pi.SetValue(obj, value, null);
	}
	
	bool ChangeType(ref object value, Type conversionType) {
		// Texture and Texture2D values pass through unchanged in either direction. Other values go
		// through Convert.ChangeType, so an int 5 becomes 5f for a float field. A failed
		// conversion is logged and returns false, so the caller skips the assignment.
		if (value == null || value.GetType() == conversionType) return true;
		try {
			if(value.GetType().ToString() == "UnityEngine.Texture2D" || value.GetType().ToString() == "UnityEngine.Texture")
			{
				if(conversionType.ToString() == "UnityEngine.Texture2D" || conversionType.ToString() == "UnityEngine.Texture")
					return true;
			}

			value = Convert.ChangeType(value, conversionType);
			
			return true;
		} catch (Exception ex) {
            Singleton<LogManager>.instance.DebugLogError(this.gameObject + ":" + ex);
			return false;
		}
	}
};
#endregion
