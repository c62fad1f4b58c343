// Stand-in for NGUI (UIFont): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
