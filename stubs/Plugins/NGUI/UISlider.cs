// Stand-in for NGUI (UISlider): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>A progress bar or slider: the value (0..1) scales the foreground's width.</summary>
public class UISlider : MonoBehaviour
{
	public Transform foreground;

	[SerializeField] float rawValue = 1f;
	Vector3 mSize = Vector3.zero;

	public float sliderValue
	{
		get { return rawValue; }
		set
		{
			rawValue = Mathf.Clamp01(value);
			if (foreground == null) return;
			if (mSize == Vector3.zero) mSize = foreground.localScale;
			foreground.localScale = new Vector3(mSize.x * rawValue, mSize.y, mSize.z);
		}
	}
}
