using UnityEngine;

/// <summary>
/// NGUI's UITexture expanded to support masking using a third texture.
/// </summary>

[ExecuteInEditMode]
public class UIDynamicTexture : UITexture
{
    [HideInInspector][SerializeField] Texture mMask;

    /// <summary>
    /// True only when the current material's shader has a _Mask slot.
    /// </summary>
    public bool hasMaskTexture
    { get { return mMat != null && mMat.HasProperty("_Mask"); } }

    /// <summary>
    /// Mask texture allows a third texture to be supplied to the shader,
    /// letting the first texture be applied as an alpha map.
    /// </summary>

    public Texture mask
    {
        get
        {
            if (mMask != null)
            {
                return mMask;
            }

            if (mMat != null)
            {
                mMask = mMat.GetTexture("_Mask");
            }
            return mMask;
        }
        set
        {
            // The widget is removed from its panel before the material changes and added back
            // through CreatePanel, so the panel rebuilds with the new material.
            if (mPanel != null && mMat != null)
            {
                mPanel.RemoveWidget(this);
            }

            if (mMat == null)
            {
                // With no material, a runtime-only copy is made from the shader so the mask can be
                // set without touching a shared asset.
                mDynamicMat = new Material(shader);
                mDynamicMat.hideFlags = HideFlags.DontSave;
                mMat = mDynamicMat;
                mMat.mainTexture = mTexture;
            }

            mPanel = null;
            mMask = value;
            mMat.SetTexture("_Mask", value);
            if (enabled)
            {
                CreatePanel();
            }
        }
    }

    protected override void Awake()
    {
        // This code will copy the sharedMaterial, giving us a duplicate
        mMat = null;
        base.Awake();
    }

    protected override void UpdateShader(Material mat, Shader value)
    {
        if (mPanel != null && mMat != null)
        {
            mPanel.RemoveWidget(this);
        }

        base.UpdateShader(mat, value);


        if (hasMaskTexture)
        {
            // The mask is carried over to the new shader when it supports one; otherwise it is
            // dropped.
            mat.SetTexture("_Mask", mMask);
        }
        else
        {
            mMask = null;
        }

        if (enabled)
        {
            CreatePanel();
        }
    }

    protected override void CreateDynamicMat()
    {
        base.CreateDynamicMat();

        if (mMask != null)
        {
            if (mDynamicMat.HasProperty("_Mask"))
            {
                mDynamicMat.SetTexture("_Mask", mMask);
            }
            else
            {
                // A mask is dropped when the new material has no _Mask property.
                mMask = null;
            }
        }
    }
}
