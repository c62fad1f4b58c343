// Stand-in for NGUI (UIButtonMessage): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>
/// On its trigger, calls onSubmit and sends functionName (with this object) to target. With
/// isOpenInterval, a trigger within half a second of the last one is dropped.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public delegate void OnSubmit(UIButtonMessage buttonMessage);

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public OnSubmit onSubmit;
	public bool isOpenInterval = true;

	const float interval = 0.5f;
	float mLastTime = float.MinValue;

	void OnClick() { if (trigger == Trigger.OnClick) Send(); }
	void OnDoubleClick() { if (trigger == Trigger.OnDoubleClick) Send(); }
	void OnHover(bool isOver) { if (isOver ? trigger == Trigger.OnMouseOver : trigger == Trigger.OnMouseOut) Send(); }
	void OnPress(bool isPressed) { if (isPressed ? trigger == Trigger.OnPress : trigger == Trigger.OnRelease) Send(); }

	void Send()
	{
		if (!enabled) return;
		if (isOpenInterval)
		{
			if (Time.realtimeSinceStartup - mLastTime < interval) return;
			mLastTime = Time.realtimeSinceStartup;
		}
		if (onSubmit != null) onSubmit(this);
		if (target != null && !string.IsNullOrEmpty(functionName))
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
