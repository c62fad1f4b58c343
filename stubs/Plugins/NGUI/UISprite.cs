// Stand-in for NGUI (UISprite): plain, keeps what the game sets; nothing is drawn.
using System;
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public string atlasFullName { get; set; }
	public bool autoMakePixelPerfect { get; set; }

	/// <summary>The atlas entry of the sprite, null without an atlas.</summary>
	public UIAtlas.Sprite sprite { get { return mAtlas == null ? null : mAtlas.GetSprite(mSpriteName); } }

	/// <summary>Slice border in pixels (left, right, top, bottom); stand-in sprites are not sliced.</summary>
	public Vector4 border { get { return Vector4.zero; } }

	/// <summary>Raised when the sprite's atlas is ready after UpdateAtlas.</summary>
	public event Action<UISprite> AtlasLoadFinished;

	/// <summary>Nothing is loaded in the stand-in: the sprite keeps its atlas and says it is ready.</summary>
	public void UpdateAtlas()
	{
		if (AtlasLoadFinished != null) AtlasLoadFinished(this);
	}
}
