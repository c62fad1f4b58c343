using UnityEngine;

/// <summary>
/// Closes the Popup whose dialog holds it, when clicked or when Close is called.
/// </summary>
public class PopupClose : MonoBehaviour
{
    private Popup _popupParent;

    public Popup popupParent
    {
        get
        {
            if (_popupParent == null)
            {
                _popupParent = NGUITools.FindInParents<Popup>(gameObject);
            }
            return _popupParent;
        }
    }

    public void Close()
    {
        if (popupParent != null)
        {
            popupParent.ClosePopup();
        }
    }

    void OnClick()
    {
        Close();
    }
}
