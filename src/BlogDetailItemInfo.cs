/*
 * Fills and lays out the main blog entry at the top of a blog detail list whenever its UIDataCell
 * supplies new data. Awake finds the data cell, subscribes HandleELementChanging and stores the
 * starting scales and positions of the movable parts, so each later layout is built from those
 * baselines and earlier layouts do not add up. The handler looks up the blog and the active
 * comment tab through DataShortcut, then fills the counters, tab highlights, header and badges.
 * For a forwarded blog it also fills the forwarding text and passes the source blog to SetContent.
 * SetContent fills the body, song and photo blocks, moves them by the measured text height and
 * returns the height that the handler adds to the background scale.
 */
using UnityEngine;
using System;

public class BlogDetailItemInfo : MonoBehaviour
{

    /// <summary>
    /// 数据容器(只能是UIDataCell类型)
    /// </summary>
    [SerializeField]
    private UIDataCell dataCell;

    [SerializeField]
    private Transform bg;

    [SerializeField]
    private GameObject photos;

    [SerializeField]
    private UIPhoto[] manyPhoto;

    [SerializeField]
    private UIPhoto singlephotoTex;

    [SerializeField]
    private NGUIHTML html;

    /// <summary>
    /// Gap used below the text when there are no photos; in the photo grid it is also the height of
    /// three rows.
    /// </summary>
    [SerializeField]
    private float photoHeigh;

    [SerializeField]
    private Vector4 border;

    [SerializeField]
    private UILabel blogName;

    [SerializeField]
    private UILabel blogSubName;

    [SerializeField]
    private UILabel blogDate;

    [SerializeField]
    private Transform bottom;

    [SerializeField]
    private UISprite commentBtn;

    [SerializeField]
    private UISprite transferBtn;

    [SerializeField]
    private UISprite likeBtn;

    [SerializeField]
    private UISprite giftBtn;

    [SerializeField]
    private UISprite attentionBtn;

    [SerializeField]
    private UILabel commentLabel;

    [SerializeField]
    private UILabel transfeLabel;

    [SerializeField]
    private UILabel likeLabel;

    [SerializeField]
    private UILabel giftLabel;

    [SerializeField]
    private UIPhoto headPhoto;

    [SerializeField]
    private UIPhoto songphoto;

    [SerializeField]
    private UILabel m_songvote;

    [SerializeField]
    private UILabel m_singer;

    [SerializeField]
    private UILabel m_songNmae;

    /// <summary>
    /// Score fill sprites, one per point; index i is filled from the score minus i.
    /// </summary>
    [SerializeField]
    private UIFilledSprite[] m_songscore;

    [SerializeField]
    private GameObject m_songplay;

    [SerializeField]
    private GameObject m_songpause;

    [SerializeField]
    private float songHeigh;

    [SerializeField]
    private GameObject m_song;

    [SerializeField]
    private Transform m_Center;

    [SerializeField]
    private Transform srcbg;

    [SerializeField]
    private NGUIHTML srchtml;

    [SerializeField]
    private FriendsBlogDressUpCell m_BlogDress;
    [SerializeField]
    private GameObject m_shafa;

    [SerializeField]
    ResourceLoad[] marks;

    private Vector3 srcbgDefaultScale;
    private Vector3 bgDefaultScale;
    private Vector3 photoDefaultPos;
    private Vector3 bottomDefaultPos;
    private Vector3 songDefaultPos;

    private void Awake()
    {
        if (dataCell == null)
            dataCell = NGUITools.FindInParents<UIDataCell>(gameObject);
        if (dataCell != null)
            dataCell.ELementChanging += HandleELementChanging;

        // These baselines are read once. Every layout adds its offsets to them, so showing a short
        // blog after a long one does not start from the long one's stretched state.
        bgDefaultScale = bg.localScale;
        photoDefaultPos = photos.transform.localPosition;
        bottomDefaultPos = bottom.localPosition;
        songDefaultPos = m_song.transform.localPosition;
        srcbgDefaultScale = srcbg.transform.localScale;
        // All photo components download from the shared blog photo URL; each blog only changes the
        // texture name.
        singlephotoTex.M_DownFilePath = GlobalManager.instance.M_FriendsBlogPhotoUrl;
        foreach(UIPhoto photo in manyPhoto)
        {
            photo.M_DownFilePath = GlobalManager.instance.M_FriendsBlogPhotoUrl;
        }
    }

