// Stand-in for NGUI (UIAnchor): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>Anchors its object to a side of the screen; relativeOffset is a part of the screen size.</summary>
public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset = Vector2.zero;
}
