using UnityEngine;

/// <summary>
/// Rolls the number on its label from from to to over the tween's duration.
/// </summary>
public class TweenRoll : UITweener
{
    public int from;
    public int to;

    private UILabel mLabel;

    /// <summary>
    /// Shows a number at once; a later Play rolls from it.
    /// </summary>
    public int changeTo
    {
        set
        {
            from = value;
            to = value;
            Show(value);
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        Show(isFinished ? to : Mathf.RoundToInt(Mathf.Lerp(from, to, factor)));
    }

    void Show(int value)
    {
        if (mLabel == null)
        {
            mLabel = GetComponentInChildren<UILabel>();
        }
        if (mLabel != null)
        {
            mLabel.text = value.ToString();
        }
    }
}
