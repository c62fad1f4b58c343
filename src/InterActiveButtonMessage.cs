/*
 * Forwards one chosen finger gesture to a method on a target object, a named game event, or both.
 */
using UnityEngine;
using System;

public class InterActiveButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnFingerClick,
		OnFingerPress,
		OnFingerRelease,
		OnFingerTouch,
		OnFingerSwipe,
		OnFingerDrag
	}
	
	[SerializeField] private GameObject target;
	[SerializeField] private string FuncName;
	/// <summary>
	/// Must spell a GameEvent member exactly, or Enum.Parse throws ArgumentException when the
	/// gesture fires.
	/// </summary>
	[SerializeField] private string GameEventName;
	
	[SerializeField] private Trigger trigger;
	
	void SendData(GameObject go)
	{
		// The gesture's GameObject is passed as the argument, and a missing receiver is ignored,
		// but target must be assigned whenever FuncName is.
		if (!string.IsNullOrEmpty(FuncName))
			target.SendMessage(FuncName, go, SendMessageOptions.DontRequireReceiver);
		
		// When both names are set, the method message is sent first, then the event.
		if (!string.IsNullOrEmpty(GameEventName))
		EventControlSingleton<GameEventControl,GameEvent>.instance.TriggerEvent(
			(GameEvent)Enum.Parse(typeof(GameEvent), GameEventName));
	}
	void OnFingerClick (GameObject go)
	{
		// Each handler ignores every gesture except the serialized trigger, so one component
		// reacts to one gesture type.
		if (trigger != Trigger.OnFingerClick)return;
		
		SendData(go);
	}

	void OnFingerTouch (GameObject go)
	{
		if (trigger != Trigger.OnFingerTouch)return;
		
		SendData(go);
	}

	void OnFingerRelease (GameObject go)
	{
		if (trigger != Trigger.OnFingerRelease)return;
		
		SendData(go);
	}

	void OnFingerPress (GameObject go)
	{
		if (trigger != Trigger.OnFingerPress)return;
		
		SendData(go);
	}
}
