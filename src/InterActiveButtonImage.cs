/*
 * Swaps a target sprite's name between normal, hover and pressed images as finger press and
 * release messages arrive.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InterActiveButtonImage : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	
	void OnEnable ()
	{
		if (target != null)
		{
			target.spriteName = UICamera.IsHighlighted(gameObject)   ?   hoverSprite   :   normalSprite;
		}
	}
	
	void Start ()
	{
		if (target == null)
		{
			// Fallback to the first child sprite; OnEnable runs before Start, so the first
			// OnEnable sees only an inspector-assigned target.
			target = GetComponentInChildren<UISprite>();
		}
	}
	
	void OnFingerPress (GameObject go)
	{
		press(true);
	}
	
	void OnFingerRelease (GameObject go)
	{
		press(false);
	}
	
	void press (bool pressed)
	{
		if (enabled && target != null)
		{
			// The local position is saved and restored around the sprite change.
			Vector3 v = target.transform.localPosition;
			// Release always returns to normal, never hover.
			target.spriteName = pressed ? pressedSprite : normalSprite;
			target.transform.localPosition = v;
		}
	}
	
}
