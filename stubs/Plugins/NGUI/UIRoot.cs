// Stand-in for NGUI (UIRoot): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>Marks the top of an NGUI hierarchy.</summary>
public class UIRoot : MonoBehaviour
{
}
