/*
 * Forwards press, drag and scroll input from this object to a UIDraggablePanel and raises optional
 * callbacks for each kind of input. Awake turns the legacy panel field into a UIDraggablePanel
 * reference, adding the component if needed. Start otherwise looks for one among the parents.
 * Input is ignored while this component is disabled, the object is inactive or no panel was found.
 */
using UnityEngine;

/// <summary>
/// Ever wanted to be able to freely drag your panel around using arbitrary input? Attach this script to your panel's content and you will be able to do just that!
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/Drag Panel Contents")]
public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
	[HideInInspector][SerializeField] UIPanel panel; // Deprecated functionality

    public VoidDelegate OnDragUpEvent;
    public VoidDelegate OnDragEvent;
    public VoidDelegate OnDragDownEvent;
    public VoidDelegate OnScrollUpEvent;
    public VoidDelegate OnScrollDownEvent;
    public VoidDelegate OnScrollEvent;
    public VoidDelegate OnPressEndEvent;
    public VoidDelegate OnPressBeginEvent;
    public delegate void VoidDelegate();

    void Awake ()
	{
		// Legacy functionality
		if (panel != null)
		{
			if (draggablePanel == null)
			{
				draggablePanel = panel.GetComponent<UIDraggablePanel>();

				if (draggablePanel == null)
				{
					draggablePanel = panel.gameObject.AddComponent<UIDraggablePanel>();
				}
			}

			// Clearing the field makes the migration run only once.
			panel = null;
		}
	}

	void Start ()
	{
		if (draggablePanel == null)
		{
			draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		}
	}
	
	void OnPress (bool pressed)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
		{
			draggablePanel.Press(pressed);
			// The callbacks run after the panel has handled the press, so they see its updated
			// state.
			if (pressed && OnPressBeginEvent != null)
			{
				OnPressBeginEvent();
			}
			if (!pressed && OnPressEndEvent != null)
			{
				OnPressEndEvent();
			}
		}
	}

	void OnDrag (Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null) 
		{
			draggablePanel.Drag(delta);
			// A positive y counts as an upward drag. Directional callbacks fire before
			// OnDragEvent, and a zero y fires only OnDragEvent.
			if (delta.y > 0 && OnDragUpEvent != null) {
				OnDragUpEvent();
			}
			if (delta.y < 0 && OnDragDownEvent != null) {
				OnDragDownEvent();
			}
			if (OnDragEvent != null) {
				OnDragEvent();
			}
		}
	}
	
	void OnScroll (float delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
        {
			draggablePanel.Scroll(delta);
			// Positive scroll means up and negative means down. A zero delta raises only
			// OnScrollEvent.
			if (delta > 0 && OnScrollUpEvent != null) {
				Debug.Log("scroll up");
				OnScrollUpEvent();
			}
			if (delta < 0 && OnScrollDownEvent != null) {
				Debug.Log("scroll down");
				OnScrollDownEvent();
			}
			if (OnScrollEvent != null) { 
				OnScrollEvent();
			}
		}				
	}
}
