// Stand-in for the Unity engine (Input, Touch, KeyCode, TouchPhase, Screen): no device, so no touch, no key, no movement.
namespace UnityEngine
{
	public static class Input
	{
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new System.IndexOutOfRangeException("Index out of bounds."); }
		public static float GetAxis(string axisName) { return 0f; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
		public float pressure { get; set; }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 here, unlike Unity, where Screen reports the size of the real
		/// window or display.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}
}
