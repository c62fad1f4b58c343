/*
 * Scrolls a song name that is wider than its slot. Each frame it measures this object's widget
 * bounds. When they exceed width, it sets the TweenPosition to slide from just past the right edge
 * to just past the left. Otherwise the tween is disabled.
 */
using UnityEngine;

public class SongNameAdapt : MonoBehaviour 
{
		[SerializeField] private float width = 131.1f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		adpt();
	}

	void adpt()
	{
		Bounds b01 = NGUIMath.CalculateRelativeWidgetBounds(transform.parent, transform, true);


		TweenPosition tp = GetComponent<TweenPosition>();
		if (null != tp)
		{
			if (!Mathf.Approximately(b01.size.x, width))
			{
				if (b01.size.x > width)
				{
					tp.from = new Vector3((width + b01.size.x) / 2, tp.from.y, tp.from.z);
					tp.to = new Vector3((-width - b01.size.x) / 2, tp.to.y, tp.to.z);
					// Example: size 200 with width 131.1 gives from.x 165.55 and duration (34.45 +
					// 131.1) / 40 ≈ 4.14 s.
					tp.duration = Mathf.Abs((Mathf.Abs(tp.from.x - b01.size.x) + width) / 40);
					tp.enabled = true;
					b01 = NGUIMath.CalculateRelativeWidgetBounds(transform.parent, transform, true);
					return;
				}
			}
			tp.enabled = false;
		}
	}
}
