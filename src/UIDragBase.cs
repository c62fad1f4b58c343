using UnityEngine;

/// <summary>
/// Base of the wedding screens' draggable widgets; it adds nothing to MonoBehaviour.
/// </summary>
public class UIDragBase : MonoBehaviour
{
}
