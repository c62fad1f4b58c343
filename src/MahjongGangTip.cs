/*
 * Shows a choice of gang options when a MAHJONG_SELECTGANG event arrives and reports the pick or a
 * cancel through GameEventSingleton. The event carries a list of tile values and a hu flag; each
 * list entry fills one row of paiRoot and info, so the list must not be longer than either.
 * Select0 to Select2 send the first tile of their row with MAHJONG_SETGANG and then
 * MAHJONG_GANG_CLICK, while Cancel sends MAHJONG_PENG_OPERATE with the stored hu flag. The panel
 * is hidden on Awake and after any choice.
 */
using System.Collections.Generic;
using UnityEngine;

public class MahjongGangTip : MonoBehaviour
{
	[System.Serializable]
	private class Info
	{
		public List<MjPai> mjpais;
	}
	[SerializeField] private GameObject panel;
	[SerializeField] private GameObject[] paiRoot;
	[SerializeField] private List<Info> info;

	/// <summary>
	/// Hu flag from the last selection event, handed back by Cancel.
	/// </summary>
	private bool isHu;

	private void Awake()
	{
		GameEventSingleton.instance.AddEventHandler(GameEvent.MAHJONG_SELECTGANG, OnGangSelect);
		panel.SetActive(false);
	}

	private void OnDestroy()
	{
		GameEventSingleton.instance.RemoveEventHandler(GameEvent.MAHJONG_SELECTGANG, OnGangSelect);
	}

	private void OnGangSelect(params object[] objs)
	{
		List<byte> indexs = (List<byte>)objs[0];
		isHu = (bool)objs[1];
		panel.SetActive(true);
		// All rows are hidden first so rows left over from a longer earlier list do not stay
		// visible.
		for (int k = 0; k < paiRoot.Length; k++)
		{
			paiRoot[k].SetActive(false);
		}
		for (int i = 0; i < indexs.Count; ++i)
		{
			paiRoot[i].SetActive(true);
			for (int j = 0; j < info[i].mjpais.Count; ++j)
			{
				// Every tile in a row shows the same value, the list entry for that row.
				info[i].mjpais[j].SetData(indexs[i]);
			}
		}
	}

	private void Select0()
	{
		GameEventSingleton.instance.TriggerEvent(GameEvent.MAHJONG_SETGANG, info[0].mjpais[0]);
		GameEventSingleton.instance.TriggerEvent(GameEvent.MAHJONG_GANG_CLICK);
		panel.SetActive(false);
	}

	private void Select1()
	{
		GameEventSingleton.instance.TriggerEvent(GameEvent.MAHJONG_SETGANG, info[1].mjpais[0]);
		GameEventSingleton.instance.TriggerEvent(GameEvent.MAHJONG_GANG_CLICK);
		panel.SetActive(false);
	}

	private void Select2()
	{
		GameEventSingleton.instance.TriggerEvent(GameEvent.MAHJONG_SETGANG, info[2].mjpais[0]);
		GameEventSingleton.instance.TriggerEvent(GameEvent.MAHJONG_GANG_CLICK);
		panel.SetActive(false);
	}

	private void Cancel()
	{
		GameEventSingleton.instance.TriggerEvent(GameEvent.MAHJONG_PENG_OPERATE, false, false, isHu);
		panel.SetActive(false);
	}
}
