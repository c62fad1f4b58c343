/*
 * Sizes a notice dialog's background to its text and moves the OK button to match. Start runs a
 * coroutine once. It waits for sprites under the sibling "Back" to get atlases and labels under
 * "temp" to get fonts, then measures this label's height as a multiple of temp's height. Back's y
 * scale is set to 26 per multiple plus 90, ignoring its previous y scale. ButtonOK is placed
 * relative to half that height.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ShowNoticeLabel : MonoBehaviour
{
    Bounds boundsLabel;
    Bounds boundsBack;
    Bounds boundsTmp;

    Transform Back;
    Transform Tmp;

    Transform ButtonOK;
    Transform ButtonCancel;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(OnStart());

    }

    IEnumerator OnStart()
    {
        Back = this.transform.parent.Find("Back");
        Tmp = this.transform.parent.Find("temp");

        // Yielding polls once per frame until each atlas and font is assigned.
        foreach (UISprite i in Back.GetComponentsInChildren<UISprite>())
        {
            while (i.atlas == null)
            {
                yield return 1;
            }
        }

        foreach (UILabel i in Tmp.GetComponentsInChildren<UILabel>())
        {
            while (i.font == null)
            {
                yield return 1;
            }
        }
        ButtonOK = this.transform.parent.Find("ButtonOK");
        ButtonCancel = this.transform.parent.Find("ButtonCancel");

        string text = this.gameObject.GetComponent<UILabel>().text;
        boundsLabel = NGUIMath.CalculateAbsoluteWidgetBounds(this.transform, false, false);
        boundsTmp = NGUIMath.CalculateAbsoluteWidgetBounds(Tmp, false, false);

        float labelminy = boundsLabel.min.y;
        float labelmaxy = boundsLabel.max.y;

        // The ratio counts how many temp heights the label spans.
        float scale = (boundsLabel.max.y - boundsLabel.min.y) / (boundsTmp.max.y - boundsTmp.min.y);
        Back.transform.localScale
            = new Vector3(Back.transform.localScale.x, 26 * scale + 90, Back.transform.localScale.z);

        // Example: scale 2 gives a height of 142, so OK's y is -71 + 67 - 11 = -15, a fixed offset
        // from the lower half-edge.
        ButtonOK.transform.localPosition
           = new Vector3(ButtonOK.transform.localPosition.x, -(26 * scale + 90) / 2 + 67 - 11, ButtonOK.transform.localPosition.z);

    }

    // Update is called once per frame
    void Update()
    {

    }
}
