/*
 * Runs the list of a member's own blog entries inside the friends-blog home page. When a home page
 * is entered (ENTER_HOME_ACK), it records the selected member id. Unless HasInOtherForbidden
 * reports true, it then switches the shared list type to My and requests the first page. Pull-down
 * refresh, delete and pin each clear the My list and request it again. The list type in use when
 * the view opened is kept so Reset can restore it after clearing the My data.
 */
using System;

public class FriendsBlogMyDynamicControl : FriendsBlogListControl {
    private long memberid;

    private FriendsListType _LastListType;

    protected override void AddEvent() {
        AddSingleViewEvent(GameEvent.FRIENDSBLOG_ITEMTOUCH, OnItemTouch);
        AddCreateViewEvent(GameEvent.FRIENDSBLOGMYDYNAMIC_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FRIENDSBLOGMYDYNAMIC_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FRIENDSBLOGMYDYNAMIC_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGHOMEPAGE_ENTER_HOME_ACK, OnEnterHomeAck);
        AddBaseEvent();
    }

    protected override void OnCreateView(params object[] objs) { }

    protected override void OnInitView(params object[] objs) {
        if (this.acn != null) {
            FriendsBlogHomePageData data = DataShortcut.M_FriendsBlogHomePageData;
            this.acn.Init(this.GetDataCollection());
            // Saved so Reset can put the shared list type back after this control switches it to
            // My.
            this._LastListType = this.data.GetFriendListType();
        } else {
            Singleton<LogManager>.instance.DebugLogError("FriendsBlogMyDynamic View Missing!");
        }
    }

    protected override FriensBlogDataCollection GetDataCollection() { return this.data.GetMyFriendsBlogData(); }

    private void OnEnterHomeAck(params object[] objs) {
        var data = DataShortcut.M_FriendsBlogHomePageData;
        this.memberid = data.GetSelectMemberId();
        var asshole = data.HasInOtherForbidden();
        if (asshole == false) {
            this.data.SetFriendListType(FriendsListType.My);
            this.acn.SetObj((object)FriendsListType.My);
            this.data.UpdateCurrentId((object)this.memberid);
            this.AddTasksEventById((object)this.memberid);
            // When the reply arrives, the empty-list tip is shown only if no My entries were
            // loaded.
            FriendsBlogMsg.OnBlogListReq(m_InitPage, 3, this, this.memberid, (s, b) => { this.acn.SetTip(this.data.GetDataInformationCount((object)FriendsListType.My, null) == 0); });
        }
    }

    /// <summary>
    /// Registers the two paging tasks for the My list. One fetches entry details for a page range;
    /// the other requests further pages and checks each reply with CheckAfterSever. Both read the
    /// loaded count from the My list.
    /// </summary>
    public override void AddAllTask() {
        this.AddCTask((object)FriendsListType.My, (Action<int,int,int>)((page, index, count) => {
            this.DyDetailReq(page, index, count, FriendsListType.My);
            }), (Func<int>)(() => { return this.data.GetDataInformationCount((object)FriendsListType.My, null); }), 10, 0);
        this.AddSTask((object)FriendsListType.My, (Action<int>)(page => FriendsBlogMsg.OnBlogListReq(page, 3, this, this.memberid, (Action<bool, bool>)((s, data) => this.CheckAfterSever((object)FriendsListType.My, s, data)))), (Func<int>)(() => this.data.GetDataInformationCount((object)FriendsListType.My, null)), 0);
    }

    protected override void GetDefaultComment(FriendsBlog blog) { }

    protected override void DropDownRefreshClick(params object[] objs) {
        // The event is shared by every list view, so only a refresh raised by this control's own
        // view is handled.
        if (objs[1] != (object)this.acn)
            return;
        this.isDownDrag = true;
        this.data.SetFriendListType(FriendsListType.My);
        FriendsBlogMsg.OnBlogListReq(m_InitPage, 3, this, this.memberid, null);
    }

    protected override void RefreshCells(params object[] objs) {
        this.data.MyBlogAccpetChange();
    }
    protected override void AddToDataCollection() { this.data.AddDataToMyCollection(); }

    protected override FriendsBlog GetFriendsblogByIndex(int index) { return this.data.GetMyFriendBlogByIndex(index); }

    protected override void OnDelClick(params object[] objs) {
        var index = (int)objs[0];
        var blog = this.GetFriendsblogByIndex(index);
        var dyid = blog.M_Id;
        // Once the server confirms the delete, the entry is dropped by id from the All and Hot
        // lists, and the My list is emptied and fetched again. acn is passed as the second
        // argument so the view check in DropDownRefreshClick passes.
        FriendsBlogMsg.DeleteDy(dyid, () => {
            var list = data.GetDataInformations((object)FriendsListType.All, null);
            for (int i = 0; i < list.Count; i++) {
                if (list[i].M_Id == dyid) {
                    data.RemoveDataInformationByIndex((object)FriendsListType.All, i);
                }
            }

            var hotList = data.GetDataInformations((object)FriendsListType.Hot, null);
            for (int i = 0; i < hotList.Count; i++) {
                if (hotList[i].M_Id == dyid) {
                    data.RemoveDataInformationByIndex((object)FriendsListType.Hot, i);
                }
            }

            data.ClearDataInformation((object)FriendsListType.My);
            data.ClearMyData();
            DropDownRefreshClick(new object[] { FriendsListType.My, acn });
            this.acn.ResetView();
        });
    }
    protected override void OnTOPClick(params object[] objs) {
        var index = (int)objs[0];
        var blog = this.GetFriendsblogByIndex(index);
        var dyid = blog.M_Id;
        // Toggles pinning: an entry with M_Top 0 is sent as 1, and any other value is sent as 0.
        var isTop = 0;
        if (blog.M_Top == 0) {
            isTop = 1;
        }

        FriendsBlogMsg.TopDy(dyid, isTop, () => {
            data.ClearDataInformation((object)FriendsListType.My);
            data.ClearMyData();
            DropDownRefreshClick(new object[] { FriendsListType.My, acn });
            this.acn.ResetView();
        });
    }

    protected override void OnUpdate() { }

    public override void Reset() {
        this.data.ClearDataInformation((object)FriendsListType.My);
        this.data.ClearMyData();
        this.data.SetFriendListType(this._LastListType);
    }
}
