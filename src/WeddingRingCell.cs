/*
 * Fills one row of the couple ring list from the ring table and highlights the row that matches
 * the player's current ring level.
 */
using UnityEngine;
using UDB = UIDragBase;
using BDB = ButtonDragBase;

public class WeddingRingCell : ResourceCell
{
    [SerializeField]
    UISprite m_ringbg;
    [SerializeField]
    UILabel m_lblRingName;
    [SerializeField]
    UISprite m_ringIcon;
    [SerializeField]
    UILabel m_needLv;

    public override void RefreshValue()
    {
        int index = (int)_ResourceGridReadReceiver.content;
        RefreshWidgetsByName(index);
    }

    protected void RefreshWidgetsByName(int index)
    {
        // Ring entries start at key 1, so row 0 reads ring 1, while the highlight compares the row
        // index itself with the ring level.
        RingInfo riginfo = Singleton<RingModel>.instance[index+1];
        if (DataShortcut.GetMyDatail().GetCoupleRingLevel()==index)
        {
            m_ringbg.spriteName = "G_Slc_Dangqiankuang";
        }
        else
        {
            m_ringbg.spriteName = "G_slc_PutongXinxidi";
        }

        m_lblRingName.text = riginfo.m_RingName;
        // Icon names are the level minus one, padded to two digits, e.g. level 3 gives "02".
        m_ringIcon.spriteName = (riginfo.m_RingLv-1).ToString().PadLeft(2, '0');
        m_needLv.text = riginfo.m_updateNeedLv.ToString();   
    }

	
}
