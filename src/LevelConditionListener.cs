/*
 * Compares the player's level with the parsed param when it starts: "10" passes at level 10 or
 * higher. It reports ready at once with 0, and the result never changes afterwards.
 */
using MyJSON;
using UnityEngine;

/// <summary>
/// 等级监听器
/// </summary>
public class LevelConditionListener : IConditionListenr
{
	private int level;
	private ListenerInitCallBack initCallBack;

	private bool result;
	public void StartListen(string param, ListenerInitCallBack initCallBack = null)
	{
		this.initCallBack = initCallBack;
		level = int.Parse(param);
		if (DataShortcut.GetMyDatail().M_Level >= level) {
			result = true;
		}
		else {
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
