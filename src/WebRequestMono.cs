/*
 * Empty component hosting HTTPTaskBase request coroutines; it survives scene loads.
 */
using UnityEngine;

using UnityEngine.Networking;

public class WebRequestMono : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
