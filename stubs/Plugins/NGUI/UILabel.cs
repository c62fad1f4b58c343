// Stand-in for NGUI (UILabel): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";
	[SerializeField] int mLineWidth;
	[SerializeField] Color mEffectColor = Color.black;
	string mFormat;
	string mParam;

	public UIFont font { get { return mFont; } set { mFont = value; } }
	public string text { get { return mText; } set { mText = value ?? ""; hasChanged = true; } }
	public string processedText { get { return mText; } }
	public int lineWidth { get { return mLineWidth; } set { mLineWidth = value; } }
	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }

	/// <summary>
	/// Fills the label's own text, taken as a format on first use ("{0}" marks the place), with the
	/// value; a text without a place is replaced by the value.
	/// </summary>
	public string param
	{
		get { return mParam; }
		set
		{
			if (mFormat == null) mFormat = mText;
			mParam = value;
			text = mFormat.Contains("{0}") ? string.Format(mFormat, value) : value;
		}
	}

	/// <summary>Size of the printed text in units of the font size: longest line, line count.</summary>
	public override Vector2 relativeSize
	{
		get
		{
			string[] lines = mText.Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = Mathf.Max(longest, line.Length);
			return new Vector2(longest, lines.Length);
		}
	}
}
