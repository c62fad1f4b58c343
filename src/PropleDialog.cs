/*
 * Builds a first-pay reward popup from the values held in Singleton<PropleManager>. Start uses
 * state to choose the pay or claim button, fills one item slot per count with a picture, a name
 * and limit text, and draws the recharge amount as digit sprites. GetReward sends the claim
 * request and asks the UIRoot to close the popup. Update closes the popup once the shared
 * Calculagraph countdown has run out.
 */
using UnityEngine;

public class PropleDialog :MonoBehaviour {
	public GameObject ButtonPay;
	public GameObject ButtonGetReward;
	public UILabel[] itemNames;
	public ResourceLoad[] itemPics;
	public UISprite[] rechargeNums;
	public GameObject[] itemsParent;
	
	public Transform closeWind;
	
	/// <summary>
	/// Set once Close has been called, so Update does not close the window again on later frames.
	/// </summary>
	protected bool isClose = false;
	// Use this for initialization
	void Start () {
		// State 0 shows only the pay button and state 1 only the claim button. Any other state
		// leaves both buttons as they were set in the scene.
		if(Singleton<PropleManager>.instance.state == 0)
		{
			ButtonPay.SetActive(true);
			ButtonGetReward.SetActive(false);
		}
		else if(Singleton<PropleManager>.instance.state == 1)
		{
			ButtonPay.SetActive(false);
			ButtonGetReward.SetActive(true);
		}
		for(int i = 0; i < Singleton<PropleManager>.instance.count; i++)
		{
			// Stops at the first empty slot, so later slots stay hidden even when count is larger.
			if(itemsParent[i] == null)
				break;
			itemsParent[i].SetActive(true);
		}
		for(int i = 0; i < Singleton<PropleManager>.instance.count; i++)
        {
            itemPics[i].resourceName = Singleton<PropleManager>.instance.itemcode[i].ToString();
            itemNames[i].text = Singleton<ItemInformationManager>.instance[Singleton<PropleManager>.instance.itemcode[i]].itemName;
			// Both limits -1 appends TIP1. Only the time limit -1 appends TIP2 filled with the
			// date limit. Only the date limit -1 appends a new line, x and the time limit. When
			// neither is -1, nothing is appended.
			if(Singleton<PropleManager>.instance.timelimits[i]==-1
				&&Singleton<PropleManager>.instance.datelimits[i]==-1)
			{
				itemNames[i].text = itemNames[i].text + UserMgr.getInstance.languageReader[LanguageKey.STATE_COMMUNITY_HALL_CHECK_FIRST_PAY_ACK_TIP1];					
			}
			else if(Singleton<PropleManager>.instance.timelimits[i]==-1)
			{
				itemNames[i].text = itemNames[i].text + string.Format(UserMgr.getInstance.languageReader[LanguageKey.STATE_COMMUNITY_HALL_CHECK_FIRST_PAY_ACK_TIP2],Singleton<PropleManager>.instance.datelimits[i]);
			}
			else if(Singleton<PropleManager>.instance.datelimits[i]==-1)
			{
				itemNames[i].text = itemNames[i].text + "\nx"+Singleton<PropleManager>.instance.timelimits[i];
			}
        }
		// 冲一才得
		int rechargeLength = 1;
		// Digit sprites are laid out by digit count. For example, 128 gives sprites 1, 2 and 8 at
		// x -24, -2 and 20; 30 gives 3 and 0 at -13 and -9; 6 gives a single 6 at -2.
		if (Singleton<PropleManager>.instance.rechargeNum / 100 > 0) {
			rechargeLength = 3;
			rechargeNums [0].transform.localPosition = new Vector3 (-24f, 40f, -1f);
			rechargeNums [1].transform.localPosition = new Vector3 (-2f, 40f, -1f);
			rechargeNums [2].transform.localPosition = new Vector3 (20f, 40f, -1f);
			rechargeNums [0].spriteName = (Singleton<PropleManager>.instance.rechargeNum / 100).ToString ();
			rechargeNums [1].spriteName = (Singleton<PropleManager>.instance.rechargeNum / 10 % 10).ToString ();
			rechargeNums [2].spriteName = (Singleton<PropleManager>.instance.rechargeNum % 10).ToString ();
		} else if (Singleton<PropleManager>.instance.rechargeNum / 10 > 0) {
			rechargeLength = 2;
			rechargeNums [0].transform.localPosition = new Vector3 (-13f, 40f, -1f);
			rechargeNums [1].transform.localPosition = new Vector3 (-9f, 40f, -1f);
			rechargeNums [0].spriteName = (Singleton<PropleManager>.instance.rechargeNum / 10 % 10).ToString ();
			rechargeNums [1].spriteName = (Singleton<PropleManager>.instance.rechargeNum % 10).ToString ();
		} else {
			rechargeNums [0].transform.localPosition = new Vector3 (-2f, 40f, -1f);
			rechargeNums [0].spriteName = (Singleton<PropleManager>.instance.rechargeNum % 10).ToString ();
		}
		// Only the sprites for this amount are activated; the others keep their scene state.
		for (int i = 0; i < rechargeLength; i++) {
			rechargeNums [i].gameObject.SetActive (true);
		}
	}
	void GetReward()
	{
		Singleton<ClientSocket>.instance.SendMessage(14000, 2);
		NGUITools.FindInParents<UIRoot>(gameObject).SendMessage("CloseButtonPropleReward");
	}
	
	void Update()
	{
		// The state 1 check keeps the popup open after the countdown while the reward can still be
		// claimed.
		if(Calculagraph.timeSpan.TotalSeconds <=0 && closeWind != null && !isClose && Singleton<PropleManager>.instance.state != 1)
		{
	 			closeWind.GetComponent<PopupClose>().Close();
				isClose = true;
		} 
	}
}
