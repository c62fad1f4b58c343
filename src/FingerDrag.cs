using UnityEngine;

/// <summary>
/// Drags the 3D camera sideways. The guide turns dragging off while it leads the camera itself
/// (SetCameraPos); fingerDragRayCastCallBack tells which objects a drag may start on.
/// </summary>
public class FingerDrag : MonoBehaviour
{
    public static FingerDragRayCastCallBack fingerDragRayCastCallBack;

    public bool allowDrag = true;

    public void SetCameraPos(float x)
    {
        Vector3 pos = transform.position;
        transform.position = new Vector3(x, pos.y, pos.z);
    }
}
