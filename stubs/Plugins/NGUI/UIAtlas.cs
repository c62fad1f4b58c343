// Stand-in for NGUI (UIAtlas): plain, keeps what the game sets; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;

		/// <summary>Whole sprite rectangle in the atlas.</summary>
		public Rect outer = new Rect(0f, 0f, 1f, 1f);

		/// <summary>Inside of the slice border.</summary>
		public Rect inner = new Rect(0f, 0f, 1f, 1f);

		public Vector4 padding;
	}

	[SerializeField] List<Sprite> sprites = new List<Sprite>();

	/// <summary>The named sprite; an atlas of the stand-in holds a blank entry for any name asked for.</summary>
	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		Sprite s = sprites.Find(x => x.name == name);
		if (s == null) { s = new Sprite { name = name }; sprites.Add(s); }
		return s;
	}
}
