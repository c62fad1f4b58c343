/*
 * Shows exactly the child object whose position matches an integer read from a named member of the
 * cell's data, and deactivates the others. The member is looked up once from the first data object
 * and cached. Values that are not int go through Convert.ChangeType. The switch runs only when the
 * value differs from the last one handled.
 */
using UnityEngine;
using System;
using System.Reflection;

public class UIDataSwitch : MonoBehaviour
{
    [SerializeField]
    private UIDataCell      dataCell;

    [SerializeField]
    private string          elementName;

    [SerializeField]
    private GameObject[]    switchs;

    private object          element;
    private Type            elementType;
    private FieldInfo       elementFieldInfo;
    private PropertyInfo    elementPropertyInfo;
    private bool            elementInited        = false;
    private bool            needConvert          = false;

    /// <summary>
    /// The data value is always used as an int index into switchs.
    /// </summary>
    private readonly Type targetType = typeof(int);

    private UIWidget[]      widgets;
    private Collider[]      colliders;

    void Awake()
    {
        if (dataCell == null)
        {
            dataCell = NGUITools.FindInParents<UIDataCell>(gameObject);
        }

        if (dataCell != null)
        {
            dataCell.ELementChanging += HandleIndexChanging;
        }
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
            needConvert = elementType != targetType;
        }
    }

    private void HandleIndexChanging(object data)
    {
        if (enabled && OnElementInited(data))
        {
            object element = (elementFieldInfo != null) ? elementFieldInfo.GetValue(data) : elementPropertyInfo.GetValue(data, null);
            if (element != null)
            {
                if (this.element == null || !this.element.Equals(element))
                {
                    // For example, a value of 2 with three switches activates only switchs[2]. A
                    // value of 5, or any negative value, deactivates all of them.
                    int v = needConvert ? 0 : (int)element;
                    if (needConvert)
                    {
                        v = (int)Convert.ChangeType(element, targetType);
                    }

                    for (int i = 0; i < switchs.Length; i++)
                    {
                        // SetActive is called only when the state actually changes.
                        if (switchs[i].activeSelf != (v == i))
                        {
                            switchs[i].SetActive(v == i);
                        }
                    }

                    // Stored unconverted, so an equal value on a recycled cell skips the loop.
                    this.element = element;
                }
            }
        }
    }
}
