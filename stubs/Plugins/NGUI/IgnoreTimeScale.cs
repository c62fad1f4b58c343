// Stand-in for NGUI (IgnoreTimeScale): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>Base of the NGUI behaviours that animate on the frame loop.</summary>
public class IgnoreTimeScale : MonoBehaviour
{
}
