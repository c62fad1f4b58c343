// Stand-in for NGUI (SpringPosition): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>Springs an object's position (local, or world with worldSpace) to target on the frame loop, then calls onFinished.</summary>
public class SpringPosition : IgnoreTimeScale
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool worldSpace = false;
	public bool ignoreTimeScale = false;
	public OnFinished onFinished;

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		Transform trans = transform;
		Vector3 before = worldSpace ? trans.position : trans.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - (float)System.Math.Exp(-strength * delta));
		bool done = (after - target).magnitude < 0.01f;
		if (done) after = target;
		if (worldSpace) trans.position = after; else trans.localPosition = after;
		if (done)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}

	/// <summary>The spring on go (added if missing), started towards pos.</summary>
	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength, bool worldSpace, OnFinished onFinished)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.worldSpace = worldSpace;
		sp.onFinished = onFinished;
		sp.enabled = true;
		return sp;
	}
}
