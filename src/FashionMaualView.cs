/*
 * Displays a fashion-manual screen with an achievement panel and a level panel, filled only
 * through its public setters and reporting every button press as a game event on the global event
 * singleton. OnEnable subscribes the button handlers and then fires the open event with the view
 * itself as the argument, so a listener receives the instance it should drive. OnDisable fires the
 * close event and removes the same handlers. The level panel shows two reward slots side by side,
 * left and right, each with an icon, texts, a level and a state that picks a claim button or one
 * of two marks. The tab buttons switch panels locally before firing their events, while the paging
 * and claim buttons only fire events and leave page content and button visibility to whoever
 * handles them.
 */
using UnityEngine;

public class FashionMaualView : BaseView {
	/// <summary>
	/// Tab buttons; their handlers toggle the two panel objects below so that one is active and the
	/// other is inactive.
	/// </summary>
	[SerializeField] private UIEventListener m_ButtonAchievement;
	[SerializeField] private UIEventListener m_ButtonLevel;

	[SerializeField] private GameObject m_ObjAchievementPanel;
	[SerializeField] private GameObject m_ObjLevelPanel;

	/// <summary>
	/// Paging buttons; whether each is shown is decided outside this class through
	/// SetButtonPrePageActive and SetButtonNextPageActive.
	/// </summary>
	[SerializeField] private UIEventListener m_ButtonPrePage;
	[SerializeField] private UIEventListener m_ButtonNextPage;

	[SerializeField] private UILabel m_LabelGetLike;
	[SerializeField] private UILabel m_LabelScore;
	[SerializeField] private UILabel m_LabelGetGift;
	[SerializeField] private UILabel m_LabelGetBarrage;
	[SerializeField] private UILabel m_LabelDressupSelected;
	[SerializeField] private UILabel m_LabelGroupMember;
	[SerializeField] private UILabel m_LabelChampion;
	[SerializeField] private UILabel m_LabelSecondPlace;
	[SerializeField] private UILabel m_LabelThirdPlace;
	[SerializeField] private UILabel m_LabelPurchasedScene;
	[SerializeField] private UILabel m_LabelPurchaseMotion;
	[SerializeField] private UILabel m_LabelSendGift;
	[SerializeField] private UILabel m_LabelSendLike;
	[SerializeField] private UILabel m_LabelVIPSeat;
	[SerializeField] private UILabel m_LabelMark;
	[SerializeField] private UILabel m_LabelSendBarrage;

	/// <summary>
	/// The two page-number labels always show consecutive numbers set together by SetPageNum.
	/// </summary>
	[SerializeField] private UILabel m_LabelPageNumLeft;
	[SerializeField] private UILabel m_LabelPageNumRight;

	[SerializeField] private UISlider m_SliderExp;
	[SerializeField] private UILabel m_LabelExp;
	[SerializeField] private UILabel m_LabelLevel;

	/// <summary>
	/// Left reward slot; the right slot group below mirrors it field for field and is filled by the
	/// matching Right methods.
	/// </summary>
	[SerializeField] private  ResourceLoad m_IconRewardLeft;
	[SerializeField] private UILabel m_LabelRewardNameLeft;
	[SerializeField] private UILabel m_LabelRewardDescLeft;
	[SerializeField] private UILabel m_LabelGoldCountLeft;
	[SerializeField] private UILabel m_LabelStarCountLeft;
	[SerializeField] private UILabel m_LabelLevelLeft;
	[SerializeField] private UIEventListener m_ButtonGetRewardLeft;
	[SerializeField] private UISprite m_SpriteAcceptedLeft;
	[SerializeField] private UISprite m_SpriteCannotGetLeft;

	[SerializeField] private ResourceLoad m_IconRewardRight;
	[SerializeField] private UILabel m_LabelRewardNameRight;
	[SerializeField] private UILabel m_LabelRewardDescRight;
	[SerializeField] private UILabel m_LabelGoldCountRight;
	[SerializeField] private UILabel m_LabelStarCountRight;
	[SerializeField] private UILabel m_LabelLevelRight;
	[SerializeField] private UIEventListener m_ButtonGetRewardRight;
	[SerializeField] private UISprite m_SpriteAcceptedRight;
	[SerializeField] private UISprite m_SpriteCannotGetRight;

