// Stand-in for NGUI (UIFilledSprite): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

public class UIFilledSprite : UISprite
{
	[SerializeField] float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}
