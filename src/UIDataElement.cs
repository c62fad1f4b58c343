/*
 * Copies one named member of the cell's data object into a field or property of a target component
 * each time the cell's element changes. The target member is looked up in Awake, and without it
 * the component never subscribes. The source member is looked up once from the first data object,
 * so every data object must have that shape. Values of a different type go through
 * Convert.ChangeType. A write happens only when the value differs from the last one, unless
 * ForceRefresh is set. With groupBy, a row whose value matches the row above is hidden instead.
 */
using UnityEngine;
using System;
using System.Reflection;

public class UIDataElement : MonoBehaviour
{
    [SerializeField]
    private UIDataCell          dataCell;

    [SerializeField]
    private MonoBehaviour       target;

    [SerializeField]
    private string              elementName;

    [SerializeField]
    private string              targetField;

    [SerializeField]
    private bool                groupBy;

    [SerializeField]
    private bool                ForceRefresh;

    /// <summary>
    /// Last source value written, kept unconverted and compared with Equals to skip repeated writes
    /// when a recycled cell shows an equal value.
    /// </summary>
    private object              element;
    private Type                elementType;
    private FieldInfo           elementFieldInfo;
    private PropertyInfo        elementPropertyInfo;
    /// <summary>
    /// Set after the first lookup even when it fails, so a missing source member is never searched
    /// for again.
    /// </summary>
    private bool                elementInited = false;
    private bool                needConvert = false;
    private Type                targetType;
    private FieldInfo           targetFieldInfo;
    private PropertyInfo        targetPropertyInfo;

    void Awake()
    {
        // target must be assigned here.
        if (OnTargetInited())
        {
            if (dataCell == null)
            {
                dataCell = NGUITools.FindInParents<UIDataCell>(gameObject);
            }

            if (dataCell != null)
            {
                dataCell.ELementChanging += HandleELementChanging;
            }
        }
    }

    private bool OnTargetInited()
    {
        Type type = target.GetType();

        // A public field takes precedence over a public property of the same name.
        targetFieldInfo = type.GetField(targetField);

        if (targetFieldInfo != null)
        {
            targetType = targetFieldInfo.FieldType;
        }
        else
        {
            targetPropertyInfo = type.GetProperty(targetField);

            if (targetPropertyInfo != null)
            {
                targetType = targetPropertyInfo.PropertyType;
            }
        }

        return targetType != null;
    }

    private bool OnElementInited(object data)
    {
        if (!elementInited)
        {
            InitElement(data);

            elementInited = true;
        }

        return elementType != null;
    }

    private void InitElement(object data)
    {
        Type type = data.GetType();

        elementFieldInfo = type.GetField(elementName);

        if (elementFieldInfo != null)
        {
            elementType = elementFieldInfo.FieldType;
        }
        else
        {
            elementPropertyInfo = type.GetProperty(elementName);

            if (elementPropertyInfo != null)
            {
                elementType = elementPropertyInfo.PropertyType;
            }
        }

        if (elementType != null)
        {
            // For example, an int source and a string target set needConvert, and each value is
            // passed through Convert.ChangeType; identical types are written as they are.
            needConvert = elementType != targetType;
        }
    }

    private void HandleELementChanging(object data)
    {
        if (enabled && OnElementInited(data))
        {
            object element = (elementFieldInfo != null) ? elementFieldInfo.GetValue(data) : elementPropertyInfo.GetValue(data, null);

            // A null value leaves the target unchanged, and so does a row grouped with the one
            // above.
            if (element != null && !GroupBy(element))
            {
                if (ForceRefresh || this.element == null || !this.element.Equals(element))
                {
                    object val = element;

                    if (needConvert)
                    {
                        val = Convert.ChangeType(element, targetType);
                    }

                    if (targetFieldInfo != null)
                    {
                        targetFieldInfo.SetValue(target, val);
                    }
                    else
                    {
                        targetPropertyInfo.SetValue(target, val, null);
                    }

                    this.element = element;
                }
            }
        }
    }

    private bool GroupBy(object element)
    {
        bool result = false;

        if (groupBy)
        {
            // The first row has no previous data, so it is never grouped and always stays visible.
            object data = dataCell.PreviousData();

            if (data != null)
            {
                object el = (elementFieldInfo != null) ? elementFieldInfo.GetValue(data) : elementPropertyInfo.GetValue(data, null);

                result = element.Equals(el);
            }

            // Hides the element by scaling it to zero rather than deactivating it, so it keeps
            // receiving events. UIDataEvent checks this scale before adding a collider.
            transform.localScale = (result ? Vector3.zero : Vector3.one);
        }

        return result;
    }
}
