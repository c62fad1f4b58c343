/*
 * Runs the super-group member detail dialog. OnCreateView stores the UserDetail passed with the
 * create event and, when acn is null, loads and instantiates the GroupDetail prefab. Once acn is
 * set, OnInitView sends a user-detail request, and OnUserDetailAck fills the view and sets the
 * three praise buttons. Clicking a praise button checks free praises, diamond times and diamond
 * cash locally before sending a praise request for the selected group. OnPraiseAck then refreshes
 * only the buttons and counts that the praise used.
 */
using System;
using UnityEngine;

public class SuperGroupDetailControl : BaseViewControl<SuperGroupDetailView>
{
    #region Resources Key
    private const string ResourceFolder = "Data/DialogPrefabs/SuperGroup";
    private const string ResoucreName = "GroupDetail";
    #endregion
    /// <summary>
    /// Set from the first create argument. It is the shown user, the target of the detail request
    /// and the default praise target.
    /// </summary>
    private UserDetail m_UserDetail;


    public SuperGroupDetailControl()
    { }

    protected override void OnInit()
    {
    }
    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.SUPERGROUPDETAIL_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SUPERGROUPDETAIL_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SUPERGROUPDETAIL_VIEW_CLOSE);
        AddCustomerEvent(GameEvent.SUPERGROUPDETAIL_PRAISE_CLICK, new EventHandler(OnPraiseClick));
        AddSingleViewEvent(GameEvent.SUPERGROUPDETAIL_PRAISE_ACK, new EventHandler(OnPraiseAck));
        AddSingleViewEvent(GameEvent.SUPERGROUPINFO_USERDETAIL_ACK, new EventHandler(OnUserDetailAck));
    }
    /// <summary>
    /// OnCreateView must run first, because m_UserDetail is dereferenced here; the reply arrives as
    /// SUPERGROUPINFO_USERDETAIL_ACK and is handled by OnUserDetailAck.
    /// </summary>
    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {

            SuperGroupMessage.OnSuperGroupUserDetailReq(m_UserDetail.userIndex);
        }
        else
        {
            Singleton<LogManager>.GetInstance().DebugLogError(string.Format("SuperGroupDetail View Missing!"));
        }
    }
    protected override void OnUpdate()
    {

    }

    /// <summary>
    /// Unloads only while acn exists, passing the same callback that LoadAsset registered.
    /// </summary>
    public override void Reset()
    {
        if (acn != null)
        {
            Singleton<AssetManager<GameObject>>.instance.Unload(ResoucreName, OnLoadFinish);
        }
    }
    protected override void OnCreateView(params object[] objs)
    {
        // objs[0] must be a UserDetail or the cast throws. When acn already exists no new prefab
        // is loaded, so a repeated create only changes the target user.
        m_UserDetail = (UserDetail)objs[0];
        if (acn == null)
        {
            LoadAsset();
        }
    }
    //加载预制
    private void LoadAsset()
    {
        // The shared asset manager's folder is set before every load so the name resolves under
        // this dialog's folder.
        Singleton<AssetManager<GameObject>>.instance.folder = ResourceFolder;
        Singleton<AssetManager<GameObject>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, ResoucreName, OnLoadFinish);
    }

    private void OnLoadFinish(GameObject asset, params object[] objs)
    {
        // The clone is not kept here; its own Awake registers it as the view.
        GameObject.Instantiate(asset);
    }

    /// <summary>
    /// The single praise button shows only when all three checks pass: group free times, the user's
    /// free praise and CanPraise on the selected user.
    /// </summary>
    private void RefreshPraiseOneState()
    {
        SuperGroupData data = DataShortcut.M_SuperGroupData;
        bool state = DataShortcut.M_SuperGroupData.HasFreeTimes() && DataShortcut.M_UserData.HasSuperGroupFreePraise() && DataShortcut.M_SuperGroupData.CanPraise();
        acn.RefreshPraiseOneState(state);
    }

    /// <summary>
    /// The ten button needs both diamond times left and cash at or above the small diamond cost.
    /// </summary>
    private void RefreshPraiseTenState()
    {
        SuperGroupData data = DataShortcut.M_SuperGroupData;
        int dimondCash = DataShortcut.GetMyDetail().M_DiamondCash;
        bool flag = data.HasDiamondTimes();
        acn.RefreshPraiseTenState(dimondCash >= Singleton<GlobalManager>.GetInstance().M_SuperGroupPraiseSDiamond && flag);
    }

    /// <summary>
    /// The hundred button checks cash against the large diamond cost only, with no times check.
    /// </summary>
    private void RefreshPraiseHunState()
    {
        int dimondCash = DataShortcut.GetMyDetail().M_DiamondCash;
        acn.RefreshPraiseHunState(dimondCash >= Singleton<GlobalManager>.GetInstance().M_SuperGroupPraiseBDiamond);
    }
    private void OnPraiseClick(params object[] objs)
    {
        // objs[0] must be a boxed int (the view sends 0, 1 or 2); an optional objs[1] overrides
        // the target user index.
        int cnt = (int)objs[0];
        int userIndex = objs.Length > 1 ? (int)objs[1] : m_UserDetail.userIndex;
        switch (cnt)
        {
            // 0 is the free praise, 1 costs M_SuperGroupPraiseSDiamond with limited times, and 2
            // costs M_SuperGroupPraiseBDiamond. Any other value skips the checks and is still
            // sent.
            case 0:
                {
                    if (!DataShortcut.M_UserData.HasSuperGroupFreePraise())
                    {
                        PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_PRAISE_FREE, -250);
                        return;
                    }
                }
                break;
            case 1:
                {
                    if (!DataShortcut.M_SuperGroupData.HasDiamondTimes())
                    {
                        PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(100002013), -250);
                        return;
                    }
                    if (DataShortcut.GetMyDetail().M_DiamondCash < Singleton<GlobalManager>.GetInstance().M_SuperGroupPraiseSDiamond)
                    {
                        PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_34, -250);
                        return;
                    }
                }
                break;
            case 2:
                {
                    if (DataShortcut.GetMyDetail().M_DiamondCash < Singleton<GlobalManager>.GetInstance().M_SuperGroupPraiseBDiamond)
                    {
                        PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_34, -250);
                        return;
                    }
                }
                break;
            default:
                break;
        }

        // The request needs a selected group; cnt goes out as a byte, so 2 becomes (byte)2.
        SuperGroupData data = DataShortcut.M_SuperGroupData;
        if (data.HasSelectSuperGroup())
        {
            SuperGroupMessage.OnSuperGroupPraiseReq(data.GetSelectSuperGroupID(), userIndex, (byte)cnt);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_PRAISE_ERROR, -250);
        }

    }
    private void OnPraiseAck(params object[] objs)
    {
        // objs[0] must be a boxed byte, since unboxing needs the exact type; objs[1] is the new
        // praise value shown.
        byte cnt = (byte)objs[0];
        int val = (int)objs[1];
        // A free praise (0) changes the free state and own count; a diamond praise may change the
        // cash and times that both diamond buttons depend on.
        if (cnt == 0)
        {
            RefreshPraiseOneState();
            acn.RefreshSelfPraiseCnt(DataShortcut.M_UserData.GetSuperGroupPraiseValue());
        }
        else
        {
            RefreshPraiseTenState();
            RefreshPraiseHunState();
        }
        acn.RefreshPraiseValue(val);
        // The prompt key is built from the count, so cnt 1 reads "SUPER_GROUP_PRAISE_CNT1".
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["SUPER_GROUP_PRAISE_CNT" + cnt], -250);
    }

    private void OnUserDetailAck(params object[] objs)
    {
        SuperGroupData data = DataShortcut.M_SuperGroupData;
        int praise = DataShortcut.M_UserData.GetSuperGroupPraiseValue();
        // The praise value shown comes from the group data's selected count, not from
        // m_UserDetail.
        acn.RefreshUserDetail(m_UserDetail.strHeadTime, m_UserDetail.M_VIPLevel, m_UserDetail.M_Membership, m_UserDetail.M_Gender,
            m_UserDetail.M_NickName, m_UserDetail.M_Level, m_UserDetail.GetConstellation(), m_UserDetail.province,
            m_UserDetail.city, m_UserDetail.coupleName, data.GetSelectPraiseCount(), praise, m_UserDetail.GetDressItemCodeByType(DressUpType.HeadFrame).ToString());
        RefreshPraiseOneState();
        RefreshPraiseTenState();
        RefreshPraiseHunState();
    }
}
