using UnityEngine;

/// <summary>
/// Base of the wedding screens' draggable buttons; it adds nothing to MonoBehaviour.
/// </summary>
public class ButtonDragBase : MonoBehaviour
{
}
