using UnityEngine;

/// <summary>
/// Ever wanted to be able to freely drag your camera around the level? Attach this script to your UI Camera and define a plane you want to drag the camera along.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/Drag Camera")]
public class UIDragCamera : IgnoreTimeScale
{
	public UIDraggableCamera draggableCamera;

	[HideInInspector][SerializeField] Component target;	// The target component to move
	
	/// <summary>
	/// A serialized target is moved to a UIDraggableCamera on that object, which is added if
	/// missing. It is then cleared so this runs once.
	/// </summary>
	void Awake ()
	{
		if (target != null)
		{
			if (draggableCamera == null)
			{
				draggableCamera = target.GetComponent<UIDraggableCamera>();

				if (draggableCamera == null)
				{
					draggableCamera = target.gameObject.AddComponent<UIDraggableCamera>();
				}
			}

			// The target has been moved to the UIDraggableCamera script
			target = null;
		}
		else if (draggableCamera == null)
		{
			// Without a target or assigned camera, the nearest UIDraggableCamera in the parents is
			// used.
			draggableCamera = NGUITools.FindInParents<UIDraggableCamera>(gameObject);
		}
	}

	void OnPress (bool isPressed)
	{
		// Input is dropped while this is disabled, inactive, or no camera was found.
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
		{
			draggableCamera.Press(isPressed);
		}
	}

	void OnDrag (Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
		{
			draggableCamera.Drag(delta);
		}
	}

	void OnScroll (float delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
		{
			draggableCamera.Scroll(delta);
		}
	}
}
