using UnityEngine;

/// <summary>
/// Counts the time that passes while it is enabled, from zero each time it is enabled; when
/// duration has passed it sends End to its object (Bar ends there) and stops.
/// </summary>
public class Timer : MonoBehaviour
{
	public float duration = 1f;

	public float PassTime { get; private set; }

	void OnEnable()
	{
		PassTime = 0f;
	}

	void Update()
	{
		PassTime += Time.deltaTime;
		if (PassTime >= duration)
		{
			enabled = false;
			gameObject.SendMessage("End", SendMessageOptions.DontRequireReceiver);
		}
	}
}
