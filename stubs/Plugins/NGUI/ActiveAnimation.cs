// Stand-in for NGUI (ActiveAnimation): plain, keeps what the game sets; nothing is drawn.
using AnimationOrTween;
using UnityEngine;

/// <summary>Plays an Animation forward or in reverse.</summary>
public class ActiveAnimation : IgnoreTimeScale
{
	public static ActiveAnimation Play(Animation anim, Direction playDirection)
	{
		if (anim == null) return null;
		if (!anim.gameObject.activeSelf) anim.gameObject.SetActive(true);
		ActiveAnimation aa = anim.GetComponent<ActiveAnimation>();
		if (aa == null) aa = anim.gameObject.AddComponent<ActiveAnimation>();
		float sign = playDirection == Direction.Reverse ? -1f : 1f;
		foreach (AnimationState state in anim) state.speed = Mathf.Abs(state.speed) * sign;
		anim.Play();
		return aa;
	}
}
