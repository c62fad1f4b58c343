// Stand-in for NGUI (TweenRotation): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

public class TweenRotation : UITweener
{
	/// <summary>Start and end rotations as Euler angles.</summary>
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) { cachedTransform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor); }
}
