/*
 * Shows a per-player revert-state icon and the panel for choosing a difficulty. RevertData pairs a
 * slot with its state, one entry per icon. RefreshDiff writes states by slot, SortScoreResort
 * reorders the entries to follow the score ranking, and ChangeDiffView repaints each icon i from
 * entry i. The panel is shown on StartNotes when allowed, its choice is sent out as SelectDiff,
 * and EndDance hides everything.
 */
using System;
using MyJSON;
using UnityEngine;


public class RevertData{
	public int slot;
	/// <summary>
	/// Zero hides the icon; any other value picks the sprite "revert" followed by the number.
	/// </summary>
	public int slotRevert;
}


public class DanceRevertDiff : MonoBehaviour
{
	public UISprite[] diffIcon;
	public PanelRevertMode panelChoose;
	public GameObject wenhao;
	private int playerCount;

	private RevertData[] revertDataArr;





	void Awake()
	{
		// Entries start as slots 0 to n-1 in icon order, each at state 0.
		revertDataArr = new RevertData[diffIcon.Length];
		for(int i=0;i<diffIcon.Length;i++)
		{
			RevertData rd = new RevertData();
			rd.slot = i;
			rd.slotRevert = 0;
			revertDataArr[i] = rd;
		}
		//2015-9-11 用来占个位占住大小
		wenhao.SetActive(false);

		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.StartDance,StartDanceHandle);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.StartNotes,StartNotes);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.RevertDiffUI,RefreshDiff);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.SortScoreResort,SortScoreResort);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.EndDance,EndDance);
		panelChoose.diffSelect += SendSelectMessage;
		panelChoose.gameObject.SetActive (false);

		foreach (UISprite sprite in diffIcon) {
			sprite.alpha = 0f;
		}
	}

	private void StartDanceHandle(params object[] args){
		// Only relays the start as IniRevertDiffUI; no state is reset here.
		EventControl<DanceControl,int>.instance.TriggerEvent(DanceEvent.IniRevertDiffUI);
	}

	private void StartNotes(params object[] args){
		//非心跳模式,并且大于某级,婚礼不显示
		if (DataShortcut.M_RoomData.M_DanceMode != DANCE_MODE.DANCEMODE_HEARTBEAT&&DataShortcut.GetMyDatail().M_Level >= Singleton<GlobalManager>.instance.opposite_notes_open && DataShortcut.M_RoomData.M_RoomType != ROOM_TYPE.WEDDING)
		{
			panelChoose.gameObject.SetActive(true);
		}
		else
		{
			panelChoose.gameObject.SetActive(false);
		}
	}

	private void RefreshDiff(params object[] args){
		string jsonString = (string)args[0];
		JsonData json = JsonMapper.ToObject(jsonString);
		playerCount = json ["jsonDatas"].Count;
		for (int i=0;i<json["jsonDatas"].Count;i++) {
			JsonData dj = json ["jsonDatas"] [i];
			int slot = dj ["slot"].ToInt ();
			int sd = dj ["revertDiff"].ToInt ();
			// Slots with no matching entry are ignored, and entries not mentioned keep their
			// previous state.
			foreach (RevertData rd in revertDataArr) {
				if (rd.slot == slot) {
					rd.slotRevert = sd;
					break;
				}
			}
		}
		ChangeDiffView ();
	}

	private void SortScoreResort(params object[] args){
		string jsonString = (string)args[0];
		JsonData json = JsonMapper.ToObject(jsonString);
		JsonData content = json["content"];
		int[] temp_slot = new int[diffIcon.Length];
		int[] temp_state = new int[diffIcon.Length];
		for (int p=0;p<revertDataArr.Length;p++) {
			// Rows beyond the ranked list get slot -1 and state 0, so their icons go blank.
			if(p<content.Count){
				JsonData pj = content[p];
				int slot = pj["slot"].ToInt();
				temp_slot[p] = slot;
				// Example: states {0:1, 1:0, 2:3} and ranking slots [2, 0] with three icons give
				// entries (2,3), (0,1), (-1,0); a ranked slot with no entry keeps state 0.
				for(int q=0;q<revertDataArr.Length;q++){
					if(revertDataArr[q].slot == slot){
						temp_state[p] = revertDataArr[q].slotRevert;
					}
				}
			}else{
				temp_slot[p] = -1;
				temp_state[p] = 0;
			}
		}
		for (int e=0;e<temp_slot.Length;e++) {
			RevertData rd = new RevertData();
			rd.slot = temp_slot[e];
			rd.slotRevert = temp_state[e];
			revertDataArr[e] = rd;
		}
		ChangeDiffView ();
	}

	private void ChangeDiffView(){
		for(int i=0;i<diffIcon.Length;i++)
		{
			if(0 == revertDataArr[i].slotRevert){
				diffIcon[i].alpha = 0f;
			}else{
				diffIcon[i].alpha = 1f;
				// State 2 becomes sprite "revert2".
				diffIcon[i].spriteName = "revert"+revertDataArr[i].slotRevert;
			}
		}
	}

	private void EndDance(params object[] args){
		foreach (UISprite sprite in diffIcon) {
			sprite.alpha = 0f;
		}
		panelChoose.gameObject.SetActive (false);
	}

	/// <summary>
	/// Bound to the panel's diffSelect in Awake; forwards the choice as {"selectDiff": diff}.
	/// </summary>
	private void SendSelectMessage(int diff){
		JsonData pDiff = new JsonData ();
		pDiff ["selectDiff"] = diff;
		EventControl<DanceControl,int>.instance.TriggerEvent(DanceEvent.SelectDiff, pDiff.ToJson());
	}
}
