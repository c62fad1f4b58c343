// Stand-in for NGUI (AnimationOrTween): plain, keeps what the game sets; nothing is drawn.
namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}
