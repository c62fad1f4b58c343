// Stand-in for NGUI (TweenPosition): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace;

	Vector3 position
	{
		get { return worldSpace ? cachedTransform.position : cachedTransform.localPosition; }
		set { if (worldSpace) cachedTransform.position = value; else cachedTransform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { position = from * (1f - factor) + to * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) { return Begin(go, duration, pos, false, null); }

	/// <summary>Moves go from where it is to pos (local or world), calling onFinished at the end.</summary>
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace, OnFinished onFinished)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.worldSpace = worldSpace;
		comp.from = comp.position;
		comp.to = pos;
		comp.onFinished = onFinished;
		comp.FinishIfInstant();
		return comp;
	}
}