    /// <summary>
    /// Runs only while the component is enabled; a disabled cell keeps its last content. The data
    /// is cast to CommentInfo, and its M_DynamicId selects the blog to show.
    /// </summary>
    private void HandleELementChanging(object data)
    {
        if (enabled)
        {
            CommentInfo comment = data as CommentInfo;
            FriendsBlog blog = DataShortcut.M_FriendsBlogListData.GetFriendBlogById(comment.M_DynamicId);
            CommentType commentType = DataShortcut.M_FriendsBlogCommentListData.GetCommentType();

            // The placeholder is shown only when the active comment type has no entries.
            m_shafa.SetActive(DataShortcut.M_FriendsBlogCommentListData.GetDataInformationCount(commentType) == 0);

            // Each of the four buttons gets alpha 1 only when the active type matches its own, so
            // at most one is highlighted.
            commentBtn.alpha = commentType == CommentType.Comment ? 1 : 0;
            transferBtn.alpha = commentType == CommentType.Forward ? 1 : 0;
            likeBtn.alpha = commentType == CommentType.Agree ? 1 : 0;
            giftBtn.alpha = commentType == CommentType.Gift ? 1 : 0;
            commentLabel.text = blog.M_CommentNum;
            transfeLabel.text = blog.M_transferCnt;
            likeLabel.text = blog.M_PraiseNum;
            giftLabel.text = blog.M_giftCnt;
            headPhoto.textureNameEx = blog.M_HeadPhoto;
            attentionBtn.gameObject.SetActive(blog.M_NotMy);
            attentionBtn.spriteName = blog.M_Attendtion;
            
            //装扮
            m_BlogDress.M_ItemCode = blog.M_BlogDressUp;

            blogName.text = blog.M_NickName;
            blogSubName.text = blog.M_SubName;
            blogDate.text = blog.M_DateTime;
            // A badge is shown only for a positive value, and its resource name is that number as
            // text; for example, M_Mark1 = 3 loads resource "3".
            marks[0].gameObject.SetActive(blog.M_Mark1 > 0);
            marks[1].gameObject.SetActive(blog.M_Mark2 > 0);
            marks[0].resourceName = blog.M_Mark1.ToString();
            marks[1].resourceName = blog.M_Mark2.ToString();
            float contentHigh;
            float offset = 0;
            // A nonzero M_SrcId marks a forwarded blog. Its own HTML goes into srchtml, and the
            // scaled height plus 10 becomes the offset that pushes m_Center down. For example,
            // height 40 at scale y 0.5 gives 30. The source blog is then laid out in the main body
            // with isSrc true.
            if(blog.M_SrcId != 0)
            {
                srchtml.html = blog.M_HtmlContent;
                float srcSubHigh = html.CurrentHigh;
                offset = srchtml.CurrentHigh * srchtml.transform.localScale.y + 10f;
                FriendsBlogListData friendBlogListData = DataShortcut.M_FriendsBlogListData;
                FriendsBlog srcBlog = friendBlogListData.GetFriendBlogById((int)blog.M_SrcId);
                contentHigh = SetContent(srcBlog, true);
            }
            else
            {
                // Clearing srchtml keeps forwarding text from earlier data out of a plain blog.
                srchtml.html = string.Empty;
                contentHigh = SetContent(blog, false);
            }

            m_Center.transform.localPosition = new Vector3(0, -offset, 0);
            // The value from SetContent grows with taller content, so it is added directly to
            // the default scale.
            bg.localScale = bgDefaultScale + new Vector3(0, contentHigh + offset, 0);
            // A negative height is replaced by y = 1, and z is also set to 1.
            if (bg.localScale.y < 0)
                bg.localScale = new Vector3(bg.localScale.x, 1, 1);
            
        }
    }

