/*
 * Hides or shows its subtree from one member of a data cell's element. It listens to the cell's
 * ELementChanging and, on the first data object, finds a field, or else a property, named
 * elementName by reflection. On each later change, it converts a new non-null value to bool.
 * SetState then sets child widget alpha to 0 or 1 and enables or disables child colliders and
 * UIDataElement components.
 */
using System;
using System.Reflection;
using UnityEngine;

public class UIDataActive : MonoBehaviour
{
	[SerializeField]
	private UIDataCell dataCell;
	[SerializeField]
	private string elementName;
	private object element;
	private Type elementType;
	private FieldInfo elementFieldInfo;
	private PropertyInfo elementPropertyInfo;
	private bool elementInited;
	private UIWidget[] widgets;
	private Collider[] colliders;
	private UIDataElement[] dataElements;
	private bool isEnbled = true;
	private void Awake()
	{
		this.InitWidgets();
		if (this.dataCell == null)
		{
			this.dataCell = NGUITools.FindInParents<UIDataCell>(base.gameObject);
		}
		if (this.dataCell != null)
		{
			this.dataCell.ELementChanging = (Action<object>)Delegate.Combine(this.dataCell.ELementChanging, new Action<object>(this.HandleIndexChanging));
		}
	}
	private void InitWidgets()
	{
		this.widgets = base.GetComponentsInChildren<UIWidget>();
		this.colliders = base.GetComponentsInChildren<Collider>();
		this.dataElements = base.GetComponentsInChildren<UIDataElement>();
	}
	private bool OnElementInited(object data)
	{
		if (!this.elementInited)
		{
			this.InitElement(data);
			this.elementInited = true;
		}
		// elementInited is set after the first lookup whether or not it found anything, so if the
		// member is missing, values are never read and the lookup is not retried. Later data must
		// carry the same member as the first object.
		return this.elementType != null;
	}
	private void InitElement(object data)
	{
		Type type = data.GetType();
		this.elementFieldInfo = type.GetField(this.elementName);
		if (this.elementFieldInfo != null)
		{
			this.elementType = this.elementFieldInfo.FieldType;
		}
		else
		{
			this.elementPropertyInfo = type.GetProperty(this.elementName);
			if (this.elementPropertyInfo != null)
			{
				this.elementType = this.elementPropertyInfo.PropertyType;
			}
		}
	}
	private void HandleIndexChanging(object data)
	{
		if (this.OnElementInited(data))
		{
			object value = (this.elementFieldInfo != null) ? this.elementFieldInfo.GetValue(data) : this.elementPropertyInfo.GetValue(data, null);
			// Null and repeated values are ignored; Convert.ToBoolean treats nonzero numbers as
			// true.
			if (value != null && (this.element == null || !this.element.Equals(value)))
			{
				this.SetState(Convert.ToBoolean(value));
				this.element = value;
			}
		}
	}
	private void SetState(bool state)
	{
		// isEnbled starts true, so a first true value changes nothing.
		if (this.isEnbled == state)
		{
			return;
		}
		if (!state)
		{
			// Widgets are re-collected on hiding, so ones added since Awake are hidden too;
			// colliders and data elements stay as they were found in Awake.
			this.widgets = base.GetComponentsInChildren<UIWidget>();
		}
		for (int i = 0; i < this.widgets.Length; i++)
		{
			UIWidget widget = this.widgets[i];
			widget.alpha = ((!state) ? 0 : 1);
		}
		for (int i = 0; i < this.colliders.Length; i++)
		{
			Collider collider = this.colliders[i];
			collider.enabled = state;
		}
		for (int i = 0; i < this.dataElements.Length; i++)
		{
			UIDataElement dataElement = this.dataElements[i];
			dataElement.enabled = state;
		}
		this.isEnbled = state;
	}
}
