/*
 * Drives the paged photo wall for the member selected on the blog home page, linking
 * FriendsPhotoView to the shared FriendsPhotoData. Opening the view rebinds the collection and
 * clears old data. Unless HasInOtherForbidden reports true, it also requests page 0. photoListAck
 * then points the collection at the member's stored list and commits it. Later pages come from the
 * paging task set up in AddAllTask, and a photo click opens a preview built from every stored
 * large photo name.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendsPhotoControl : PagingViewControl<FriendsPhotoView>
{
    /// <summary>
    /// Member whose photos are shown. It is read from the home page selection each time the view
    /// initialises and is used as the key for every data lookup.
    /// </summary>
    long m_Memberid;

    private FriendsPhotoData friendsPhotoData
    {
        get { return DataShortcut.M_FriendsPhotoData; }
    }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        AddCreateViewEvent(GameEvent.FRIENDSPHOTO_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FRIENDSPHOTO_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FRIENDSPHOTO_VIEW_CLOSE);
        AddCustomerEvent(GameEvent.FRIENDSPHOTO_PHOTOLIST_ACK, photoListAck);
        AddSingleViewEvent(GameEvent.FRIENDSPHOTO_PHOTO_CLICK, OnPhotoClick);
    }

    protected override void OnCreateView(params object[] objs)
    {
        
    }

    protected override void OnInitView(params object[] objs)
    {
        if (acn != null)
        {
            acn.ResetView();
            acn.Init(friendsPhotoData.GetPhotoDataCollection());
            // Each cell index maps to its entry's switch value: 0 for a month header, 1 for a
            // photo.
            acn.OnResourceHandler((int index) => { return DataShortcut.M_FriendsPhotoData.GetResouceByCellIndex(index); });
            m_Memberid = DataShortcut.M_FriendsBlogHomePageData.GetSelectMemberId();
            //此写法为约定写法，因为无论第一次进入还是刷新都会执行此处这段代码，故需先清除在加
            friendsPhotoData.Reset();
            // Commits the cleared collection before the first request goes out.
            friendsPhotoData.AcceptChanges();
            bool pass = DataShortcut.M_FriendsBlogHomePageData.HasInOtherForbidden();
            if (!pass)
            {
                // The page 0 request carries the first stored entry's dynamic id, or 0 when
                // nothing is stored for the member.
                FriendsBlogMsg.OnPhotoReq(0, m_Memberid, DataShortcut.M_FriendsPhotoData.GetMaxId(m_Memberid));
                acn.SetObj(m_Memberid);
                AddTasksEventById(m_Memberid);
            }
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FriendsPhoto View Missing!");
        }      
    }

    protected override void OnUpdate()
    {
        
    }

    public override void Reset()
    {
        friendsPhotoData.ClearDataInformation(m_Memberid);
    }

    void photoListAck(params object[] arg)
    {
        // The empty label is decided from the member's stored count before the collection is
        // pointed at that list.
        acn.ShowEmptyLabel(friendsPhotoData.GetDataInformationCount(m_Memberid) == 0);
        friendsPhotoData.AddToDataCollection(m_Memberid);
        friendsPhotoData.AcceptChanges();
    }

    protected override Dictionary<object, CPagingTask> GetCTasks(object id)
    {
        return DataShortcut.M_FriendsPhotoData.GetCTaskDic();
    }

    protected override Dictionary<object, SPagingTask> GetSTasks(object id)
    {
        return DataShortcut.M_FriendsPhotoData.GetSTaskDic();
    }

    public override void AddAllTask()
    {
        AddSTask(m_Memberid, (int page) => { 
            // Each later page is requested with the current max id, and the reply's two flags are
            // passed on to CheckAfterSever together with the member id.
            FriendsBlogMsg.OnPhotoReq(page, m_Memberid, DataShortcut.M_FriendsPhotoData.GetMaxId(m_Memberid), (bool s, bool count) => { CheckAfterSever(m_Memberid, s, count); }); 
        },
            () => { return DataShortcut.M_FriendsPhotoData.GetDataInformationCount(m_Memberid); });
    }

    void OnPhotoClick(params object[] objs)
    {
        // objs[0] is the data index sent by FriendsPhotoView.OnItemClick, and it indexes the
        // member's full list, header entries included.
        int index = (int)objs[0];
        List<PhotosInfo> data = DataShortcut.M_FriendsPhotoData.GetDataInformations(m_Memberid);
        List<string> photos = new List<string>();
        for (int i = 0; i < data.Count; i++)
        {
            string name = data[i].M_PhoneName_Big;
            // Month header entries have no photo name, so they are left out of the preview list;
            // the clicked index therefore need not match a position in photos.
            if (!string.IsNullOrEmpty(name))
            {
                photos.Add(data[i].M_PhoneName_Big);
            }
        }
        string url = data[index].M_PhoneName_Big;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FRIENDSBLOGPREVIEW_VIEW_OPEN_CLICK, url, photos);
    }
}
