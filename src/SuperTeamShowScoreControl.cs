/*
 * When the score view opens, requests the history scores. When the answer arrives, starts a
 * countdown on the view from the stored finish time, in seconds.
 */
using UnityEngine;
using System.Collections;

public class SuperTeamShowScoreControl : BaseViewControl<SuperTeamShowScoreView>{
	SuperTeamShowScoreView m_view { get { return acn; } }
	
	protected override void OnInit() {}
	
	protected override void AddEvent() {
		AddCreateViewEvent (GameEvent.SUPERTEAMSHOWSCORE_VIEW_CREATE);
		AddOpenViewEvent (GameEvent.SUPERTEAMSHOWSCORE_VIEW_OPEN);
		AddCloseViewEvent (GameEvent.SUPERTEAMSHOWSCORE_VIEW_CLOSE);

		AddSingleViewEvent (GameEvent.SUPERTEAMSHOWSCORE_GETSCORE_ACK, OnGetScoreAck);
	}
	
	protected override void OnCreateView (params object[] objs) {}
	
	protected override void OnInitView (params object[] objs) {
		if (m_view != null) {
			SuperTeamShowMsg.OnHistoryScoreReq();
		}
		else {
			Singleton<LogManager>.instance.DebugLogError ("SuperTeamShowScore View Missing!");
		}
	}

	void OnGetScoreAck (params object[] objs) {
		int time = DataShortcut.M_SuperTeamShowScoreData.GetFinishTime ();

		m_view.StartCoroutine(playNext(time));
	}

	IEnumerator playNext (int time) {
		// The countdown follows game time. A time of 90 first shows "00:01:30", and the label
		// refreshes every 0.3 seconds.
		float endTime = Time.time + time;
		int leftTime = time;

		while(leftTime >= 0)	
		{
			leftTime = (int)(endTime - Time.time);
			
			// Clamping to zero keeps leftTime from going negative, so the label holds at
			// "00:00:00". The loop then keeps running until the coroutine stops along with its
			// view.
			leftTime = leftTime > 0 ? leftTime : 0;
			string str = new System.TimeSpan (0, 0, leftTime).ToString();

			m_view.SetLabel(str);
			yield return new WaitForSeconds(0.3f);
		}
	}
	
	protected override void OnUpdate() {}
	
	public override void Reset() {}
}
