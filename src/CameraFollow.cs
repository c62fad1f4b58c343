/*
 * Each frame moves this object to the target's position raised by distance on the Y axis, and
 * writes the position only when it has changed.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 5;

	void Start () {
	
	}
	
	void Update () {
		Vector3 newPosition = new Vector3 (0, distance, 0) + target.position;
		if(transform.position != newPosition)
		{
			transform.position = newPosition;
		}
	}
}
