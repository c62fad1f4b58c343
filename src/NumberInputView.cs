/*
 * Number-pad view that places itself under the Prompt object and reports each button press to
 * NumberInputControl as a game event.
 */
using System.Collections.Generic;
using UnityEngine;

public class NumberInputView : BaseView
{



    [SerializeField]
    private UIButtonMessage[] numberTriggerGroup;


    private void Awake()
    {
        foreach (var item in numberTriggerGroup)
        {
            // Every number button raises the number event with the whole array and the pressed
            // button, which the control turns into an index.
            item.onSubmit += OnFlowerClicked;
            item.isOpenInterval = false;
        }

        // An object tagged Prompt must exist, because the view is parented under it with zero
        // position and unit scale.
        GameObject promptObj = GameObject.FindWithTag("Prompt");

        TransCache.parent = promptObj.transform;
        TransCache.localPosition = Vector3.zero;
        TransCache.localScale = Vector3.one;

        // Raised only after the view is parented and placed, so the control's SetPos and SetLayer
        // act on a view that is already in place.
        GameEventControl.instance.TriggerEvent(GameEvent.NUMBERINPUT_VIEW_OPEN, this);
    }

    public void SetPos(Vector3 vec)
    {
        TransCache.localPosition = vec;
    }
    private void OnDestroy()
    {
        // The view removes itself from PopupMask before announcing that it has closed.
        PopupMask.instance.Remove(transform);
        GameEventControl.instance.TriggerEvent(GameEvent.NUMBERINPUT_VIEW_CLOSE);
    }

    private void OnFlowerClicked(UIButtonMessage numberTrigger)
    {
        GameEventControl.instance.TriggerEvent(GameEvent.NUMBERINPUT_VIEW_NUMBERCLICK, numberTriggerGroup, numberTrigger);
    }

    private void OnDeleteClick()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.NUMBERINPUT_VIEW_DELETE);

    }
    private void OnOkClick()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.NUMBERINPUT_VIEW_OKCLICK);
    }

    public void SetLayer(string layerName)
    {
        CommonUtil.ChangeLayer(TransCache, layerName);
    }

}
