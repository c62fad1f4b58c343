// Stand-in for NGUI (UICenterOnChild): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>
/// When enabled and after each drag of the panel above it, springs that panel so that the child
/// nearest to the clip's centre is centred, and calls onFinished when it gets there.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
	public SpringPanel.OnFinished onFinished;

	UIDraggablePanel mDrag;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	/// <summary>The draggable panel that this centres.</summary>
	public UIDraggablePanel DraggablePanel
	{
		get
		{
			if (mDrag == null && transform.parent != null) mDrag = NGUITools.FindInParents<UIDraggablePanel>(transform.parent.gameObject);
			return mDrag;
		}
	}

	void OnEnable() { Recenter(); }

	void OnDragFinished() { if (enabled) Recenter(); }

	public void Recenter()
	{
		UIDraggablePanel drag = DraggablePanel;
		if (drag == null || drag.panel == null) return;
		drag.onDragFinished -= OnDragFinished;
		drag.onDragFinished += OnDragFinished;

		Transform panelTrans = drag.transform;
		Vector4 clip = drag.panel.clipRange;
		Vector3 center = panelTrans.TransformPoint(new Vector3(clip.x, clip.y, 0f));
		float min = float.MaxValue;
		Transform closest = null;
		Transform trans = transform;
		for (int i = 0; i < trans.childCount; ++i)
		{
			Transform t = trans.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float sqr = (t.position - center).sqrMagnitude;
			if (sqr < min) { min = sqr; closest = t; }
		}
		if (closest == null) return;
		mCenteredObject = closest.gameObject;
		Vector3 offset = panelTrans.InverseTransformPoint(closest.position) - panelTrans.InverseTransformPoint(center);
		if (drag.scale.x == 0f) offset.x = 0f;
		if (drag.scale.y == 0f) offset.y = 0f;
		offset.z = 0f;
		SpringPanel.Begin(drag.gameObject, panelTrans.localPosition - offset, 8f).onFinished = onFinished;
	}
}
