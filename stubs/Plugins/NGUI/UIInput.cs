// Stand-in for NGUI (UIInput): plain, keeps what the game sets; nothing is drawn.
using System;
using UnityEngine;

/// <summary>
/// A text field. Setting text calls onInputChanged; typed input (the OnInput message) adds to the
/// text within maxChars and nCountLimit, and a new line submits it through onSubmit.
/// </summary>
public class UIInput : MonoBehaviour
{
	public enum KeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }

	public delegate void OnSubmit(string inputString);

	public UILabel label;
	public int maxChars = 0;
	public KeyboardType type = KeyboardType.Default;
	public OnSubmit onSubmit;
	public Action<string> onInputChanged;

	/// <summary>Largest number that typing may give (0: no limit).</summary>
	public int nCountLimit = 0;

	string mText = "";
	string mDefaultText = "";

	public string text
	{
		get { return mText; }
		set
		{
			value = value ?? "";
			if (mText == value) return;
			mText = value;
			if (label != null) label.text = mText.Length == 0 ? mDefaultText : mText;
			if (onInputChanged != null) onInputChanged(mText);
		}
	}

	/// <summary>What the field shows while it is empty.</summary>
	public string DefaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value ?? ""; if (label != null && mText.Length == 0) label.text = mDefaultText; }
	}

	void OnInput(string input)
	{
		foreach (char c in input)
		{
			if (c == '\n' || c == '\r')
			{
				if (onSubmit != null) onSubmit(mText);
				continue;
			}
			if (c == '\b') { if (mText.Length > 0) text = mText.Substring(0, mText.Length - 1); continue; }
			if (maxChars > 0 && mText.Length >= maxChars) continue;
			string next = mText + c;
			int number;
			if (nCountLimit > 0 && int.TryParse(next, out number) && number > nCountLimit) next = nCountLimit.ToString();
			text = next;
		}
	}
}
