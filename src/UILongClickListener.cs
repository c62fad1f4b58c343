using UnityEngine;

/// <summary>
/// A button that repeats while held: a press calls onLongClick at once and then, after a pause,
/// again at a steady rate until it is released.
/// </summary>
public class UILongClickListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onLongClick;

    /// <summary>
    /// Seconds before the repeats start, and between them.
    /// </summary>
    public float delay = 0.8f;
    public float interval = 0.15f;

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            LongClick();
            InvokeRepeating("LongClick", delay, interval);
        }
        else
        {
            CancelInvoke("LongClick");
        }
    }

    void OnDisable()
    {
        CancelInvoke("LongClick");
    }

    void LongClick()
    {
        if (onLongClick != null)
        {
            onLongClick(gameObject);
        }
    }
}
