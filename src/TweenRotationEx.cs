using UnityEngine;

/// <summary>
/// Spins its object without end (the record of the music player) while enabled, by speed degrees a
/// second round each axis.
/// </summary>
public class TweenRotationEx : MonoBehaviour
{
    public Vector3 speed = new Vector3(0f, 0f, -90f);

    void Update()
    {
        transform.localRotation = transform.localRotation * Quaternion.Euler(speed * Time.deltaTime);
    }
}
