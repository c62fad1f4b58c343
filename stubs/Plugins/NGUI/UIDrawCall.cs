// Stand-in for NGUI (UIDrawCall): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}
