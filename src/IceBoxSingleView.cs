/*
 * Tells the controller through events when it opens or closes. A click on a cell's "photo" element
 * becomes a photo-click event carrying the row index.
 */
using UnityEngine;

public class IceBoxSingleView : PagingView
{
    void OnEnable()
    {
        Util.SendMessage(GameEvent.ICEBOXSINGLE_VIEW_OPEN,this);
    }

    void OnDisable()
    {
        Util.SendMessage(GameEvent.ICEBOXSINGLE_VIEW_CLOSE);
    }

    protected override void OnItemClick(int cellindex, int index, string msg)
    {
        base.OnItemClick(cellindex, index, msg);
        if(msg == "photo")
        {
            Util.SendMessage(GameEvent.FRIENDSGIFTRANK_VIEW_ICEBOX_PHOTO_CLICK, index);
        }
    }
}
