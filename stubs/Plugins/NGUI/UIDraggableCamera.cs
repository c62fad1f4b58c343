// Stand-in for NGUI (UIDraggableCamera): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>Moves its camera's object by the drags it is given, along the axes that scale allows.</summary>
public class UIDraggableCamera : IgnoreTimeScale
{
	public Vector2 scale = Vector2.one;

	public void Press(bool isPressed) { }

	public void Drag(Vector2 delta)
	{
		transform.localPosition -= new Vector3(delta.x * scale.x, delta.y * scale.y, 0f);
	}

	public void Scroll(float delta)
	{
		transform.localPosition -= new Vector3(delta * scale.x, delta * scale.y, 0f);
	}
}
