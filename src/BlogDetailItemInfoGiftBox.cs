/*
 * Fills a row of gift slots from the blog list's current gift list each time its UIDataCell
 * supplies data. The data itself is only cast and is not otherwise read.
 */
using UnityEngine;
using System.Collections.Generic;
public class BlogDetailItemInfoGiftBox : MonoBehaviour
{

    /// <summary>
    /// 数据容器(只能是UIDataCell类型)
    /// </summary>
    [SerializeField]
    private UIDataCell dataCell;

    [SerializeField]
    private ResourceLoad[] loads;

    /// <summary>
    /// Read by the same index as loads, so it needs at least as many entries.
    /// </summary>
    [SerializeField]
    private UILabel[] labels;

    private void Awake()
    {
        if (dataCell == null)
            dataCell = NGUITools.FindInParents<UIDataCell>(gameObject);
        if (dataCell != null)
            dataCell.ELementChanging += HandleELementChanging;
    }

    private void HandleELementChanging(object data)
    {
        if (enabled)
        {
            CommentInfo comment = data as CommentInfo;
            List<FriendsBlogGiftInfo> gifts = DataShortcut.M_FriendsBlogListData.GetGifts();
            for(int i=0;i<loads.Length;i++)
            {
                // Slots past the end of the gift list get an empty resource name and an empty
                // label, which clears gifts left from earlier data.
                loads[i].resourceName = gifts.Count > i? gifts[i].giftId.ToString():string.Empty;
                labels[i].text = gifts.Count > i? gifts[i].giftCnt.ToString():string.Empty;
            }
        }
    }
}
