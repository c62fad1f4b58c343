using UnityEngine;

/// <summary>
/// Turns the shown role round its vertical axis as the finger drags across it.
/// </summary>
public class UIPlayerRotate : MonoBehaviour
{
    public Transform target;
    public float speed = 0.5f;

    void OnDrag(Vector2 delta)
    {
        if (target != null)
        {
            target.localRotation = Quaternion.Euler(0f, -delta.x * speed, 0f) * target.localRotation;
        }
    }
}
