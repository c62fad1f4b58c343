/*
 * Camera脚本，处理和操作摄像机，建议作为主角的子物体
 */
using System;
using UnityEngine;

//保护相机不受水面隔挡的影响
public class ProtectCameraFromWall : MonoBehaviour
{
    //watermark的相关坐标间距等等，用于计算时使用。
    [SerializeField]
    Transform m_Pivot;

    //计算时使用到的缓冲值。
    Ray m_Ray = new Ray();
    RaycastHit[] m_Hits;
    Transform m_Cam;
    /// <summary>
    /// SmoothDamp velocity state for m_CurrentDist, carried between frames.
    /// </summary>
    float m_MoveVelocity;
    float m_CurrentDist;
    RayHitComparer hitComparer;

    //最近与最远距离力。
    [SerializeField]
    float m_ClosetDsitance = -2f;
    [SerializeField]
    LayerMask _IgnoreMask = (1 << 14) | (1 << 21);

    [SerializeField]
    float _orignDistance = 2;


    [SerializeField]
    float clipMoveTime = 0.05f;
    [SerializeField]
    float returnTime = 0.4f;
    //人物缓慢，摄像机相对角色的偏移量
    [SerializeField]
    Vector3 cameOffset = new Vector3(0, 0.1f, 0);

    /// <summary>
    /// True when the layer's bit is set in _IgnoreMask; for layer 14 the shift brings that bit to
    /// position 0.
    /// </summary>
    bool CheckLayer(int layer)
    {
        return ((_IgnoreMask.value >> layer) & 1) == 1;
    }

    void Start()
    {
        // Requires a Camera among the children.
        m_Cam = GetComponentInChildren<Camera>().transform;
        hitComparer = new RayHitComparer();
    }

    /// <summary>
    /// Returns the pivot-space depth of the nearest non-trigger hit tagged "Eft" outside the
    /// ignored layers, or 0 if there is none.
    /// </summary>
    float CreateRay(Ray ray, RaycastHit[] hits,Vector3 rayOrign,Vector3 forward,float maxDistance)
    {

        ray.origin = rayOrign;
        ray.direction = forward;
        Debug.DrawRay(ray.origin, forward * maxDistance, Color.green);
        hits = Physics.RaycastAll(ray, maxDistance);
        Array.Sort(hits, hitComparer);

        bool dipWater = false;
        float nearest = Mathf.Infinity;
        float result = 0;

        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].distance < nearest && !hits[i].collider.isTrigger
                && !CheckLayer(hits[i].collider.gameObject.layer)
                && hits[i].collider.gameObject.tag == "Eft")
            {
                nearest = hits[i].distance;
                // A hit at pivot-local z of -1.5 gives 1.5.
                result = -m_Pivot.InverseTransformPoint(hits[i].point).z;
                dipWater = true;
            }
        }

        if (dipWater)
        {
            Debug.DrawRay(ray.origin, forward * Mathf.Abs(result), Color.red);
        }

        return result;
    }

    void LateUpdate()
    {
        //利用射线检测，算出视野应当移动的距离。
        Vector3 direction = m_Pivot.position - transform.position;
        Vector3 forward = direction.normalized;
        float distance = direction.magnitude;

        // The ray runs from this object past the pivot by _orignDistance.
        float min = CreateRay(m_Ray, m_Hits, transform.position, forward,distance + _orignDistance);

        // The shorter clipMoveTime applies when the distance must shrink, so the camera pulls in
        // faster than it returns over returnTime.
        m_CurrentDist = Mathf.SmoothDamp(m_CurrentDist, min, ref m_MoveVelocity, m_CurrentDist > min ? clipMoveTime : returnTime);
        // Keeps the camera between m_ClosetDsitance and _orignDistance along the ray direction.
        m_CurrentDist = Mathf.Clamp(m_CurrentDist, m_ClosetDsitance, _orignDistance);

        //赋值相机的缓冲
        m_Cam.localPosition = cameOffset + forward * m_CurrentDist + m_Pivot.localPosition;
        // The camera copies the pivot's local rotation.
        m_Cam.localRotation = m_Pivot.localRotation;
    }


    /// <summary>
    /// Orders hits by ascending distance, so the loop in CreateRay meets the nearest hit first.
    /// </summary>
    public class RayHitComparer : System.Collections.IComparer
    {
        public int Compare(object x, object y)
        {
            float ratio = ((RaycastHit)x).distance;
            return ratio.CompareTo(((RaycastHit)y).distance);
        }
    }
}
