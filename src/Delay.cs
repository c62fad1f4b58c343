using UnityEngine;

/// <summary>
/// Extra delay, in seconds, that a star of the ladder result waits on top of its tween's delay.
/// </summary>
public class Delay : MonoBehaviour
{
    public float delayTime;
}
