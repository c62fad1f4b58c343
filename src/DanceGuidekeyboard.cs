/*
 * Guide keyboard: a space press does the usual handling, then raises IsPass.
 */
using MyJSON;
using UnityEngine;

public class DanceGuidekeyboard : DanceKeyboard
{
    protected override void OnSpaceClick(GameObject key)
    {
        base.OnSpaceClick(key);
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.IsPass);
    }
}
