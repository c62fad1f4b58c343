/*
 * Drives the gift box view. It registers the view's create, open and close events, and when the
 * view is initialised it fills the view's grid with one index for each gift returned by the blog
 * list data.
 */
using System.Collections.Generic;

/// <summary>
/// 交友礼物盒
/// </summary>
public class FriendsBlogGiftboxControl : BaseViewControl<FriendsBlogGiftboxView>
{
    public FriendsBlogGiftboxControl()
        : base()
    {
    }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.FRIENDSBLOGGIFTBOX_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FRIENDSBLOGGIFTBOX_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FRIENDSBLOGGIFTBOX_VIEW_CLOSE);
    }

    protected override void OnCreateView(params object[] objs)
    {

    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            List<int> itemList = new List<int>();
            // Only the indexes 0 to Count-1 are passed, not the gifts themselves. With no gifts
            // the list is empty and the view refreshes a grid of zero cells.
            for (int i = 0; i < DataShortcut.M_FriendsBlogListData.GetGifts().Count; i++)
            {
                itemList.Add(i);
            }

            acn.RefreshItems(itemList);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FriendsBlogGiftbox View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {

    }
}
