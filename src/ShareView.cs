/*
 * Share popup view. On Awake it wires the save button and five platform buttons and announces
 * itself to the controller, and OnDestroy undoes both. Each platform button raises the share-click
 * event with its ShareSDK platform type. The picture loads asynchronously from a path and can be
 * saved to a file.
 */
using UnityEngine;
using System.Collections;
using cn.sharesdk.unity3d;

public class ShareView : BaseView
{
    [SerializeField]
    private UITexture m_TexturePicture;

    [SerializeField]
    private UIEventListener m_SaveImage;

    [SerializeField]
    private UIEventListener m_ButtonWeibo;

    [SerializeField]
    private UIEventListener m_ButtonWeChatSession;

    [SerializeField]
    private UIEventListener m_ButtonWeChatTimeLine;

    [SerializeField]
    private UIEventListener m_ButtonQZone;

    [SerializeField]
    private UIEventListener m_ButtonQQFriend;

    [SerializeField]
    private PopupClose m_PopupClose;

	void Awake()
	{
        m_SaveImage.onClick += OnButtonSaveImageClick;
        m_ButtonWeibo.onClick += OnButtonWeiboClick;
        m_ButtonWeChatSession.onClick += OnButtonWeChatSessionClick;
        m_ButtonWeChatTimeLine.onClick += OnButtonWeChatTimeLineClick;
        m_ButtonQZone.onClick += OnButtonQZoneClick;
        m_ButtonQQFriend.onClick += OnButtonQQFriendClick;

        GameEventControl.instance.TriggerEvent(GameEvent.SHARE_VIEW_OPEN, this);
	}

    void OnDestroy()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHARE_VIEW_CLOSE);

        m_SaveImage.onClick -= OnButtonSaveImageClick;
        m_ButtonWeibo.onClick -= OnButtonWeiboClick;
        m_ButtonWeChatSession.onClick -= OnButtonWeChatSessionClick;
        m_ButtonWeChatTimeLine.onClick -= OnButtonWeChatTimeLineClick;
        m_ButtonQZone.onClick -= OnButtonQZoneClick;
        m_ButtonQQFriend.onClick -= OnButtonQQFriendClick;
    }

    public void SetTexture(string picPath)
    {
        // Loading runs as a coroutine on this MonoBehaviour, so the view's GameObject must be
        // active when this is called.
        StartCoroutine(LoadPicture(picPath));
    }

    IEnumerator LoadPicture(string picPath)
    {
        WWW wwwPic = new WWW(picPath);
        yield return wwwPic;
        if (wwwPic.error == null)
        {
            m_TexturePicture.mainTexture = wwwPic.texture;
        }
    }

    public void ClosePanel()
    {
        m_PopupClose.Close();
    }

    private void OnButtonSaveImageClick(GameObject obj)
    {
        // The main texture is cast with as, so a texture that is not a Texture2D arrives as null;
        // the saved prompt is shown right after the call.
        WebFileUtil.SaveTextureToFile(m_TexturePicture.mainTexture as Texture2D);
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FRIENDSBLOG_SAVESUC"], -250.0f);
    }

    private void OnButtonWeiboClick(GameObject obj)
    {
        // The platform buttons differ only in the PlatformType they send as the event argument.
        GameEventControl.instance.TriggerEvent(GameEvent.SHARE_BUTTONSHARE_CLICK, PlatformType.SinaWeibo);
    }

    private void OnButtonWeChatSessionClick(GameObject obj)
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHARE_BUTTONSHARE_CLICK, PlatformType.WeChat);
    }

    private void OnButtonWeChatTimeLineClick(GameObject obj)
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHARE_BUTTONSHARE_CLICK, PlatformType.WeChatMoments);
    }

    private void OnButtonQQFriendClick(GameObject obj)
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHARE_BUTTONSHARE_CLICK, PlatformType.QQ);
    }

    private void OnButtonQZoneClick(GameObject obj)
    {
        GameEventControl.instance.TriggerEvent(GameEvent.SHARE_BUTTONSHARE_CLICK, PlatformType.QZone);
    }
}
