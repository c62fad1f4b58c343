/*
 * Drives the dress-up screen's display and reports user actions as GameEvents on the global event
 * bus; the listeners call back into public methods such as RefreshItems, ShowPreView, CreatRole or
 * ChangeHeadFrame. The role preview comes from RoleFactory and is linked to a RenderShow.
 * PlayEntryMotion needs a role group from CreatRole: it plays an item's timed effects, then a
 * coroutine waits for the longest effect delay before the entrance motion. Head-frame effects load
 * through ObjectCreateSystem, and the one handle is released before each new load and on destroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class DressUpView : BaseView
{
    [SerializeField]
    private UIResourceGrid m_Grid;

    [SerializeField]
    private List<GameObject> m_CheckBoxBtn;
    [SerializeField]
    private GameObject[] m_NoSelectItems;
    [SerializeField]
    private GameObject[] m_SelectItems;

    [SerializeField]
    private GridIntContents m_GridInContent;

    [SerializeField]
    private RenderShow m_RenderShow;

    [SerializeField]
    private RoleShowRule m_RoleShow;


    [SerializeField]
    private PopupClose m_PopClose;



	[SerializeField]
	private UISprite m_ChatBBSprite;
	
	[SerializeField]
	private UISprite m_ChatBBBottomSprite;
	
	[SerializeField]
	private UILabel m_Chatlabel;
	
	[SerializeField]
	private GameObject m_DefaultChatBB;
	
	[SerializeField]
	private GameObject m_SpecialChatBB;
	
	[SerializeField]
	private UISprite m_HeadFrameSprite;

    [SerializeField]
    private GameObject m_ChatBubble;

	[SerializeField]
	private GameObject m_HeadFrame;

	[SerializeField]
	private GameObject m_EnterRoom;
    [SerializeField]
    private UIPhoto m_HeadPic;
	[SerializeField]
	private GameObject m_RoleBG;


	[SerializeField]
	private UILabel m_GCash;

	[SerializeField]
	private UILabel m_MCash;

	[SerializeField]
	private GameObject m_NoShopItem;

	[SerializeField]
	private GameObject m_ChatExpressGo;

	[SerializeField]
	private Popup m_PersonInfoPopup;

	[SerializeField]
	private Popup[] m_ChatEmojiTipsPopupGroup;

    /// <summary>
    /// Role group shown in the preview; set by CreatRole, cleared by DeleteRole, and used by
    /// PlayEntryMotion and PlayMotion.
    /// </summary>
    private RoleGroup m_RoleGroup;

    /// <summary>
    /// Item code and wait time passed from PlayEntryMotion to the PlayMotion coroutine, which is
    /// started by name and so takes no arguments.
    /// </summary>
    private int m_PlayMotionItemCode;

    private float m_WaittingMotionTime;

    private ObjectCreateControl esControl;

	private void Awake()
	{
		// Passes this view as the only event argument; OnDestroy publishes the matching close
		// event and removes the grid handler added here.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DRESSUP_VIEW_OPEN, new object[] { this });
        m_Grid.ItemSelected += OnCellClick;
	}

	private void Start()
	{
		for (int i=0; i<m_CheckBoxBtn.Count; i++)
		{
			UIEventListener.Get(m_CheckBoxBtn[i]).onClick = TypeBtnClick;
			m_CheckBoxBtn [i].SetActive (true);
		}
	}

	private void OnDestroy()
	{
		m_Grid.ItemSelected -= OnCellClick;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DRESSUP_VIEW_CLOSE, new object[0]);
        UnLoadHeadFrame();
	}

	protected void OnCellClick(object content, Transform trans)
	{
		// Dispatches on the name of the clicked child transform; content is the cell's boxed int,
		// and any other name is ignored.
		if (trans.name.Equals("ButtonCell"))
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_LISTCELLCONTENT_CLICK, new object[] { (int)content });
		}
		else if (trans.name.Equals("ButtonBuy"))
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_BUYNOW_CLICK, new object[] { (int)content });
		}
        else if (trans.name.Equals("ButtonUse"))
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DRESSUP_USE_CLICK, new object[] { (int)content });
        }
	}

	public void InitMoney(int gold,int diamond)
	{
		m_GCash.text=gold.ToString();
		m_MCash.text=diamond.ToString();
	}

	public void TypeBtnClick(GameObject btn)
	{
		// IndexOf gives the tab position, or -1 for a button not in the list, which shows every
		// tab unselected. Both item arrays must be at least as long as the button list.
		int index=m_CheckBoxBtn.IndexOf(btn);
		
		for (int i=0; i<m_CheckBoxBtn.Count; i++) 
		{
			m_SelectItems[i].SetActive(i==index);
			m_NoSelectItems[i].SetActive(!(i==index));
		}
		
		
		// The published index is one-based: the first tab sends 1, and an unknown button sends 0.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.DRESSUP_TYPEBTN_CLICK, new object[] { index+1 });
	}

	public void RefreshItems(List<int> items)
	{
		// The grid is reset before the new contents and count are assigned; an empty list shows
		// the no-item placeholder.
		m_GridInContent.resourceGrid.Reset ();
		m_GridInContent.intContents=items;
		m_GridInContent.resourceGrid.refreshCount=items.Count;

        m_NoShopItem.SetActive(items.Count == 0);
	}
    
	public void RefreshCell()
	{
		m_Grid.RefreshCells ();
	}

	public void CloseView()
	{
		m_PopClose.Close ();
	}

	public void DeleteRole()
	{
		SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
		m_RoleGroup = null;
        m_RenderShow.avatar = null;
	}

	public void CreatRole(RoleInfo roleInfoMain)
	{
		// The previous group is deleted first, so the preview holds only one role, and the new
		// group is then linked to the render display.
		SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
        m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRoles(roleInfoMain, null, m_RoleShow, true, false);

        RoleShowHelper.Link(m_RoleGroup, m_RenderShow, null);
	}

    public void PlayEntryMotion(int itemCode)
    {
        // Stops an earlier entry sequence that is still waiting; stopping by name works because
        // PlayMotion is started by its string name below.
        StopCoroutine("PlayMotion");

        // The main role is reset on every call, so an itemCode of 0 leaves it in this reset state
        // with nothing played.
        m_RoleGroup.ClearEffects(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
        m_RoleGroup.SetAvatarInvisible(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
        m_RoleGroup.ResetMotionControl(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
        m_RoleGroup.HideBaby(true);

        if (itemCode != 0)
        {
            List<DirectInfo> list = Singleton<DirectModel>.instance.GetDirectListByType(itemCode, DirectModel.DirectType.RoomEffect);
            float maxDuration = 0;
            for (int i = 0; i < list.Count; i++)
            {
                // param2 holds "delay;lifeDuration", so "0.5;2" gives a delay of 0.5 and a life of
                // 2. Only the delays feed maxDuration: delays of 0.5 and 1.2 make the motion wait
                // 1.2 seconds.
                string[] posStr = list[i].param2.Split(';');
                float lifeDuration = 0;
                float delay = 0;

                if (posStr.Length > 0)
                {
                    delay = float.Parse(posStr[0]);
                }

                if (posStr.Length > 1)
                {
                    lifeDuration = float.Parse(posStr[1]);
                }

                if (maxDuration < delay)
                {
                    maxDuration = delay;
                }

                m_RoleGroup.PlayEffect(ObjectPathConfig.EFFECT_MOTION_PATH, list[i].param, lifeDuration, delay, RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
            }

            m_PlayMotionItemCode = itemCode;
            m_WaittingMotionTime = maxDuration;
            StartCoroutine("PlayMotion");
        }
    }

    private System.Collections.IEnumerator PlayMotion()
    {
        yield return new WaitForSeconds(m_WaittingMotionTime);


        // True when the item has no BabyMotion entry, which hides the baby; an item with such an
        // entry shows the baby during its motion.
        bool anyClothes = Singleton<DirectModel>.instance.GetDirectInfoByType(m_PlayMotionItemCode, DirectModel.DirectType.BabyMotion) == null;
        m_RoleGroup.HideBaby(anyClothes);

        m_RoleGroup.PlayEntranceMotion(m_PlayMotionItemCode);
    }

	public void ShowPreView(DressUpType type)
	{
        // Only the panel that matches the type is active; a type outside these five hides all of
        // them.
        m_EnterRoom.SetActive(type == DressUpType.EntryRoom);
        m_HeadFrame.SetActive(type == DressUpType.HeadFrame);
        m_ChatBubble.SetActive(type == DressUpType.ChatBubble);
		m_RoleBG.SetActive(type == DressUpType.PeopleInformation);
		m_ChatExpressGo.SetActive(type == DressUpType.ChatExpression);
	}

	public void ShowPlayerRole()
	{
		m_EnterRoom.SetActive(true);
	}

	public void SetDefaultChatBubbleSprite()
	{
		m_DefaultChatBB.SetActive(true);
		m_SpecialChatBB.SetActive(false);
	}

	public void ChangeChatBubbleSprite(string sprite)
	{
		m_DefaultChatBB.SetActive(false);
		m_SpecialChatBB.SetActive(true);
		m_ChatBBSprite.spriteName=sprite;
		// The bottom sprite is the main name plus "d", so X becomes Xd; the label colour is looked
		// up by the same name.
		m_ChatBBBottomSprite.spriteName=sprite+"d";
		m_Chatlabel.color=Singleton<DressUpColorModel>.instance.GetColor(sprite);
	}

	public void ChangeHeadFrame(string icon)
	{
		m_HeadFrameSprite.spriteName = icon;
        LoadHeadFrameEffect(icon);
	}

    public void UpdataHeadIcon(string head)
    {
        m_HeadPic.textureName = head;
    }

    private void LoadHeadFrameEffect(string icon)
    {
        UnLoadHeadFrame();
        // The previous effect is released first; the icon "0" stops here and leaves the sprite
        // with no effect.
        if(icon == "0")
        {
            return;
        }

        string effectBGName = "xiangkuang_" + icon;
        // The effect is parented under the frame sprite with a duration of 0, so no timed unload
        // is scheduled and it stays until UnLoadHeadFrame.
        esControl = Singleton<ObjectCreateSystem>.instance.Play(effectBGName, "EffectPrefab/DressUp", m_HeadFrameSprite.transform, 0, OnLoadFinsh);
    }

    private void OnLoadFinsh(GameObject asset, params object[] objs)
    {
        if (asset)
        {
            asset.transform.localPosition = new Vector3(0, 0, -10);
        }
    }

    public void UnLoadHeadFrame()
    {
        Singleton<ObjectCreateSystem>.instance.UnLoad(esControl);
    }

	public void OpenPersonInfoPopup()
	{
        // The callback is set before Open. It shows only the main player view, turns off clicks
        // and moves the view to x -140.
        m_PersonInfoPopup.PopupFinished = (GameObject go) =>
        {
            PlayerInfoView playerInfoView = go.GetComponentInChildren<PlayerInfoView>();

            playerInfoView.ShowMainView(true);
            playerInfoView.ShowOtherView(false);
            playerInfoView.SetCanClick(false);
            playerInfoView.SetMainViewPostion(new Vector2(-140f, 0));
        };
        m_PersonInfoPopup.Open();
	}

    public void OpenEmmojiTips(int type, int packCode)
    {
        m_ChatEmojiTipsPopupGroup[type].Open(packCode.ToString());
    }
}
