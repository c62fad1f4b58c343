// Stand-in for NGUI (UITable): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>
/// Lays its active children out by the size of their widgets, downwards, in rows of columns
/// children (0: one column), then calls onReposition.
/// </summary>
public class UITable : MonoBehaviour
{
	public delegate void OnReposition();

	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public bool repositionNow = false;
	public OnReposition onReposition;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		Transform myTrans = transform;
		float x = 0f, y = 0f, rowHeight = 0f;
		int col = 0;
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
			Vector3 scale = t.localScale;
			Vector3 size = new Vector3(b.size.x * scale.x, b.size.y * scale.y);
			t.localPosition = new Vector3(x + padding.x - b.min.x * scale.x, y - padding.y - b.max.y * scale.y, t.localPosition.z);
			rowHeight = Mathf.Max(rowHeight, size.y + padding.y * 2f);
			x += size.x + padding.x * 2f;
			if (columns <= 0 || ++col >= columns)
			{
				col = 0;
				x = 0f;
				y -= rowHeight;
				rowHeight = 0f;
			}
		}
		if (onReposition != null) onReposition();
	}
}
