/*
 * Abstract component carrying an item code, -1 by default, and a local position, rotation and
 * scale; subclasses implement GetPoint.
 */
using UnityEngine;

abstract public class AttachmentField : MonoBehaviour
{
    public int itemCode = -1;
    public Vector3 localPosition = Vector3.zero;                // 角色本身空间下坐标.
    public Vector3 localRotation = Vector3.zero;                // 换算到角色坐标系下的欧拉夹角, 而非附加角度.
    public Vector3 localScale = Vector3.one;

    abstract public int GetPoint();                             // 玩家的坐标下标.
}
