/*
 * Controller for the star compose screen. It fills the shared recipe collection once in OnInit,
 * binds it to the view when the view opens, and shows row 0. Selecting a row redraws the material,
 * extra item, success and cost widgets from that recipe. Compose clicks send single or compose-all
 * requests for the selected recipe, and each reply shows a prompt and redraws the selected row so
 * the counts follow the bag.
 */
using UnityEngine;

public class StarComposeControl : BaseViewControl<StarComposeView> 
{

	protected override void OnInit()
	{
        DataShortcut.M_StarComposeData.OnInitColletion();
	}

	protected override void AddEvent()
	{
        AddCreateViewEvent(GameEvent.STARCOMPOSE_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.STARCOMPOSE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.STARCOMPOSE_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.STARCOMPOSE_ITEM_SELECTED, OnItemSelected);
        AddSingleViewEvent(GameEvent.STARCOMPOSE_SINGLE_COMPOSE_CLICK, OnSingleComposeClick);
        AddSingleViewEvent(GameEvent.STARCOMPOSE_ALL_COMPOSE_CLICK, OnALLComposeClick);
        AddSingleViewEvent(GameEvent.STARCOMPOSE_SINGLE_COMPOSE_ACK, OnSingleComposeAck);
        AddSingleViewEvent(GameEvent.STARCOMPOSE_SHOW_ALL_COMPOSE_PANEL, ShowAllComposePanel);
        AddSingleViewEvent(GameEvent.STARCOMPOSE_ALL_COMPOSE_ACK, OnALLComposeAck);
        AddSingleViewEvent(GameEvent.STARCOMPOSE_RESET_SUCCESS_RATE, OnResetSuccessRate);

	}

	protected override void OnCreateView(params object[] objs)
	{

	}

	protected override void OnInitView(params object[] objs)
	{
        if (acn != null)
        {
            acn.DataViewColletion(DataShortcut.M_StarComposeData.M_StarComposeColletion);
            DataShortcut.M_StarComposeData.AcceptChanges();
            // Row 0 is drawn here without changing the collection's stored selection.
            OnItemSelected(0);
        }
        else
            Singleton<LogManager>.instance.DebugLogError("StarCompose View Missing!");
	}

	protected override void OnUpdate()
	{

	}

    public override void Reset()
    {
        // Goes back to row 0 for the next opening, then requests the task red-point state.
        DataShortcut.M_StarComposeData.ResetSelectIndex();
        MenuMessage.RequestTaskRedPoint();
    }


    #region Model clcik methods

    private void OnItemSelected(params object[] objs)
    {
        int index = (int)objs[0];
        StarComposeCellInfo composeInfo = DataShortcut.M_StarComposeData.GetStarComposeInfo(index);
        string strAvaSuccessRate = string.Format(UserMgr.getInstance.languageReader["STARCOMPOSE_TEXT_COMPOSE_TO"], composeInfo.M_MatCount, composeInfo.M_ComposeCount);

        bool stateExtra = !composeInfo.M_IsFullSuccess;

        acn.RefreshExtraWidget(composeInfo.M_ExtraItemCode, composeInfo.M_ExtraItemName, composeInfo.M_ExrCurCount + "/" + composeInfo.M_ExtraCount, composeInfo.M_StrExtraQuality,composeInfo.M_LostNum);
        acn.RefreshComposeWidget(composeInfo.M_MatItemCode, composeInfo.M_MatItemNameSub, composeInfo.M_CurBagMatCount.ToString(), composeInfo.M_StrMatQuality, composeInfo.M_ComposeItemCode,
            composeInfo.M_ComposeItemName, composeInfo.M_ComposeCount.ToString(), composeInfo.M_StrComposeQuality, composeInfo.M_SuccessRate, strAvaSuccessRate);

        acn.SetStateExtra(stateExtra);

        // Exactly one of the three states is turned on. Below 100% it is the extra-item state. At
        // 100% it is the success state when at most one compose is possible, and the compose-all
        // state when two or more are possible, as with 25 materials at 10 each.
        acn.SetStateSuccess(composeInfo.M_IsFullSuccess && !composeInfo.M_CanAllCompose);
        acn.SetStateAllCompose(composeInfo.M_IsFullSuccess && composeInfo.M_CanAllCompose);

        acn.RefreshCostWidget(composeInfo.M_CostType, composeInfo.M_CostPrice, composeInfo.M_CanComposeCount);
    }

