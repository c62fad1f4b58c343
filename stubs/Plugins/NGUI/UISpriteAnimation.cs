// Stand-in for NGUI (UISpriteAnimation): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

/// <summary>
/// Frame animation of the sprite on its object (frames are the atlas sprites named namePrefix...).
/// Stand-in atlases list no frames, so it keeps the prefix and play state only.
/// </summary>
public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] string mPrefix = "";
	UISprite mSprite;

	public bool isEnabled = true;

	public string namePrefix { get { return mPrefix; } set { mPrefix = value; } }

	public UISprite sprite { get { if (mSprite == null) mSprite = GetComponent<UISprite>(); return mSprite; } }

	/// <summary>Back to the first frame.</summary>
	public void Reset() { }

	/// <summary>Plays again from the first frame.</summary>
	public void Restart()
	{
		isEnabled = true;
		Reset();
	}
}
