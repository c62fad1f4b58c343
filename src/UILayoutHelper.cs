/*
 * Records the screen size in each OnGUI call and exposes the most recently awakened instance
 * through a static field.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UILayoutHelper : MonoBehaviour
{
	private Vector2 _resolution = Vector2.zero;

	public Vector2 resolution { get { return _resolution; } }

	public static UILayoutHelper instance = null;

	void Awake()
	{
		instance = this;
	}

	void OnGUI()
	{
		_resolution.x = Screen.width;
		_resolution.y = Screen.height;
	}
}
