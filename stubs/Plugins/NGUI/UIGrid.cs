// Stand-in for NGUI (UIGrid): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>
/// Lays its active children out in cells of cellWidth by cellHeight, in rows (Horizontal) or
/// columns (Vertical) of maxPerLine (0: one line), on Reposition or when repositionNow is set.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;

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
		int x = 0, y = 0;
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
