// Stand-in for NGUI (UIButton): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>A button; while it is disabled its collider is off, so touches don't reach it.</summary>
public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;

	bool mEnabled = true;

	public bool isEnabled
	{
		get { Collider col = GetComponent<Collider>(); return col != null ? col.enabled : mEnabled; }
		set { mEnabled = value; Collider col = GetComponent<Collider>(); if (col != null) col.enabled = value; }
	}

	void Awake()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
	}
}