    private void OnSingleComposeClick(params object[] objs)
    {
        bool isMax = (bool)objs[0];

        StarComposeCellInfo composeInfo = DataShortcut.M_StarComposeData.GetStarComposeInfo();

        // Nothing is sent without enough materials for at least one compose; in that case the
        // player only gets the not-enough prompt.
        if (composeInfo.M_CanCompose)
        {
            if (isMax)
            {
                // If the bag holds at least the required number of extra items, that number is
                // used; otherwise the shortfall is priced. Needing 3 and holding 5 gives 3 and the
                // has-item text. Holding 1 gives 2, and the price shown is 2 times the extra
                // price.
                int limitExtra = (composeInfo.M_ExrCurCount - composeInfo.M_ExtraCount >= 0) ? composeInfo.M_ExtraCount : composeInfo.M_ExtraCount - composeInfo.M_ExrCurCount;
                string strContent = (composeInfo.M_ExrCurCount - composeInfo.M_ExtraCount >= 0) ?
                                        string.Format(UserMgr.getInstance.languageReader["STAR_COMPOSE_HAS_EXTRA_ITEM"], limitExtra,composeInfo.M_ExtraItemName ,composeInfo.M_ExtraItemSuccessRate) :
                                        string.Format(UserMgr.getInstance.languageReader["STAR_COMPOSE_NO_HAS_EXTRA_ITEM"], composeInfo.M_ExtraItemName,composeInfo.M_ExtraPrice*limitExtra,composeInfo.M_ExtraItemName);
                // OnSingleConfirmClick is handed to the dialog; it sends the request with the max
                // flag set.
                SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, strContent, OnSingleConfirmClick, null, false, composeInfo.M_ComposeItemCode.ToString(),string.Empty,string.Empty,null,null,false);
            }
            else
            {
                BackPackMessage.OnItemsCompositeItemReq(composeInfo.M_ComposeItemCode, isMax);
            }
        }
        else
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["E_STAR_COMPOSE_NOENOUTH_ITEM"], -250f);
        }
    }

    private void OnSingleConfirmClick(string itemCode)
    {
        BackPackMessage.OnItemsCompositeItemReq(int.Parse(itemCode), true);
    }

    private void OnSingleComposeAck(params object[] objs)
    {
        int result = (int)objs[0];
        byte state = (byte)objs[1];
        int itemCode = (int)objs[2];
        // Result 0 means the request was handled. State then separates failure (0, shown with the
        // material's lost count) from success.
        if (result == 0)
        {
            if (state == 0)
            {
                string strLostContent = string.Format(UserMgr.getInstance.languageReader["STAR_COMPOSE_LOST"], Singleton<ItemInformationManager>.instance[itemCode].itemName, DataShortcut.M_StarComposeData.LostItemCount(itemCode));
                PromptDlg.getInstance.initSimple(strLostContent, -250f);
            }
            else
            {
                acn.PlayParticleSystem();
                PromptDlg.getInstance.initSimple(LanguageKey.STAR_COMPOSE_SUCESS, -250f);
            }
            // Redraws the stored selection so the bag counts and buttons reflect the materials
            // just consumed.
            OnItemSelected(DataShortcut.M_StarComposeData.SelectIndex());
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }
    }

    private void ShowAllComposePanel(params object[] objs)
    {
        StarComposeCellInfo composeInfo = DataShortcut.M_StarComposeData.GetStarComposeInfo();
        string strContent = string.Format(UserMgr.getInstance.languageReader["STARCOMPOSE_TEXT_ALLCOMPOSE_CUR_MAT"], composeInfo.M_LostAllCount, composeInfo.M_CurBagMatCount);
        // The total shown is the price times the number of possible composes, e.g. 50 × 2 = 100.
        acn.ShowAllComposePanel(composeInfo.M_ComposeItemCode, composeInfo.M_ComposeItemName, composeInfo.M_CanComposeCount.ToString() ,composeInfo.M_StrComposeQuality, composeInfo.M_MatItemName, strContent, composeInfo.M_CostType,composeInfo.M_CostPrice*composeInfo.M_CanComposeCount);
    }

    private void OnALLComposeClick(params object[] objs)
    {
        StarComposeCellInfo composeInfo = DataShortcut.M_StarComposeData.GetStarComposeInfo();
        // The count is recomputed from the bag at click time, so it can differ from what the panel
        // showed if the bag has changed since.
        BackPackMessage.OnItemsAllCompositeItemReq(composeInfo.M_ComposeItemCode,composeInfo.M_CanComposeCount);
    }

    private void OnALLComposeAck(params object[] objs)
    {
        int result = (int)objs[0];
        if (result == 0)
        {
            acn.ShowAllComposeSuccess();
            // Redraws before the success prompt so the row shows the new bag counts.
            OnItemSelected(DataShortcut.M_StarComposeData.SelectIndex());
            PromptDlg.getInstance.initSimple(LanguageKey.STAR_COMPOSE_SUCESS_ALL, -250f);
        }
        else
        {
            PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(result), -250f);
        }
    }

    private void OnResetSuccessRate(params object[] objs)
    {
        StarComposeCellInfo composeInfo = DataShortcut.M_StarComposeData.GetStarComposeInfo();
        acn.RefreshSuccessRate(composeInfo.M_SuccessRate);
    }

    #endregion
}
