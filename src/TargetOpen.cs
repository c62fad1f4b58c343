/*
 * Popup toggle built on NGUI. While open, it holds UICamera.genericEventHandler and so receives
 * copies of every press and click. A press or click on a registered child item is forwarded to
 * that item's UIDataEvent, and then the popup closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetOpen : MonoBehaviour {

    [SerializeField]
    private GameObject m_go;

    List<GameObject> itemGroup = new List<GameObject>();

	void Awake () {
        // Inactive children are included. m_go itself is excluded even if it has a UIDataEvent.
        var hasClicked = GetComponentsInChildren<UIDataEvent>(true);
        foreach (var item in hasClicked)
        {
            if (item.gameObject != m_go)
            {
                itemGroup.Add(item.gameObject);
            }
        }
	}

    void OnPress()
    {
        var current = UICamera.currentTouch.pressed;
        if (current != null && itemGroup.Contains(current))
        {
            // Every member of itemGroup came from a UIDataEvent component, so GetComponent finds
            // one.
            current.GetComponent<UIDataEvent>().OnItemClick();
        }

        Close();
    }

    void OnClick()
    {
        var current = UICamera.currentTouch.pressed;
        if (current != null && itemGroup.Contains(current))
        {
            current.GetComponent<UIDataEvent>().OnItemClick();
        }
        Close();
    }

    bool show = true;
    /// <summary>
    /// Alternates on each call. The first call shows m_go and takes the handler, and the next hides
    /// m_go and releases the handler only if this object still holds it.
    /// </summary>
    public void Open()
    {
        if (show)
        {
            UICamera.genericEventHandler = this.gameObject;
        }else
        {
            if(UICamera.genericEventHandler == this.gameObject)
            {
                UICamera.genericEventHandler = null;
            }    
        }
            

        m_go.SetActive(show);
        show = !show;
    }

    public void Close()
    {
      
        // Released only when this object still holds it, so another object that took it in the
        // meantime keeps it.
        if(UICamera.genericEventHandler == this.gameObject)
        {
            UICamera.genericEventHandler = null;
        }
        m_go.SetActive(false);
        show = true;
    }


}
