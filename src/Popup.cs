using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A dialog made on Open from its resource, as a child of this object, and put on PopupMask. A
/// param given to Open goes to the dialog's ForwardDataBehaviours. The dialog's PopupClose (or
/// ClosePopup) takes it down again; with autoClose, so does a click on the mask while it is on top.
/// </summary>
public class Popup : MonoBehaviour
{
    /// <summary>
    /// Where the scene keeps its dialogs; the popup mask is made there.
    /// </summary>
    public static GameObject popupParent;

    public bool autoClose = true;
    public Action<GameObject> PopupFinished;
    public Action<GameObject> CloseFinished;
    /// <summary>
    /// Called once the dialog is gone.
    /// </summary>
    public Action UnloadFinished;

    [SerializeField]
    private Resource _resource;
    private GameObject _dialog;
    private bool _loading;

    /// <summary>
    /// The dialog's template: the Resource on this object, added if there is none.
    /// </summary>
    public Resource resource
    {
        get
        {
            if (_resource == null)
            {
                _resource = GetComponent<Resource>();
                if (_resource == null)
                {
                    _resource = gameObject.AddComponent<Resource>();
                }
            }
            return _resource;
        }
    }

    /// <summary>
    /// The open dialog, or null.
    /// </summary>
    public GameObject dialog { get { return _dialog; } }

    public void Open(string param = null)
    {
        if (_dialog != null || _loading)
        {
            return;
        }
        if (resource.dynamicLoading)
        {
            StartCoroutine(LoadAndShow(param));
        }
        else
        {
            Show(resource.resource as GameObject, param);
        }
    }

    IEnumerator LoadAndShow(string param)
    {
        _loading = true;
        Resource.Bundle bundle = resource.bundle;
        while (!bundle.isDone)
        {
            yield return null;
        }
        _loading = false;
        Show(bundle.resource, param);
    }

    void Show(GameObject asset, string param)
    {
        if (asset == null)
        {
            return;
        }
        _dialog = Resource.LoadGameObject(asset, gameObject, true);
        if (param != null)
        {
            foreach (ForwardDataBehaviour forward in _dialog.GetComponentsInChildren<ForwardDataBehaviour>(true))
            {
                forward.ForwardData(param);
            }
        }
        PopupMask.instance.Add(_dialog.transform);
        PopupMask.MaskSelected += OnMaskSelected;
        PopupMask.popupCount++;
        if (PopupFinished != null)
        {
            PopupFinished(_dialog);
        }
    }

    public void ClosePopup()
    {
        if (_dialog == null)
        {
            return;
        }
        GameObject go = _dialog;
        _dialog = null;
        PopupMask.MaskSelected -= OnMaskSelected;
        PopupMask.instance.Remove(go.transform);
        PopupMask.popupCount--;
        Destroy(go);
        if (resource.dynamicLoading)
        {
            resource.UnloadBundle();
        }
        if (CloseFinished != null)
        {
            CloseFinished(go);
        }
        if (UnloadFinished != null)
        {
            UnloadFinished();
        }
    }

    void OnMaskSelected()
    {
        if (autoClose && _dialog != null && PopupMask.instance.top == _dialog.transform)
        {
            ClosePopup();
        }
    }

    void OnDestroy()
    {
        PopupMask.MaskSelected -= OnMaskSelected;
    }
}
