// Stand-in for NGUI (UICamera): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>
/// The NGUI event camera. There is no input device in the stand-in: no touch is current, nothing
/// is hovered and a raycast hits nothing; the hooks the game sets are kept. The presses that reach the
/// UI come through the enabled UI camera, so it is the current camera while it is enabled.
/// </summary>
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 totalDelta;
		public GameObject pressed;
	}

	public delegate bool EventCallBack(string funcName, GameObject go, object obj);
	public delegate bool RayCastIgnoreCallBack(GameObject go);
	public delegate void MeetScreen();

	public static MouseOrTouch currentTouch;
	public static Camera currentCamera;
	public static GameObject selectedObject;
	public static GameObject genericEventHandler;

	/// <summary>Asked before an event is sent; false drops it.</summary>
	public static EventCallBack eventCallBack;

	/// <summary>Asked for each object a ray hits; true makes the ray pass through it.</summary>
	public static RayCastIgnoreCallBack rayCastIgnoreCallBack;

	/// <summary>Called when the screen is touched anywhere.</summary>
	public static MeetScreen meetScreen;

	void OnEnable() { currentCamera = GetComponent<Camera>(); }

	void OnDisable() { if (currentCamera == GetComponent<Camera>()) currentCamera = null; }

	public static bool IsHighlighted(GameObject go) { return false; }

	public static bool Raycast(Vector3 inPos, out RaycastHit hit)
	{
		hit = new RaycastHit();
		return false;
	}

	public static bool Raycast(Vector2 inPos, ref RaycastHit hit)
	{
		hit = new RaycastHit();
		return false;
	}
}
