/*
 * Lays out one blog entry in a blog feed list whenever its UIDataCell supplies a FriendsBlog. Text
 * is cut to about fontMaxLine lines by a width estimate in IsChinaString before it is rendered as
 * HTML. Like the detail view, Awake stores the baseline transforms. The handler fills the header
 * and badges, renders a forwarded blog's source text, and calls SetContent. SetContent places the
 * song, photo and bottom blocks and returns a height that the handler adds to the background
 * scale.
 */
using UnityEngine;
using System;


public class BlogItemInfo : MonoBehaviour
{

    /// <summary>
    /// 数据容器(只能是UIDataCell类型)
    /// </summary>
    [SerializeField]
    private UIDataCell dataCell;

    [SerializeField]
    private NGUIHTML html;

    [SerializeField]
    private Transform bg;

    [SerializeField]
    private Transform bg2;

    [SerializeField]
    private Transform bottom;

    [SerializeField]
    private UILabel blogLabel;

    [SerializeField]
    private float photoHeigh;
    [SerializeField]
    private float songHeigh;

    [SerializeField]
    private GameObject m_song;

    [SerializeField]
    private GameObject photos;

    [SerializeField]
    private UIPhoto[] manyPhoto;
    [SerializeField]
    private UIPhoto singlephotoTex;

    [SerializeField]
    private UIPhoto headPhoto;

    [SerializeField]
    private Vector3 offsetScale;
    [SerializeField]
    private Vector3 offsetPos;

    [SerializeField]
    private UIPhoto songphoto;
    [SerializeField]
    private UILabel m_songvote;
    [SerializeField]
    private UIFilledSprite[] m_songscore;
    [SerializeField]
    private GameObject m_songplay;
    [SerializeField]
    private GameObject m_songpause;
    [SerializeField]
    private UILabel m_singer;
    [SerializeField]
    private UILabel m_songNmae;

    [SerializeField]
    private NGUIHTML m_srcContent;

    [SerializeField]
    private GameObject m_center;

    [SerializeField]
    private TargetOpen m_targetOpen;

	[SerializeField]
	ResourceLoad[] marks;

    /// <summary>
    /// Number of text lines kept; the layout treats each line as 50 units high.
    /// </summary>
    [SerializeField]
    private int fontMaxLine = 4;

    private Vector3 bgDefaultScale;
    private Vector3 bgDefaultScale2;
    private Vector3 bottomDefaultPos;
    private Vector3 photoDefaultPos;
    private Vector3 songDefaultPos;

    private void Awake()
    {
        if (dataCell == null)
            dataCell = NGUITools.FindInParents<UIDataCell>(gameObject);
        if (dataCell != null)
            dataCell.ELementChanging += HandleELementChanging;
        
        bgDefaultScale = bg.localScale;
        bgDefaultScale2 = bg2.localScale;
        bottomDefaultPos = bottom.localPosition;
        photoDefaultPos = photos.transform.localPosition;
        songDefaultPos = m_song.transform.localPosition;
        singlephotoTex.M_DownFilePath = GlobalManager.instance.M_FriendsBlogPhotoUrl;
        foreach(UIPhoto photo in manyPhoto)
        {
            photo.M_DownFilePath = GlobalManager.instance.M_FriendsBlogPhotoUrl;
        }
    }

    /// <summary>
    /// Estimates the text width by counting characters below 128 as half of perSize and all others
    /// as a full perSize. It first reserves 3 × perSize for the ellipsis. With maxWidth 400 and
    /// perSize 50, the budget is 250, so a string of ASCII letters is cut after 9 characters and
    /// "..." is appended. An empty string, or one that fits, comes back unchanged.
    /// </summary>
    private string IsChinaString(string CString, int maxWidth, int perSize)
    {
        int count = perSize * 3;
        maxWidth = maxWidth - count;
        for (int i = 0; i < CString.Length; i++)
        {
            int tCount = CString[i] < 128 ? perSize / 2 : perSize;
            if ((maxWidth - tCount) > 0)
            {
                maxWidth = maxWidth - tCount;
            }
            else
                return CString.Substring(0, i) + "...";
        }
        return CString;
    }

    private void HandleELementChanging(object data)
    {
        if (enabled)
        {
            // Unlike the detail view, the data here is the blog itself.
            FriendsBlog blog = data as FriendsBlog;
            float contentHigh;
            float offset = 0;
                m_targetOpen.Close();
                headPhoto.textureNameEx = blog.M_HeadPhoto;
                marks[0].gameObject.SetActive(blog.M_Mark1 > 0);
                marks[1].gameObject.SetActive(blog.M_Mark2 > 0);
                marks[0].resourceName = blog.M_Mark1.ToString();
                marks[1].resourceName = blog.M_Mark2.ToString();
                if (blog.M_SrcId != 0)
                {
                    if(!string.IsNullOrEmpty(blog.M_BlogContent))
                    {
                        // Four times the line width at 50 per full-width character allows roughly
                        // four lines of source text.
                        string srcStr = IsChinaString(blog.M_BlogContent, m_srcContent.maxLineWidth * 4, (int)50);
                        string strs = HtmlWord.ProcessText(srcStr);
                        m_srcContent.html = "<p><font color=#333333>" + strs + "</font></p>";
                    }
                    else
                    {
                        m_srcContent.html = string.Empty;
                    }
                    float fontMaxStr = fontMaxLine * 50;
                    // The scaled height of the source text, less offsetPos.y, pushes m_center down
                    // and is added to the background height.
                    offset = m_srcContent.CurrentHigh * m_srcContent.transform.localScale.y - offsetPos.y;
                    FriendsBlogListData friendBlogListData = DataShortcut.M_FriendsBlogListData;
                    FriendsBlog srcBlog = friendBlogListData.GetFriendBlogById((int)blog.M_SrcId);
                    contentHigh = SetContent(srcBlog, true);
                }
                else
                {
                    m_srcContent.html = string.Empty;
                    contentHigh = SetContent(blog);
                }

                m_center.transform.localPosition = new Vector3(0, -offset, 0);
                bg.localScale = bgDefaultScale + new Vector3(0, contentHigh + offset, 0);
        }
    }

