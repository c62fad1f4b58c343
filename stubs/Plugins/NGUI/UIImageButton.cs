// Stand-in for NGUI (UIImageButton): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>Shows normalSprite, hoverSprite or pressedSprite on its target as the pointer does.</summary>
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	void OnEnable() { if (target != null) target.spriteName = normalSprite; }
	void OnHover(bool isOver) { if (target != null) target.spriteName = isOver ? hoverSprite : normalSprite; }
	void OnPress(bool pressed) { if (target != null) target.spriteName = pressed ? pressedSprite : normalSprite; }
}
