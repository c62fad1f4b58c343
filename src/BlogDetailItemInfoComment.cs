/*
 * Renders one comment row each time its UIDataCell supplies a CommentInfo. It closes any open
 * TargetOpen panels, fills the HTML text, stretches both backgrounds to the text height and then
 * sets the head photo, dress-up item and badges.
 */
using UnityEngine;

public class BlogDetailItemInfoComment : MonoBehaviour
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
    private Transform emptyBg;

    [SerializeField]
    private UIPhoto headPhoto;

    /// <summary>
    /// Extra scale added to the background on top of the text height.
    /// </summary>
    [SerializeField]
    private Vector3 offset;

    [SerializeField]
    private FriendsBlogDressUpCell dress;

    [SerializeField]
    TargetOpen[] targetOpen;

	[SerializeField]
	ResourceLoad[] marks;

    private Vector3 bgDefaultScale;

    private void Awake()
    {
        if (dataCell == null)
            dataCell = NGUITools.FindInParents<UIDataCell>(gameObject);
        if (dataCell != null)
            dataCell.ELementChanging += HandleELementChanging;

        bgDefaultScale = bg.localScale;
        headPhoto.M_DownFilePath = GlobalManager.instance.M_FriendsBlogPhotoUrl;
    }
    
    private void HandleELementChanging(object data)
    {
        if (enabled)
        {
            // Panels opened for the previous data are closed, so they do not stay open over the
            // new comment. Null entries are skipped.
            foreach(TargetOpen open in targetOpen)
            {
                if(open != null)
                    open.Close();
            }
            CommentInfo comment = data as CommentInfo;
            html.html = comment.M_HtmlContent;
            float contentHigh = html.CurrentHigh;
            float realHigh = contentHigh * html.transform.localScale.y;
            // For example, a text height of 60 at scale y 0.5 adds 30 to the default y, plus the
            // fixed offset.
            bg.localScale = bgDefaultScale + new Vector3(0, realHigh, 0) + offset;
            emptyBg.localScale = bg.localScale;
            headPhoto.textureNameEx = comment.M_HeadPhoto;
            // The dress-up cell is optional; without one, the dress code is not applied.
            if (dress)
            {
                dress.M_ItemCode = comment.M_CommentDressUp;
            }
			// Badge logic is the same as in the blog views: each badge shows only for a positive
			// value and loads the resource named by that number.
			marks[0].gameObject.SetActive(comment.M_Mark1 > 0);
			marks[1].gameObject.SetActive(comment.M_Mark2 > 0);
			marks[0].resourceName = comment.M_Mark1.ToString();
			marks[1].resourceName = comment.M_Mark2.ToString();
        }
    }
}
