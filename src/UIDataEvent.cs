/*
 * Forwards input on a widget to its cell's data view, using a configured message that can carry
 * the current value of a target member as a suffix. With checkbox set, it switches check and
 * no-check widgets whenever the cell's index changes or the view signals a selection, by comparing
 * the cell index with the view's SelectIndex. With attachCollider set, it adds a widget collider
 * at the end of the frame after each index change, unless the object is scaled to zero. Its
 * presence on the cell's own object stops the cell from forwarding input with an empty message.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Reflection;

public class UIDataEvent : MonoBehaviour
{
    [SerializeField]
    private UIDataCell  dataCell;

    [SerializeField]
    private MonoBehaviour target;

    [SerializeField]
    private string      targetField;

    [SerializeField]
    private string      message;

    [SerializeField]
    private bool        attachCollider;

    [SerializeField]
    private bool        checkbox;

    [SerializeField]
    private bool        dynamicMessage;

    [SerializeField]
    private UISprite    checkSprite;

    [SerializeField]
    private UIWidget[]  checkWidgets;

    [SerializeField]
    private UIWidget[]  noCheckWidgets;

    private bool        isStarted    = false;
    private bool        isChecked    = false;

    void Awake()
    {
        if (dataCell == null)
        {
            dataCell = NGUITools.FindInParents<UIDataCell>(gameObject);
        }

        if (dataCell != null)
        {
            // The cell hands its ViewSelected listeners to the view only when it attaches, so this
            // subscription reaches the view from the cell's next attach onward.
            if (checkbox)
            {
                dataCell.IndexChanged  += HandleViewSelected;
                dataCell.ViewSelected += HandleViewSelected;
            }

            if (attachCollider)
            {
                dataCell.IndexChanged += AttachCollider;
            }
        }
    }

    void OnPress(bool pressed)
    {
        if (!enabled)
        {
            return;
        }

        dataCell.OnItemPress(pressed, message);
    }

    void OnClick()
    {
        if (!enabled)
        {
            return;
        }

        // The suffix is used only when a target, a member name and dynamicMessage are all set. For
        // example, message "buy" and a member value of 3 send "buy_3".
        if (target != null && !string.IsNullOrEmpty(targetField) && dynamicMessage)
        {
            Type type = target.GetType();
            FieldInfo fieldInfo = type.GetField(targetField);
            PropertyInfo propertyInfo = null;

            if (fieldInfo == null)
            {
                propertyInfo = type.GetProperty(targetField);
            }

            string dynMessage = string.Empty;
                
            if (fieldInfo != null)
            {
                // The member's value must be non-null here.
                dynMessage = fieldInfo.GetValue(target).ToString();
            }
            else
            {
                dynMessage = propertyInfo.GetValue(target, null).ToString();
            }

            dataCell.OnItemClick(message + "_" + dynMessage);
        }
        else
        {
            dataCell.OnItemClick(message);
        }
    }    
    
    /// <summary>
    /// Public entry point that sends the plain message, without the enabled check or a suffix.
    /// </summary>
    public void OnItemClick()
    {
        dataCell.OnItemClick(message);
    }

    void OnSelect(bool isSelected)
    {
        if (!enabled)
        {
            return;
        }

        dataCell.OnItemSelect(isSelected, message);
    }

    void HandleViewSelected()
    {
        // Cells that the view no longer lists keep their last state.
        if (dataCell.IsValidData())
        {
            SetState(dataCell.DataView != null && dataCell.CellIndex == dataCell.DataView.SelectIndex);
        }
    }

    void SetState(bool state)
    {
        float val = state ? 1.0f : 0.0f;

        // The first call sets alpha at once; later calls fade over 0.2 s, and only when the state
        // flips.
        if (!isStarted)
        {
            if (checkSprite != null)
            {
                checkSprite.alpha = val;
            }

            isStarted = true;
        }
        else if (isChecked != state)
        {
            if (checkSprite != null)
            {
                TweenAlpha.Begin(checkSprite.gameObject, 0.2f, val);
            }
        }

        // Both widget arrays must be non-null. Colliders are toggled on inactive children too, so
        // faded-out widgets cannot be hit.
        for (int i = 0; i < checkWidgets.Length; i++)
        {
            checkWidgets[i].alpha = val;

            BoxCollider[] boxColliders = checkWidgets[i].GetComponentsInChildren<BoxCollider>(true);

            for (int j = 0; j < boxColliders.Length; j++)
            {
                boxColliders[j].enabled = state;
            }
        }

        float un_val = state ? 0.0f : 1.0f;

        for (int i = 0; i < noCheckWidgets.Length; i++)
        {
            noCheckWidgets[i].alpha = un_val;

            BoxCollider[] boxColliders = noCheckWidgets[i].GetComponentsInChildren<BoxCollider>(true);

            for (int j = 0; j < boxColliders.Length; j++)
            {
                boxColliders[j].enabled = !state;
            }
        }

        isChecked = state;
    }

    void AttachCollider()
    {
        StartCoroutine(ColliderLateUpdate());
    }

    private IEnumerator ColliderLateUpdate()
    {
        // Waits until the frame's index change has been applied, including any grouping scale set
        // by UIDataElement.
        yield return new WaitForEndOfFrame();

        // Objects hidden by zero scale get no collider.
        if (transform.localScale.x > 0f && transform.localScale.y > 0f)
        {
            NGUITools.AddWidgetCollider(gameObject);
        }
    }
}
