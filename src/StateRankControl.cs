/// <summary>
/// Total-ranking list controller: it registers this view's create, open and close events and the
/// help button, fixes the sort to Total and maps each rank type to its page request.
/// </summary>
public class StateRankControl : StateRankBaseControl<StateRankView>
{
    public StateRankControl() : base()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.STATERANK_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.STATERANK_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.STATERANK_VIEW_CLOSE);
		
		AddSingleViewEvent(GameEvent.STARRANK_OPENHELP_CLICK, OpenHelpDialog);

        base.AddEvent();
    }

    protected override void OnInitView(params object[] objs)
    {
		// CurRanakSort is shared state; RankRoleShowControl reads it to choose between total and
		// weekly first-place requests.
		DataShortcut.M_StateRankData.CurRanakSort = StateRankData.RankSort.Total;
        base.OnInitView(objs);
    }

    protected override void SendReq(int page)
    {
        // Rank types without a case, such as Family or Forbes, send no request, so their list
        // stays as it was.
        switch (DataShortcut.M_StateRankData.CurRankType)
        {
            case StateRankData.RankListType.LV:
                StateRankMessage.OnRKLvReq(page);
                break;
            case StateRankData.RankListType.Charm:
                StateRankMessage.OnRKFlowerCharmReq(page);
                break;
			case StateRankData.RankListType.Consumption:
                StateRankMessage.OnRKConsumptionReq(page);
                break;
			case StateRankData.RankListType.Couple:
				StateRankMessage.OnRKCoupleValueReq(page);
				break;
			case StateRankData.RankListType.SongStar:
				StateRankMessage.OnRKSongStarReq(page);
				break;
			case StateRankData.RankListType.Wedding:
				StateRankMessage.OnRkWeddingReq(page);
				break;
			case StateRankData.RankListType.Speak:
				StateRankMessage.OnRkHornReq(page);
				break;
			case StateRankData.RankListType.Star:
				StateRankMessage.OnStarRankReq(page);
				break;
        }
    }

    protected override StateRankData.RankSort GetCurSort()
    {
        return StateRankData.RankSort.Total;
    }
	
	protected override void OnRankListReq(params object[] objs)
	{
		// 8 is the position of Star in RankListType, counting LV as 0, so the help button shows
		// only on the star list.
		acn.HelpButtonSwitch((int)objs[0]==8);//此处有硬代码  ！！！！！！
		base.OnRankListReq(objs);
	}
	
	private void OpenHelpDialog(params object[] objs)
	{
		// The help panel opens with a flag telling whether the player's star rank level has an
		// entry; the rewards and the rank line are filled only in that case.
		int avatarstarranklv=DataShortcut.GetMyDatail().GetAvatarStarRankDisplay();
		StarLevelManager.StarLevelInfo sli= Singleton<StarLevelManager>.instance[avatarstarranklv];
		acn.OpenHelpPanel(sli!=null);
		if(sli!=null)
		{
			// Slot 0 always shows diamonds with reward1; slots 1 and 2 take their item code and
			// count from the level entry.
			SetRewardData(0,ItemHelper.ITEMCODE_DIAMOND,Singleton<StarLevelManager>.instance[avatarstarranklv].reward1); 	
			SetRewardData(1,Singleton<StarLevelManager>.instance[avatarstarranklv].itemcode1,Singleton<StarLevelManager>.instance[avatarstarranklv].num1);
			SetRewardData(2,Singleton<StarLevelManager>.instance[avatarstarranklv].itemcode2,Singleton<StarLevelManager>.instance[avatarstarranklv].num2);
			acn.SetHelpListNo( string.Format(UserMgr.getInstance.languageReader[LanguageKey.STAR_RANK_HELP_RANK_ONLIST],avatarstarranklv));
		}
	}
	
	private void SetRewardData(int index,int itemCode,int Count)
	{
		// A slot is hidden for item code 0 or an unknown item; otherwise it shows the code as
		// text, the item name and the count, for example "x5".
		if( itemCode!=0 && Singleton<ItemInformationManager>.instance[itemCode]!=null )
		{
			acn.SetRewardActive(index,true);
			acn.SetReWardData(index,itemCode.ToString(),Singleton<ItemInformationManager>.instance[itemCode].itemName,"x"+Count);
		}
		else
			acn.SetRewardActive(index,false);
	}
}
