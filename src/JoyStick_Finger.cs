using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The on-screen joystick of the community: dragging it sets the "Horizontal" and "Vertical" axes
/// that the player's movement reads, as the drag's offset over radius (at most 1 each way);
/// letting go or disabling it sets them back to 0.
/// </summary>
public class JoyStick_Finger : MonoBehaviour
{
    public float radius = 100f;

    private Vector2 m_Offset = Vector2.zero;

    void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            SetOffset(Vector2.zero);
        }
    }

    void OnDrag(Vector2 delta)
    {
        SetOffset(Vector2.ClampMagnitude(m_Offset + delta, radius));
    }

    void OnDisable()
    {
        SetOffset(Vector2.zero);
    }

    void SetOffset(Vector2 offset)
    {
        m_Offset = offset;
        CrossPlatformInputManager.SetAxis("Horizontal", offset.x / radius);
        CrossPlatformInputManager.SetAxis("Vertical", offset.y / radius);
    }
}
