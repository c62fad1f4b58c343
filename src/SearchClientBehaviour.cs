/*
 * Waits five seconds after Start, then logs once the name of each active ClientBehaviour on this
 * object and its children.
 */
using UnityEngine;
using System.Collections;

public class SearchClientBehaviour : MonoBehaviour {

	void Start () 
    {
        StartCoroutine(SearchTarget());
	}
	
	void Update () 
    {
	
	}

    IEnumerator SearchTarget()
    {
        yield return new WaitForSeconds(5);

        ClientBehaviour[] arr = gameObject.GetComponentsInChildren<ClientBehaviour>();
        foreach (ClientBehaviour cb in arr)
        {
            LogManager.instance.DebugLog("//////////////////////////////" + cb.name);
        }
    }
}
