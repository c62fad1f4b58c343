/*
 * Stretches the sibling "Back" background vertically to fit this label. Start runs a coroutine
 * once. It waits until every sprite under Back has an atlas and every label under "temp" has a
 * font. It then divides this label's absolute height by temp's height and multiplies Back's y
 * scale by that ratio, adding 10.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShowLabelBackground : MonoBehaviour
{
    Bounds boundsLabel;
    Bounds boundsBack;
    Bounds boundsTmp;

    Transform Back;
    Transform Tmp;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(OnStart());
    }

    IEnumerator OnStart()
    {
        Back = this.transform.parent.Find("Back");
        Tmp = this.transform.parent.Find("temp");

        // Each yield resumes the coroutine next frame, so these loops poll once per frame and
        // measuring waits until all assets are set.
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

        string text = this.gameObject.GetComponent<UILabel>().text;
        boundsLabel = NGUIMath.CalculateAbsoluteWidgetBounds(this.transform, false, false);
        boundsTmp = NGUIMath.CalculateAbsoluteWidgetBounds(Tmp, false, false);

        float labelminy = boundsLabel.min.y;
        float labelmaxy = boundsLabel.max.y;

        // Example: a label 60 tall over a temp 20 tall gives scale 3, so a y scale of 40 becomes
        // 130. A zero-height temp makes the ratio infinite or NaN.
        float scale = (boundsLabel.max.y - boundsLabel.min.y) / (boundsTmp.max.y - boundsTmp.min.y);
        Back.transform.localScale
            = new Vector3(Back.transform.localScale.x, Back.transform.localScale.y * scale + 10, Back.transform.localScale.z);

    }


    // Update is called once per frame
    void Update()
    {


    }
}
