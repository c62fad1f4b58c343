/*
 * Shows the detail of one of a friend's two marks. The create event supplies which mark to show:
 * index 0 selects Mark1 and any other value selects Mark2. It also says whether the source is the
 * blog list's first page. When the view binds, the mark id and nickname come either from the blog
 * entry at the stored index or from the user currently selected on the blog home page.
 */
using UnityEngine;

public class friendmarkdetailControl : BaseViewControl<friendmarkdetailView>
{
    /// <summary>
    /// 0 picks the first mark; any other value picks the second.
    /// </summary>
    private int m_selectIndex;
    private bool isFirstPage;
    /// <summary>
    /// Only assigned when isFirstPage is true; otherwise it keeps its earlier value.
    /// </summary>
    private int blogIndex;
    #region override method

    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.FRIENDMARKDETAIL_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FRIENDMARKDETAIL_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FRIENDMARKDETAIL_VIEW_CLOSE);
    }

    /// <summary>
    /// Expected layout of objs: [0] is an int mark index, [1] is a bool first-page flag, and [2] is
    /// an int blog index that is read only when the flag is true.
    /// </summary>
    protected override void OnCreateView(params object[] objs)
    {
        m_selectIndex = (int)objs[0];
        isFirstPage = (bool)objs[1];
        if (isFirstPage)
        {
            blogIndex = (int)objs[2];
        }
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            int id = 0;
            string name = string.Empty;
            if (isFirstPage)
            {
                FriendsBlogListData data = DataShortcut.M_FriendsBlogListData;
                FriendsBlog FriendBlogInfo = data.GetFriendBlogByIndex(blogIndex);
                if (m_selectIndex == 0)
                {
                    id = FriendBlogInfo.M_Mark1;
                }
                else
                {
                    id = FriendBlogInfo.M_Mark2;
                }
                name = FriendBlogInfo.M_NickName;
            }
            else
            {
                // On the home-page path the member id comes from the current selection, and the
                // mark ids come from that member's BlogUser record.
                FriendsBlogHomePageData data = DataShortcut.M_FriendsBlogHomePageData;
                long memberId = data.GetSelectMemberId();
                BlogUser blogUser = DataShortcut.M_FriendsBlogUserData.GetInformation(memberId);
                if (m_selectIndex == 0)
                {
                    id = blogUser.M_Mark1;
                }
                else
                {
                    id = blogUser.M_Mark2;
                }
                name = blogUser.NickName;
            }
            acn.refreshUI(name, id);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("friendmarkdetail View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {

    }
    #endregion
}