	/// <summary>
	/// 设置内容
	/// </summary>
	/// <param name="blog">动态</param>
	/// <param name="isSrc">是否为转发的源动态</param>
	/// <returns>返回高度</returns>
    private float SetContent(FriendsBlog blog,bool isSrc)
    {
		//html容器内容
        if (isSrc)
            html.html = "<p><font color=#333333>" + HtmlWord.ProcessText("@" + blog.M_NickName + ":" + blog.M_BlogContent) + "</font color></p>";
        else
            html.html = blog.M_HtmlContent;
        //处理内容高度
        float contentHigh = html.CurrentHigh;
        // The text height in parent units; every block below the text is moved down by this
        // amount.
        float realContentHigh = contentHigh * html.transform.localScale.y;
        // The starting offset is photoHeigh when there are no photos and 0 when there are. A song
        // replaces it with songHeigh, and a multi-photo grid replaces it again.
        float offset = !blog.M_HavePhoto?photoHeigh:0;
        if (blog.M_HaveSong)
        {
            m_song.transform.localPosition = songDefaultPos + new Vector3(0, -realContentHigh, 0);
            offset = songHeigh;
            int songId = blog.m_BlogDetail.M_SongId;
            string shareExternalPic = Singleton<PlayerMusicInfoModel>.instance[songId].shareExternalPic;
            // The cover URL is split at the last '/': "a/b/c.png" gives path "a/b/" and name
            // "c.png". With no slash, the index is -1, so the path is empty and the name is the
            // whole string.
            int index = shareExternalPic.LastIndexOf("/");
            string fileName = shareExternalPic.Substring(index + 1);
            string filePath = shareExternalPic.Substring(0, index + 1);
            songphoto.M_DownFilePath = filePath;
            songphoto.textureNameEx = fileName;
            m_songvote.text = DataShortcut.M_MusicPlayData.GetMusicVote((int)songId) + string.Empty;
            m_singer.text = blog.M_Singer;
            m_songNmae.text = blog.M_SongInfo;

            // The stored score is divided by 1000, and star i gets the score minus i. So 2500
            // gives 2.5, 1.5 and 0.5 to the first three stars, and zero or less to the rest.
            float songScore = DataShortcut.M_MusicPlayData.GetMusicScore((int)songId) / 1000f;
            for (int i = 0; i < m_songscore.Length; i++)
            {
                m_songscore[i].fillAmount = songScore - i;
            }
            bool isPlay = DataShortcut.M_FriendsBlogListData.GetPlayDyId() == blog.M_Id;
            // Both toggles are switched off first, then only the one that matches the play state
            // is turned on. Pause shows when this blog's id is the one currently playing.
            m_songpause.SetActive(false);
            m_songplay.SetActive(false);
            m_songpause.SetActive(isPlay);
            m_songplay.SetActive(!isPlay);
        }
        m_song.SetActive(blog.M_HaveSong);
		photos.SetActive(blog.M_HavePhoto);
		photos.transform.localPosition = photoDefaultPos + new Vector3(0,-realContentHigh + offset,0);
		if(blog.M_HavePhoto)
		{
            // A single picture uses the large texture under its own name. Several pictures fill
            // the grid slots with "_s" names, and slots past M_PicCount are hidden.
            bool isSingle = blog.M_PicCount == 1;
			if(isSingle)
			{
				singlephotoTex.alpha = 1;
				singlephotoTex.gameObject.SetActive(true);
                singlephotoTex.textureNameEx = blog.M_Pics[0];
				for(int i=0;i<manyPhoto.Length;i++)
				{
					manyPhoto[i].alpha = 0;
					manyPhoto[i].gameObject.SetActive(false);
				}
			}
			else
			{
				for(int i=0;i<manyPhoto.Length;i++)
				{
                    manyPhoto[i].gameObject.SetActive((i < blog.M_PicCount));
                    manyPhoto[i].alpha = i < blog.M_PicCount ? 1 : 0;
					if(i<blog.M_PicCount)
                        manyPhoto[i].textureNameEx = blog.M_Pics[i] + "_s";
				}
				singlephotoTex.alpha = 0;
				singlephotoTex.gameObject.SetActive(false);
                // Rows are the picture count divided by three, rounded up. With photoHeigh 300 and
                // 4 pictures, that is 2 rows, so the offset is 300 - 100 × 2 = 100; three rows
                // give 0.
                int total = blog.M_PicCount / 3 + (blog.M_PicCount % 3 == 0 ? 0 : 1);
                offset = photoHeigh - (photoHeigh / 3f) * total;
			}
		}
		bottom.localPosition = bottomDefaultPos + new Vector3(0,-realContentHigh + offset,0);

		srcbg.gameObject.SetActive(isSrc);
		// The source background shows only for a forwarded source, and it stretches by the same
		// net height that is returned.
		srcbg.transform.localScale = srcbgDefaultScale + new Vector3(0,realContentHigh - offset,0);

		// Text height minus offset; the handler adds this value, plus its own forwarding offset,
		// to the background's default scale.
		return realContentHigh - offset;
    }
}
