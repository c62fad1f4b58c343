using UnityEngine;

/// <summary>
/// A button that shows normalSprite while enabled and disabledSprite while disabled; its collider
/// is off while disabled.
/// </summary>
public class UIChangeButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string disabledSprite;

    private bool mEnabled = true;

    public bool isEnabled
    {
        get { return mEnabled; }
        set
        {
            mEnabled = value;
            Collider buttonCollider = GetComponent<Collider>();
            if (buttonCollider != null)
            {
                buttonCollider.enabled = value;
            }
            if (target == null)
            {
                target = GetComponentInChildren<UISprite>();
            }
            if (target != null)
            {
                target.spriteName = value ? normalSprite : disabledSprite;
            }
        }
    }
}
