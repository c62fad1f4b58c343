// Stand-in for NGUI (UIWidget): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mDepth;
	protected UIPanel mPanel;
	Transform mTrans;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }

	/// <summary>Fully shown (alpha 1); setting it shows or hides the widget through its alpha.</summary>
	public bool opaque { get { return mColor.a == 1f; } set { mColor.a = value ? 1f : 0f; } }

	/// <summary>Fully hidden (alpha 0); setting it hides or shows the widget through its alpha.</summary>
	public bool transparent { get { return mColor.a == 0f; } set { mColor.a = value ? 0f : 1f; } }

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public bool hasChanged { get; set; }
	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	/// <summary>Size in local units before the transform's scale (a sprite is one unit square).</summary>
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	/// <summary>The widget's local rectangle corners (min, max) before scale, placed by its pivot.</summary>
	internal void GetLocalCorners(out Vector2 min, out Vector2 max)
	{
		Vector2 size = relativeSize;
		int p = (int)mPivot;
		float px = (p % 3) * 0.5f;
		float py = 1f - (p / 3) * 0.5f;
		min = new Vector2(-px * size.x, -py * size.y);
		max = new Vector2((1f - px) * size.x, (1f - py) * size.y);
	}

	protected virtual void OnEnable() { CreatePanel(); }

	protected virtual void OnDisable()
	{
		if (mPanel != null) mPanel.RemoveWidget(this);
		mPanel = null;
	}

	protected virtual void OnDestroy() { if (mPanel != null) mPanel.RemoveWidget(this); }

	/// <summary>Finds the panel above the widget and registers with it.</summary>
	protected void CreatePanel()
	{
		if (mPanel == null) mPanel = UIPanel.Find(cachedTransform);
		if (mPanel != null) mPanel.AddWidget(this);
	}

	public virtual void MakePixelPerfect()
	{
		Vector3 pos = cachedTransform.localPosition;
		cachedTransform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
	}
}
