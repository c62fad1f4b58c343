/*
 * A component whose Start, Update and OnDestroy are empty, so attaching it adds no behaviour.
 */
using UnityEngine;

public class destroy : MonoBehaviour
{
	void Start()
	{
	}
	
	void Update()
	{
	}

	void OnDestroy()
	{
    }
}
