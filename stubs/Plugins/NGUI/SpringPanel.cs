// Stand-in for NGUI (SpringPanel): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>
/// Springs a panel to target on the frame loop, moving its clip rectangle the other way so that
/// the content scrolls; then calls onFinished, and onFinishedOnce (which is then cleared).
/// </summary>
public class SpringPanel : IgnoreTimeScale
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;
	public OnFinished onFinishedOnce;

	UIPanel mPanel;

	void Update()
	{
		Transform trans = transform;
		Vector3 before = trans.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - (float)System.Math.Exp(-strength * Time.deltaTime));
		bool done = (after - target).magnitude < 0.01f;
		if (done) after = target;
		trans.localPosition = after;

		if (mPanel == null) mPanel = GetComponent<UIPanel>();
		if (mPanel != null)
		{
			Vector3 offset = after - before;
			Vector4 cr = mPanel.clipRange;
			mPanel.clipRange = new Vector4(cr.x - offset.x, cr.y - offset.y, cr.z, cr.w);
		}

		if (done)
		{
			enabled = false;
			if (onFinished != null) onFinished();
			OnFinished once = onFinishedOnce;
			onFinishedOnce = null;
			if (once != null) once();
		}
	}

	/// <summary>The spring on go (added if missing), started towards pos.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
