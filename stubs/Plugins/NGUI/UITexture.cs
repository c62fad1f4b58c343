// Stand-in for NGUI (UITexture): plain, keeps what the game sets; nothing is drawn.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] protected Material mMat;
	[SerializeField] protected Texture mTexture;
	[SerializeField] protected Shader mShader;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);
	protected Material mDynamicMat;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; if (mMat != null) mMat.mainTexture = value; }
	}

	public Rect uvRect { get { return mRect; } set { mRect = value; } }

	public Shader shader
	{
		get { return mShader != null ? mShader : (mMat != null ? mMat.shader : null); }
		set
		{
			mShader = value;
			if (mMat != null) UpdateShader(mMat, value);
		}
	}

	/// <summary>A material given in the scene is copied, so that changes stay on this widget.</summary>
	protected virtual void Awake()
	{
		if (mMat != null) CreateDynamicMat();
	}

	/// <summary>Nothing is drawn, so there is nothing to rebuild each frame.</summary>
	protected virtual void Update() { }

	protected virtual void UpdateShader(Material mat, Shader value)
	{
		mat.shader = value;
	}

	protected virtual void CreateDynamicMat()
	{
		mDynamicMat = mMat != null ? new Material(mMat) : new Material(shader);
		mDynamicMat.hideFlags = HideFlags.DontSave;
		if (mTexture != null) mDynamicMat.mainTexture = mTexture;
		mMat = mDynamicMat;
	}
}
