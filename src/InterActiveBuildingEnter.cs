/*
 * When a collider on the Player layer enters this trigger, raises the enter-building game event
 * with the serialized building, keeping the joystick disabled while that event is dispatched.
 */
using UnityEngine;

public class InterActiveBuildingEnter : MonoBehaviour
{
	[SerializeField]private CommunityBuilding m_CommunityBuilding;
	private JoyStick_Finger m_JoyStick_Finger;
	
	// Use this for initialization
	void Awake ()
	{
		// Looked up by object name once, so a JoyStickCollider object must exist in the scene at
		// Awake.
		m_JoyStick_Finger = GameObject.Find("JoyStickCollider").GetComponent<JoyStick_Finger>();
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
		{
			// The joystick is off only during the TriggerEvent call and is re-enabled as soon as
			// it returns.
			m_JoyStick_Finger.enabled = false;
			EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(
				GameEvent.INTERACTIVECOMMUNITY_ENTER_BUILDING, m_CommunityBuilding);
			m_JoyStick_Finger.enabled = true;
		}
	}
}
