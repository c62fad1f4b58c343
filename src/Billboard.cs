/*
 * Turns the object to match whichever camera renders its layer, keeping the local rotation it had
 * on Awake as an offset.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    Quaternion _direction;

    void Awake()
    {
        _direction.x = this.transform.localRotation.x;
        _direction.y = this.transform.localRotation.y;
        _direction.z = this.transform.localRotation.z;
        _direction.w = this.transform.localRotation.w;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Searches again when no camera is cached, or when the cached camera no longer draws this
        // object's layer.
        if(lookat == null || ( lookat.cullingMask & (1 << gameObject.layer)) == 0)
        {
            lookat = NGUITools.FindCameraForLayer( gameObject.layer);
        }
        if (lookat != null )
        {
            this.transform.rotation=lookat.transform.rotation * _direction;
        }
    }

    Camera lookat;
}
