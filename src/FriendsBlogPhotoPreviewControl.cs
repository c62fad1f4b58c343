/*
 * Prepares the photo preview screen from event arguments. On creation it takes the chosen photo
 * name and the full list of photo names and finds where that photo sits in the list. On view init
 * it passes the photo base URL, that position and the list to the view's InitPhotos, which lays
 * out the carousel.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 交友日志照片预览界面控制器
/// </summary>
public class FriendsBlogPhotoPreviewControl : BaseViewControl<FriendsBlogPhotoPreviewView>
{
    FriendsBlogPhotoPreviewView m_View { get { return acn; } }
    private int m_PhotoIndex;
    private List<string> m_Photos;
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.FRIENDSBLOGPREVIEW_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.FRIENDSBLOGPREVIEW_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FRIENDSBLOGPREVIEW_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGPREVIEW_SAVE_CLICK, OnPhotoSaveClick);
        AddSingleViewEvent(GameEvent.FRIENDSBLOGPREVIEW_REFRESH_PAGE, RefreshPage);
    }

    protected override void OnCreateView(params object[] objs)
    {
        string photo = (string)objs[0];
        m_Photos = (List<string>)objs[1];
        // FindIndex matches by substring and takes the first hit, so "12" in ["112","12"] gives 0,
        // and no match gives -1.
        m_PhotoIndex = m_Photos.FindIndex(s =>
        {
            return s.Contains(photo);
        });     
    }

    protected override void OnInitView(params object[] objs)
    {
        if (m_View != null)
        {
            m_View.InitPhotos(Singleton<GlobalManager>.instance.M_FriendsBlogPhotoUrl, m_PhotoIndex, m_Photos);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("FriendsBlogPreview View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        m_PhotoIndex = 0;
        m_Photos.Clear();
    }

    private void RefreshPage(params object[] objs)
    {
    }

    private void OnPhotoSaveClick(params object[] objs)
    {
    }
}
