using UnityEngine;

/// <summary>
/// A toy placed in the community scene: its item code, its logic id and how fast it moves.
/// </summary>
public class InterActiveToys : MonoBehaviour
{
    private int m_ItemCode;
    private uint m_Uid;
    private float m_MoveSpeed;

    public void Init(int itemCode, uint uid, float moveSpeed)
    {
        m_ItemCode = itemCode;
        m_Uid = uid;
        m_MoveSpeed = moveSpeed;
    }
}
