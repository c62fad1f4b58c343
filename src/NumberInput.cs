/*
 * Opens the number-pad dialog through its NumberInputControl, either at a given layer or at the
 * default Notice layer.
 */
using UnityEngine;

public class NumberInput : BaseSystem<NumberInputControl>
{
    public NumberInput(NumberInputControl numberInputControl)
        : base(numberInputControl)
    {
    }
    public void PopNumberInputDlg(Vector3 pos,string layerName, NumberInputControl.BtnOkClick okCallBack = null, NumberInputControl.BtnDeleteClick deleteCallBack = null, NumberInputControl.BtnNumberClick numberClickCallBack = null)
    {
        control.ShowNumberInputDlg(pos,layerName, okCallBack, deleteCallBack, numberClickCallBack);
    }
    public void PopNumberInputDlg(Vector3 pos,NumberInputControl.BtnOkClick okCallBack = null, NumberInputControl.BtnDeleteClick deleteCallBack = null, NumberInputControl.BtnNumberClick numberClickCallBack = null)
    {
        // Notice is the same value the control falls back to when it is given an empty layer name.
        control.ShowNumberInputDlg(pos,"Notice", okCallBack, deleteCallBack, numberClickCallBack);
    }
}
