/*
 * Controls the player interaction card panel opened toward a second user, whose ID arrives as the
 * view's creation argument. A page click rebuilds the shared card list in PlayerInteractionData
 * for the chosen type, and OnInitView hands that list to the view. A card click either uses the
 * card at once or first shows a purchase dialog whose confirmation checks funds. Using an action
 * card raises an event carrying a deferred request, and a toy card raises its own event. A server
 * acknowledgement accepts the list's changes and closes the view.
 */
using UnityEngine;
public class PlayerInteractionControl : BaseViewControl<PlayerInteractionView>
{
    /// <summary>
    /// Overwritten by OnCreateView with its first argument, which must be a boxed uint or the cast
    /// throws.
    /// </summary>
    uint m_secondUserID = 1191;
    public PlayerInteractionControl()
    {

    }

    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.PLAYERINTERACTION_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.PLAYERINTERACTION_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.PLAYERINTERACTION_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.PLAYERINTERACTION_ON_INTERACTION_CARD_CLICKED, OnActionCardClicked);
        AddSingleViewEvent(GameEvent.PLAYERINTERACTION_ON_PROPACTION_ACK, OnPlayerPropActionAck);
        AddSingleViewEvent(GameEvent.PLAYERINTERACTION_ON_PAGE_CLICK, OnPageClicked);
        AddSingleViewEvent(GameEvent.PLAYERINTERACTION_CLOSE, OnPropActionACK);
    }

    protected override void OnCreateView(params object[] objs)
    {
        m_secondUserID = (uint)objs[0];
        Singleton<LogManager>.instance.DebugLogWarning("m_secondUserID:" + m_secondUserID);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            InitCardData();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("PlayerInteraction View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {
        // Clearing here means the next open starts with an empty list until a page click fills it
        // again.
        DataShortcut.M_PlayerInteractionData.ClearInterActionCardDataCollection();
    }
    private void InitCardData()
    {
        PlayerInteractionData data = DataShortcut.M_PlayerInteractionData;
        acn.SetInterActionCardDataCollection(data.GetInterActionCardDataCollection());
    }

    private void OnActionCardClicked(params object[] arg)
    {
        Singleton<LogManager>.instance.DebugLogWarning("OnPlayerPropActionReq");
        int index = (int)arg[0];
        var card = DataShortcut.M_PlayerInteractionData.GetInterActionCardValueByIndex(index);
        InterActiveCommunityData roleData = DataShortcut.M_InterActiveCommunityData;

        // A free card with no remaining amount does nothing at all.
        if (card.M_Amount <= 0 && card.M_Type == (int)CardOperType.Free)
        {
            return;
        }

        // The prompt passes the card index as a string so that OnBuyConfirmClick can find the card
        // again. With tips turned off, or in any case not caught above, the card is used directly.
        if ((card.M_Type == (int)CardOperType.Buy) && card.M_Amount == 0 && DataShortcut.M_PlayerInteractionData.M_ShowTip)
        {
            string ok = UserMgr.getInstance.languageReader[LanguageKey.INTERACTION_SHOP_BUY];
            string cancel = UserMgr.getInstance.languageReader[LanguageKey.INTERACTION_SHOP_CANCEL];
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty,
                card.InitHip(), OnBuyConfirmClick, null, false, index.ToString(), ok,
                cancel, OnNotHintCheck, null, true);
        }
        else
        {
            UseInterActionCard(card);
        }
    }

    void OnBuyConfirmClick(string param)
    {
        // The card is looked up again by its index and is used only if CanBuy finds enough of its
        // currency; on a shortfall, CanBuy has already shown a prompt.
        int index = int.Parse(param);
        var card = DataShortcut.M_PlayerInteractionData.GetInterActionCardValueByIndex(index);
        if (!card.CanBuy())
        {
            return;
        }
        UseInterActionCard(card);
    }

    void OnNotHintCheck(bool state)
    {
        // Ticking the do-not-hint box turns the purchase prompt off for later clicks.
        DataShortcut.M_PlayerInteractionData.M_ShowTip = !state;
    }

    void OnPlayerPropActionAck(params object[] args)
    {
        int result = (int)args[0];
        uint serverID = (uint)args[1];
        uint sceneID = (uint)args[2];
        uint userID = (uint)args[3];

        // Commits the list's pending changes, then closes the view through the same method as the
        // close event.
        DataShortcut.M_PlayerInteractionData.InterActionCardAcceptChanges();
        OnPropActionACK();
    }

    void OnPageClicked(params object[] args)
    {
        InterActionCardType cardType = (InterActionCardType)(int)args[0];
        if (DataShortcut.M_PlayerInteractionData.GetInterActionCardDataCollection().count != 0)
        {
            // The list and the view's entries are cleared only when non-empty, then refilled for
            // the clicked type. The bool tells each card whether the local user is the second
            // user.
            DataShortcut.M_PlayerInteractionData.ClearInterActionCardDataCollection();
            acn.M_DataView.ViewClear();
        }
        DataShortcut.M_PlayerInteractionData.AddInterActionCardInfo(cardType, DataShortcut.M_InterActiveCommunityData.M_Uid == m_secondUserID);
    }
    /// <summary>
    /// Use actioin card. 
    /// </summary>
    void UseInterActionCard(InterActionCardInfo info)
    {
        switch (info.M_InterActionCardType)
        {
            case InterActionCardType.ActionCard:
                OnUseActionCard(info);
                break;
            // Transform cards, and any type without a case, do nothing here.
            case InterActionCardType.TranformCard:
                break;
            case InterActionCardType.ToyCard:
                OnUseToyCard(info);
                break;

            default:
                break;
        }
    }
    void OnUseActionCard(InterActionCardInfo info)
    {
        InterActiveCommunityData data = DataShortcut.M_InterActiveCommunityData;
        byte ruleType = Singleton<ActionCardRulesModel>.instance[info.M_ItemID].m_Type;
        // Both rule fields are read before the closure is built. float.Parse throws if
        // m_PlayDistance is not a number, and then no event is raised.
        float playDis = float.Parse(Singleton<ActionCardRulesModel>.instance[info.M_ItemID].m_PlayDistance);
        // The closure is handed out in the event below and runs whenever that event's handler
        // invokes it. It sends a request or raises a move event according to the rule type, and
        // other rule types do nothing.
        System.Action playCardAction = () =>
        {
            switch (ruleType)
            {
                case (byte)InteractAction.SingleAction:
                    {
                        PlayerInteractionMessage.OnPropActionReq(data.M_ServerId, data.M_SceneId, data.M_Uid, (uint)info.M_ProductID, ruleType, m_secondUserID);
                        break;
                    }
                case (byte)InteractAction.MultipleAction:
                case (byte)InteractAction.CloseAction:
                    {
                        // Multiple and close actions close this panel and raise a move-to-target
                        // event that carries the play distance.
                        acn.Close();
                        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                            GameEvent.INTERACTIVECREATEFACTORY_MOVE_TO_TARGETPOSITION_TO_PLAY_ACTION,
                            new object[] { (uint)info.M_ProductID, ruleType, m_secondUserID, playDis });
                        break;
                    }
                case (byte)InteractAction.TogetherRide:
                    {
                        PlayerInteractionMessage.OnInviteReq(data.M_ServerId, data.M_SceneId, data.M_Uid, (uint)info.M_ProductID, ruleType, m_secondUserID);
                        break;
                    }
            }
        };
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
            GameEvent.INTERACTIVECREATEFACTORY_PLAY_ACTION_CARD, new object[] { m_secondUserID, (InteractAction)ruleType, playCardAction });
    }

    void OnPropActionNTF(params object[] args)
    {
    }
    void OnPropActionACK(params object[] objs)
    {
        // Null-checked because both the close event and the acknowledgement route through here.
        if (this.acn != null)
        {
            this.acn.Close();
        }
    }

    void OnUseToyCard(InterActionCardInfo info)
    {
        // Toy cards only raise an event with the product ID and the second user's ID; no request
        // is sent from this class.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.
            TriggerEvent(GameEvent.INTERACTIVECREATEFACTORY_ON_TOYCARD_CLICKED, 
            new object[] { info.M_ProductID, m_secondUserID });
    }
}