    /// <summary>
    /// A null blog, such as a forwarded source that is not in the list data, shows the localized
    /// not-found text and no song or photos.
    /// </summary>
    private float SetContent(FriendsBlog blog, bool src = false)
    {
        if (blog != null)
        {
            string oldStr = src ? "@" + blog.M_TotalName + ":" + blog.M_BlogContent : blog.M_BlogContent;
            string str = IsChinaString(oldStr, html.maxLineWidth*4, (int)50);

            string text = HtmlWord.ProcessText(str);
            html.html = "<p><font color=#333333>" + text + "</font></p>";
        }
        else
        {
            html.html = "<p><font color=#333333>" + UserMgr.getInstance.languageReader["FRIENDSBLOG_THISBLOGCANTFOUND"] + "</font></p>";
        }
        float fontmaxhigh = fontMaxLine * 50;
        // The unused part of the fixed text area, in parent units. If fontMaxLine is 4, the area
        // is 200; text 120 high at scale 0.5 gives 40, and every block below the text moves up by
        // that much.
        float contentHigh = (fontmaxhigh - html.CurrentHigh) * html.transform.localScale.y;
        bool havePhoto = blog != null && blog.M_HavePhoto;
        bool haveSong = blog != null && blog.M_HaveSong;
        // With no photos the offset starts at photoHeigh, otherwise at offsetPos.y; a song
        // replaces it with songHeigh.
        float offset = !havePhoto ? photoHeigh : offsetPos.y;

        if (haveSong)
        {
            m_song.transform.localPosition = songDefaultPos + new Vector3(0, contentHigh, 0);
            offset = songHeigh;
            int songId = blog.m_BlogDetail.M_SongId;
            string shareExternalPic = Singleton<PlayerMusicInfoModel>.instance[songId].shareExternalPic;
            // The cover URL is split into path and file name at the last '/', the same way as in
            // the detail view.
            int index = shareExternalPic.LastIndexOf("/");
            string fileName = shareExternalPic.Substring(index + 1);
            string filePath = shareExternalPic.Substring(0, index + 1);
            songphoto.M_DownFilePath = filePath;
            songphoto.textureNameEx = fileName;
            m_songvote.text = DataShortcut.M_MusicPlayData.GetMusicVote((int)songId) + string.Empty;
            m_singer.text = blog.M_Singer;
            m_songNmae.text = blog.M_SongInfo;

            float songScore = DataShortcut.M_MusicPlayData.GetMusicScore((int)songId) / 1000f;
            for (int i = 0; i < m_songscore.Length; i++)
            {
                m_songscore[i].fillAmount = songScore - i;
            }
            // Only the toggle that matches the play state stays active: pause when this blog is
            // the one playing, play otherwise.
            bool isPlay = DataShortcut.M_FriendsBlogListData.GetPlayDyId() == blog.M_Id;
            m_songpause.SetActive(false);
            m_songplay.SetActive(false);
            m_songpause.SetActive(isPlay);
            m_songplay.SetActive(!isPlay);
        }
        photos.transform.localPosition = photoDefaultPos + new Vector3(0, contentHigh + offset, 0);
        if (havePhoto)
        {
            // One picture uses the large texture. Several pictures fill the "_s" grid slots, and
            // unused slots are hidden.
            bool isSingle = blog.M_PicCount == 1;
            if (isSingle)
            {
                singlephotoTex.alpha = 1;
                singlephotoTex.gameObject.SetActive(true);
                singlephotoTex.textureNameEx = blog.M_Pics[0];
                for (int i = 0; i < manyPhoto.Length; i++)
                {
                    manyPhoto[i].alpha = 0;
                    manyPhoto[i].gameObject.SetActive(false);
                }
            }
            else
            {
                for (int i = 0; i < manyPhoto.Length; i++)
                {
                    manyPhoto[i].gameObject.SetActive((i < blog.M_PicCount));
                    manyPhoto[i].alpha = i < blog.M_PicCount ? 1 : 0;
                    if (i < blog.M_PicCount)
                        manyPhoto[i].textureNameEx = blog.M_Pics[i] + "_s";
                }
                singlephotoTex.alpha = 0;
                singlephotoTex.gameObject.SetActive(false);
                int total = blog.M_PicCount / 3 + (blog.M_PicCount % 3 == 0 ? 0 : 1);
                // This works like the detail view: rows at three per row, rounded up, added to the
                // gap or song offset.
                offset += photoHeigh - (photoHeigh / 3f) * total;
            }
        }
        photos.SetActive(havePhoto);
        m_song.SetActive(haveSong);
        bg2.gameObject.SetActive(src);
        // The second background shows only for a forwarded source, and both it and the bottom bar
        // use the same net shift.
        bg2.localScale = bgDefaultScale2 + new Vector3(0, -contentHigh - offset, 0);
        bottom.localPosition = bottomDefaultPos + new Vector3(0, contentHigh + offset, 0);
        // The height the handler adds to the background; with the example above and an offset of
        // 100, the result is -140.
        return -contentHigh - offset;
    }
}
