/*
 * Resizes the sibling "Back" background to fit this label's height once assets are ready, and
 * repeats this every frame. Start caches the sibling "Back" and "temp" transforms. Update checks
 * the direct children of this object and of temp. It leaves early while any sprite lacks an atlas
 * or any label lacks a font. Otherwise it recomputes the size, so the background follows text
 * changes.
 */
using UnityEngine;

public class ShownoticeDlgBack : MonoBehaviour {
    Bounds boundsLabel;
    Bounds boundsBack;
    Bounds boundsTmp;

    Transform Back;
    Transform Tmp;
    public float xx;
	// Use this for initialization
	void Start ()
	{
	    Back = this.transform.parent.Find("Back");
        Tmp = this.transform.parent.Find("temp");
	}

    void Update()
    {
        // Only direct children are checked, not deeper descendants. Any one unready widget skips
        // the whole resize for this frame.
        foreach (Transform c in this.transform)
        {
            UISprite i = c.GetComponent<UISprite>();
            if (i != null && i.atlas == null)
            {
                return;
            }
        }
        foreach (Transform c in Tmp)
        {
            UISprite i = c.GetComponent<UISprite>();
            if (i != null && i.atlas == null)
            {
                return;
            }
        }
        foreach (Transform c in this.transform)
        {
            UILabel i = c.GetComponent<UILabel>();
            if (i != null && i.font == null)
            {
                return;
            }
        }
        foreach (Transform c in Tmp)
        {
            UILabel i = c.GetComponent<UILabel>();
            if (i != null && i.font == null)
            {
                return;
            }
        }

        string text = this.gameObject.GetComponent<UILabel>().text;
        boundsLabel = NGUIMath.CalculateAbsoluteWidgetBounds(this.transform, false, false);
        boundsTmp = NGUIMath.CalculateAbsoluteWidgetBounds(Tmp, false, false);

        float labelminy = boundsLabel.min.y;
        float labelmaxy = boundsLabel.max.y;

        float scale = (boundsLabel.max.y - boundsLabel.min.y) / (boundsTmp.max.y - boundsTmp.min.y);
        // Clamps to a minimum of three temp heights, so even short text gets a background of at
        // least 3 times temp's y scale plus 32.
        if (scale < 3)
        {
            scale = 3;
        }
        // The base is temp's y scale, not Back's own, so running this every frame does not
        // compound. Example: scale 4 with a temp y scale of 20 gives 112.
        Back.transform.localScale
            = new Vector3(Back.transform.localScale.x, Tmp.transform.localScale.y * scale + 32, Back.transform.localScale.z);
		}
	
}
