// Stand-in for NGUI (UIEventListener): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>
/// Turns the input messages that reach its object (OnClick, OnPress, OnDrag) into calls of the
/// delegates set on it.
/// </summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	/// <summary>The listener on go, added if it has none.</summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
