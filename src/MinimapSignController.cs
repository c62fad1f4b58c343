using UnityEngine;

/// <summary>
/// A sign on the community's mini map (the player or an NPC) that follows its role: objs are the
/// RoleSign, the role's Transform, whether to follow it and the sign's size.
/// </summary>
public class MinimapSignController : MonoBehaviour
{
    private RoleSign m_Sign;
    private Transform m_Target;
    private bool m_Follow;

    public void InitSetting(params object[] objs)
    {
        m_Sign = (RoleSign)objs[0];
        m_Target = (Transform)objs[1];
        m_Follow = (bool)objs[2];
        float size = (float)objs[3];
        transform.localScale = new Vector3(size, size, 1f);
        Follow();
    }

    void LateUpdate()
    {
        if (m_Follow)
        {
            Follow();
        }
    }

    /// <summary> The map looks down on the scene: the role's x and z are the sign's x and y. </summary>
    void Follow()
    {
        if (m_Target != null)
        {
            transform.localPosition = new Vector3(m_Target.localPosition.x, m_Target.localPosition.z, 0f);
        }
    }
}
