/*
 * Checks once whether a seven-day gift is in a given state.
 */
using UnityEngine;

public class SevenGiftConditionListener : IConditionListenr
{
    private ListenerInitCallBack initCallBack;
    bool result;

    public void StartListen(string param, ListenerInitCallBack initCallBack = null)
    {
        this.initCallBack = initCallBack;

        // param is "id;state"; for example, "3;2" compares gift 3's state with enum value 2.
        string[] paramAry = param.Split(';');
        int sevenGiftId = int.Parse(paramAry[0]);
        SevenDayGiftData.SevenDayGiftState sevengiftListenState = (SevenDayGiftData.SevenDayGiftState)int.Parse(paramAry[1]);

        if (DataShortcut.M_SevenGiftRewardData.GetGiftState(sevenGiftId) == sevengiftListenState)
        {
            // The result is fixed here, before the init callback fires with 0.
            result = true;
        }
        else
        {
            result = false;
        }

        if (initCallBack != null)
        {
            initCallBack(0);
        }
    }

    public bool FinishResult()
    {
        return result;
    }
}
