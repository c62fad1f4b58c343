/*
 * Runs the rename-card flow. On the create event it loads and instantiates the view prefab if none
 * is bound. On open it resets the view and asks the server whether a name is already booked. A
 * rename is sent twice: first as a query with flag 0, and after the player confirms the name, as
 * an update with flag 1. m_NewFlag records which of the two the next reply answers. After a
 * successful update, one rename card is taken from the bag data.
 */
using UnityEngine;

public class RenameCardControl : BaseViewControl<RenameCardView>
{
    private const string ResourceFolder = "Data/Prefabs/Bag";
    private const string ResoucreName = "RenameCard";

    private string m_UpdateName;
    private int m_IsNotice;
    /// <summary>
    /// 0 for the query step and 1 for the update step. RespondChangeName reads it to tell the two
    /// replies apart.
    /// </summary>
    private int m_NewFlag;
    #region base method
    public RenameCardControl()
    {
    }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.RENAMECARD_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.RENAMECARD_VIEW_CLOSE);

        AddSingleViewEvent(GameEvent.RENAMECARD_CHECK_NAME_IS_BOOK_ACK, RespondCheckNameIsBook);
        AddSingleViewEvent(GameEvent.RENAMECARD_RENAME_CLICK, RequestChangeName);
        AddSingleViewEvent(GameEvent.RENAMECARD_RENAME_ACK, RespondChangeName);

        AddCustomerEvent(GameEvent.RENAMECARD_VIEW_CREATE, OnCreateView);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            acn.ClearData();
            acn.HideReNameView();
            ReNameCardMessage.RequestCheckNameIsBook();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("ReNameCard View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    private void OnCreateView(params object[] objs)
    {
        // Loads the prefab only when no view is bound, so repeated create events do not stack
        // copies.
        if (acn == null)
        {
            LoadAsset();
        }
    }

    private void LoadAsset()
    {
        AssetManager<GameObject>.instance.folder = ResourceFolder;
        AssetManager<GameObject>.instance.LoadAsset(AssetUpdate.instance, ResoucreName, OnLoadFinish);
    }
    private void OnLoadFinish(GameObject asset, params object[] objs)
    {
        // The instance is not kept here. The view binds itself through the open event raised in
        // its own Awake.
        GameObject go = GameObject.Instantiate(asset) as GameObject;
    }
    #endregion

    private void RequestChangeName(params object[] objs)
    {
        m_UpdateName = objs[0].ToString();
        m_IsNotice = (int)objs[1];

        // A name made only of whitespace is rejected locally, and no request is sent.
        if (m_UpdateName.Trim().Length == 0)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["BABYNAME_NONE"], "Notice");
            return;
        }

        SendQueryChangeNameMsg();
    }

    private void RespondCheckNameIsBook(params object[] objs)
    {
        int result = (int)objs[0];

        // Result 1 means a name is booked. The player confirms it to go on to the rename view or
        // cancels to close. Any other value opens the rename view directly.
        if (result == 1)
        {
            PopNotice(string.Format(UserMgr.getInstance.languageReader["RENAMECARD_TIP1"], objs[1].ToString()), delegate()
            {
                OpenReNameView();

            }, delegate()
            {
                acn.CloseView();
            });
        }
        else
        {
            OpenReNameView();
        }
    }

    private void SendQueryChangeNameMsg()
    {
        m_NewFlag = 0;
        ReNameCardMessage.RequestChangeName(m_UpdateName, m_IsNotice, m_NewFlag);
    }

    private void SendUpdateChangeNameMsg()
    {
        m_NewFlag = 1;
        ReNameCardMessage.RequestChangeName(m_UpdateName, m_IsNotice, m_NewFlag);
    }

    private void RespondChangeName(params object[] objs)
    {
        int result = (int)objs[0];
        
        // This branch handles the reply to the flag-0 query. Any result code not listed does
        // nothing.
        if (m_NewFlag == (int)emChangeNameFlag.emQuery)
        {
            if (result == (int)emChangeNameRst.emNicknameRenameOK)
            {
                acn.HideReNameView();

                // The view is hidden while the confirm notice is up. Confirm sends the flag-1
                // update, and cancel shows the view again so the name can be edited.
                PopNotice(string.Format(UserMgr.getInstance.languageReader["RENAMECARD_TIP7"], acn.GetReName()), SendUpdateChangeNameMsg, OpenReNameView);
            }
            else if (result == (int)emChangeNameRst.emNicknameRenameNameExist)
            {
                ShowPromptDlg("RENAMECARD_TIP8");
            }
            else if (result == (int)emChangeNameRst.emNicknameRenameErrorDBError)
            {
                ShowPromptDlg("RENAMECARD_TIP10");
            }
            else if (result == (int)emChangeNameRst.emNicknameRenameErrorNameLength)
            {
                ShowPromptDlg("LANGUUAGE_KEY_199");
            }
            else if (result == (int)emChangeNameRst.emNicknameRenameErrorNoCard)
            {
                ShowPromptDlg("RENAMECARD_TIP9");
            }
            else if (result == (int)emChangeNameRst.emNicknameRenameDataNotRefesh)
            {                
                ShowPromptDlg("STATE_NEW_PLAYER_CHAR_CREAT_ACK_TIP2");
            }
        }
        else if (result == (int)emChangeNameRst.emNicknameRenameOK)
        {
            #region handle bag message
            // After the update succeeds, a card with more than one use loses one use; otherwise
            // the card is removed from the bag. Each case raises its own bag event.
            BagInformation bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(ItemHelper.GetRenameCardItemcode());
            if (bagInfo.GetTimes() > 1)
            {
                bagInfo.AddTimes(-1);

                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_DBLCLICK_ACK, result);
            }
            else
            {
                DataShortcut.M_BagData.RemoveItem(ItemHelper.GetRenameCardItemcode());

                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_MSG_HOWARDROBE_ACK);
            }
            #endregion

            ShowPromptDlg("RENAMECARD_TIP11");

            acn.CloseView();
        }
        else if (result == (int)emChangeNameRst.emNicknameRenameNameExist)
        {
            ShowPromptDlg("RENAMECARD_TIP8");

            // A name taken during the update step reopens the view so another name can be tried.
            OpenReNameView();

        }
        else if (result == (int)emChangeNameRst.emNicknameRenameErrorDBError)
        {
            ShowPromptDlg("RENAMECARD_TIP10");

            acn.CloseView();
        }
        else if (result == (int)emChangeNameRst.emNicknameRenameErrorNoCard)
        {
            ShowPromptDlg("RENAMECARD_TIP9");

            acn.CloseView();
        }
    }

    private void OpenReNameView()
    {
        acn.ShowReNameView();
    }


    private void ShowPromptDlg(string content)
    {
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[content], "Notice");
    }

    private void PopNotice(string content, NoticeDlgControl.NoticeBtnClick confirmcallback = null, NoticeDlgControl.NoticeBtnClick cancelcallback = null)
    {
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, content,
            confirmcallback,
            cancelcallback);

    }
}
