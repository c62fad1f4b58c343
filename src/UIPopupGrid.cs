/*
 * Turns child colliders into a popup's selectable items and reports which one is clicked. While
 * enabled it is UICamera's generic event handler, so clicks reach OnClick. OnClick reports the
 * pressed item, or null for presses outside both the items and the canvas, and then closes the
 * popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupGrid : MonoBehaviour
{
    private List<GameObject> itemGroup = new List<GameObject>();

    public GameObject[] group;

    [SerializeField]
    private GameObject canvas;

    private PopupClose popupClose;

    public System.Action<GameObject> ItemSelected;

    private void Awake()
    {
        popupClose = GetComponent<PopupClose>();

        // Passing true includes inactive children; the canvas is excluded so pressing it is never
        // treated as an item.
        Collider[] componentsInChildren = GetComponentsInChildren<Collider>(true);
        foreach (Collider boxCollider in componentsInChildren)
        {
            if(boxCollider.gameObject != canvas)
                itemGroup.Add(boxCollider.gameObject);
        }
    }

    private void OnEnable()
    {
        UICamera.genericEventHandler = base.gameObject;
    }

    private void OnDisable()
    {
        // Clears the handler only if no other object has taken it since.
        if (UICamera.genericEventHandler == base.gameObject)
        {
            UICamera.genericEventHandler = null;
        }
    }

    private void OnClick()
    {
        GameObject currentSelect = UICamera.currentTouch.pressed;
        if (currentSelect != null)
        {
            if (itemGroup.Contains(currentSelect))
            {
                OnItemSelect(currentSelect);
            }
            else if (currentSelect != canvas)
            {
                // A press on the canvas reports nothing but still closes the popup.
                OnItemSelect(null);
            }
            if (popupClose != null) popupClose.Close();
        }
    }

    private void OnItemSelect(GameObject selection)
    {
        if (ItemSelected != null)
        {
            ItemSelected(selection);
        }
    }
}
