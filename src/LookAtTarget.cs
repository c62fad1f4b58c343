using UnityEngine;

/// <summary>
/// Keeps this object turned towards a target, e.g. a grade effect towards the 3D camera.
/// </summary>
public class LookAtTarget : MonoBehaviour
{
    public Transform target;

    void LateUpdate()
    {
        if (target != null)
        {
            transform.LookAt(target.position);
        }
    }
}