	/// <summary>
	/// Each += here is paired with a -= in OnDisable, so every enable and disable cycle leaves
	/// exactly one handler per button; without the removal, re-enabling the view would add a second
	/// handler and fire each click event twice.
	/// </summary>
	void OnEnable(){
		m_ButtonAchievement.onClick += OnButtonAchievementClick;
		m_ButtonLevel.onClick += OnButtonLevelClick;
		m_ButtonPrePage.onClick += OnButtonPrePageClick;
		m_ButtonNextPage.onClick += OnButtonNextPageClick;
		m_ButtonGetRewardLeft.onClick += OnButtonGetRewardLeftClick;
		m_ButtonGetRewardRight.onClick += OnButtonGetRewardRightClick;

		// Passes this view as the event argument so the listener can call the setters on this
		// instance.
		Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.FASHIONMAUAL_VIEW_OPEN, this);
	}

	void OnDisable(){
		// The close event is raised before the handlers are removed, while the buttons are still
		// wired.
		Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.FASHIONMAUAL_VIEW_CLOSE);

		m_ButtonAchievement.onClick -= OnButtonAchievementClick;
		m_ButtonLevel.onClick -= OnButtonLevelClick;
		m_ButtonPrePage.onClick -= OnButtonPrePageClick;
		m_ButtonNextPage.onClick -= OnButtonNextPageClick;
		m_ButtonGetRewardLeft.onClick -= OnButtonGetRewardLeftClick;
		m_ButtonGetRewardRight.onClick -= OnButtonGetRewardRightClick;
	}
	/// <summary>
	/// The upper-case names are aliases with the same underlying values (UNREACH equals CannotGet,
	/// REACH_NOT_GOT equals NotGet, REACH_GOT equals Got), so either spelling compares equal in
	/// SetRewardLeft and SetRewardRight.
	/// </summary>
	public enum RewardState
	{
		CannotGet,
		NotGet,
		Got,
		UNREACH = CannotGet,
		REACH_NOT_GOT = NotGet,
		REACH_GOT = Got,
	}

	public void SetPanelAchievementEnable(bool enable){
		m_ObjAchievementPanel.SetActive (enable);
	}

	public void SetPanelLevelEnable(bool enable){
		m_ObjLevelPanel.SetActive (enable);
	}
	public void SetLabelGetLike(string content){
		m_LabelGetLike.text = content;
	}

	public void SetLabelScore(string content){
		m_LabelScore.text = content;
	}

	public void SetLabelGetGift(string content){
		m_LabelGetGift.text = content;
	}

	public void SetLabelGetBarrage(string content){
		m_LabelGetBarrage.text = content;
	}

	public void SetLabelDressupSel(string content){
		m_LabelDressupSelected.text = content;
	}

	public void SetGroupMemver(string content){
		m_LabelGroupMember.text = content;
	}

	public void SetLabelChampion(string content){
		m_LabelChampion.text = content;
	}

	public void SetLabelSecondPlace(string content){
		m_LabelSecondPlace.text = content;
	}

	public void SetLabelThirdPlace(string content){
		m_LabelThirdPlace.text = content;
	}

	public void SetLabelPurchasedScene(string content){
		m_LabelPurchasedScene.text = content;
	}

	public void SetLabelPurchasedMotion(string content){
		m_LabelPurchaseMotion.text = content;
	}

	public void SetSendGift(string content){
		m_LabelSendGift.text = content;
	}

	public void SetSendLike(string content){
		m_LabelSendLike.text = content;
	}

	public void SetLabelVIPSeat(string content){
		m_LabelVIPSeat.text = content;
	}

	public void SetLabelMark(string content){
		m_LabelMark.text = content;	
	}

	public void SetLabelSendBarrage(string content){
		m_LabelSendBarrage.text = content;
	}

	/// <summary>
	/// The right page is always the left page plus one; for example, numLeft 3 shows 3 on the left
	/// and 4 on the right.
	/// </summary>
	public void SetPageNum(int numLeft){
		m_LabelPageNumLeft.text = numLeft.ToString ();
		m_LabelPageNumRight.text = (numLeft + 1).ToString ();
	}

	public void SetLevelExp(int level, int exp, int totalExp){
		// Multiplying by 1.0f forces float division; for example, exp 30 and totalExp 120 give a
		// slider value of 0.25 and the label text "30/120".
		float ratio = exp * 1.0f / totalExp;
		
		m_LabelLevel.text = level.ToString ();
		m_SliderExp.sliderValue = ratio;
		m_LabelExp.text = exp + "/" + totalExp;
	}

	public void SetRewardLeft(int level, int itemCode, string itemName, string itemDesc, RewardState state){
		// The icon is loaded by using the item code's decimal text as the resource name; for
		// example, code 1005 loads "1005".
		m_IconRewardLeft.resourceName = itemCode.ToString();
		m_LabelRewardNameLeft.text = itemName;
		m_LabelRewardDescLeft.text = itemDesc;
		m_LabelLevelLeft.text = level.ToString ();
		// Exactly one of the three indicators is visible for each state: NotGet shows the claim
		// button, Got shows the accepted sprite and CannotGet shows the cannot-get sprite. The
		// sprites are hidden with alpha 0 rather than being deactivated.
		m_ButtonGetRewardLeft.gameObject.SetActive (state == RewardState.NotGet);
		m_SpriteAcceptedLeft.alpha = state == RewardState.Got ? 1 : 0;
		m_SpriteCannotGetLeft.alpha = state == RewardState.CannotGet ? 1 : 0;
	}

	public void SetRewardRight(int level, int itemCode, string itemName, string itemDesc, RewardState state)
	{
		// Same logic as SetRewardLeft, applied to the right slot's widgets.
		m_IconRewardRight.resourceName = itemCode.ToString();
		m_LabelRewardNameRight.text = itemName;
		m_LabelRewardDescRight.text = itemDesc;
		m_LabelLevelRight.text = level.ToString ();
		m_ButtonGetRewardRight.gameObject.SetActive (state == RewardState.NotGet);
		m_SpriteAcceptedRight.alpha = state == RewardState.Got ? 1 : 0;
		m_SpriteCannotGetRight.alpha = state == RewardState.CannotGet ? 1 : 0;
	}

	public void SetExtraRewardLeft(int goldCount, string starSoulName, int starCount){
		// The gold count is followed by localized text looked up by key, while the star label is
		// the count, a space and the given name; for example, 5 and "Aries" give "5 Aries".
		m_LabelGoldCountLeft.text = goldCount + UserMgr.getInstance.languageReader [@"LANGUUAGE_KEY_12"];
		m_LabelStarCountLeft.text = starCount + " " + starSoulName;
	}

	public void SetExtraRewardRight(int goldCount, string starSoulName, int starCount){
		m_LabelGoldCountRight.text = goldCount + UserMgr.getInstance.languageReader [@"LANGUUAGE_KEY_12"];
		m_LabelStarCountRight.text = starCount + " " + starSoulName;
	}

	public void SetButtonPrePageActive(bool active){
		m_ButtonPrePage.gameObject.SetActive (active);
	}

	public void SetButtonNextPageActive(bool active){
		m_ButtonNextPage.gameObject.SetActive (active);
	}

	/// <summary>
	/// The panels switch immediately on the client; the event then lets the listener refill the
	/// newly shown panel.
	/// </summary>
	void OnButtonAchievementClick(GameObject obj){
		SetPanelAchievementEnable (true);
		SetPanelLevelEnable (false);

		Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.FASHIONMANUAL_ACHIEVEMENT_CLICK);
	}

    void OnButtonLevelClick(GameObject obj){
		SetPanelAchievementEnable (false);
		SetPanelLevelEnable (true);

		Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.FASHIONMANUAL_LEVEL_CLICK);
	}

	/// <summary>
	/// Paging does nothing locally; new page numbers and reward data arrive back through SetPageNum
	/// and the reward setters.
	/// </summary>
	void OnButtonPrePageClick(GameObject obj){
		Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.FASHIONMANUAL_PREPAGE_CLICK);
	}

	void OnButtonNextPageClick(GameObject obj){
		Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.FASHIONMANUAL_NEXTPAGE_CLICK);
	}

	/// <summary>
	/// A claim click only reports which slot was pressed; the listener decides what to grant and
	/// calls SetRewardLeft again to update the state.
	/// </summary>
	void OnButtonGetRewardLeftClick(GameObject obj){
		Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent (GameEvent.FASHIONMANUAL_GETREWARDLEFT_CLICK);
	}

	void OnButtonGetRewardRightClick(GameObject obj){
		Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent (GameEvent.FASHIONMANUAL_GETREWARDRIGHT_CLICK);
	}

	/// <summary>
	/// Fires the help event; unlike the handlers above, it takes no GameObject argument.
	/// </summary>
	void OnHelpClick(){
		Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent (GameEvent.FASHIONMANUAL_HELP_CLICK);
	}
}
