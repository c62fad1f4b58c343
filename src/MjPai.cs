/*
 * Component for one 3D mahjong tile. It keeps the tile's type, value and server byte, and shows
 * its face by rewriting four UV coordinates of its own mesh. Both SetData overloads keep the
 * server byte and the client type and value in step by converting one into the other through the
 * mahjong data. Each then rebuilds the description, renames the GameObject and refreshes the UV.
 * The rest are helpers for parenting, layers, click collider, raising and facing.
 */
using UnityEngine;


public class MjPai : UIEventListener
{

    #region UI var
    /// <summary>
    /// Pai direction UV
    /// </summary>
    [SerializeField] Vector2 uvVec;
    /// <summary>
    /// Uv X size
    /// </summary>
    [SerializeField] private float UVxOffset = 0.104f;

    /// <summary>
    /// Uv Y size
    /// </summary>
    [SerializeField] private float UVyOffset = 0.148f;

    #endregion


    #region Private field
    private Transform mTrans;
    private PaiType m_pType;
    private int m_pVal;
    private string m_destribe;

    /// <summary>
    /// Public field that SetData also overwrites.
    /// </summary>
    public byte m_serverNum;
    private BoxCollider m_boxCollider;//pai collider
    #endregion

    #region Property

    /// <summary>
    /// The pai's transform
    /// </summary>
    public Transform cachedTransform
    {
        get
        {
            // Looked up on first access, then cached.
            if (mTrans == null)
            {
                mTrans = this.transform;
            }
            return mTrans;
        }
    }

    public PaiType M_PType
    {
        get { return m_pType; }
    }

    public int M_PVal
    {
        get { return m_pVal; }
    }

    public byte M_ServerNum
    {
        get { return m_serverNum; }
    }

    public string M_Destribe
    {
        get { return m_destribe; }
    }

    /// <summary>
    /// Write-only, so assigning a byte runs SetData(byte).
    /// </summary>
    public byte M_SetData
    {
        set { SetData(value); }
    }

    private BoxCollider M_BoxCollider
    {
        get
        {
            if (m_boxCollider == null)
                m_boxCollider = GetComponent<BoxCollider>();
            return m_boxCollider;
        }
    }

    #endregion

    #region Class public logic

    /// <summary>
    /// Sets the box collider.
    /// </summary>
    /// <param name="canClick">If set to <c>true</c> can click.</param>
	public void SetBoxCollider(bool canClick)
    {
        M_BoxCollider.enabled = canClick;
    }

    /// <summary>
    /// Sets the destribe.
    /// </summary>
    private void SetDrestribe()
    {
        switch (m_pType)
        {
            // Uses the value's last digit plus a suit character, so Tong with value 13 gives "3筒".
            // Other types give an empty string, and the GameObject name becomes empty too.
            case PaiType.Wang:
                m_destribe = m_pVal % 10 + "萬";
                break;
            case PaiType.Tong:
                m_destribe = m_pVal % 10 + "筒";
                break;
            case PaiType.Tiao:
                m_destribe = m_pVal % 10 + "条";
                break;
            default :
                m_destribe = string.Empty;
                break;
        }
    }

    public void SetData(byte num)
    {
        m_serverNum = num;

        // The server byte is first converted to a client code, then split into type and value.
        MJMode.GetServerToClientPaiTypeAndVal(DataShortcut.M_MahjongData.FromServerPaiToClient(num), out m_pType, out m_pVal);

        SetDrestribe();

        // Runs after SetDrestribe because the name reads the new description.
        gameObject.name = M_Destribe;

        SetUV();
    }

    /// <summary>
    /// Sets the data.
    /// </summary>
    /// <param name="p">P.</param>
    /// <param name="val">Value.</param>
    public void SetData(PaiType p, int val)
    {
        m_pType = p;
        m_pVal = val;

        SetDrestribe();

        // The server byte is derived from the client value.
        m_serverNum = DataShortcut.M_MahjongData.FromClientToServer(val);

        gameObject.name = M_Destribe;

        SetUV();
    }

    void OnEnable()
    {
    }

    /// <summary>
    /// Hides the pai.
    /// </summary>
    public void HidePai(bool show)
    {
        // True shows the mesh and false hides it. Inactive children are searched as well.
        GetComponentInChildren<MeshRenderer>(true).enabled = show;
    }

    /// <summary>
    /// Changes the material.
    /// </summary>
    /// <param name="m">M.</param>
    public void ChangeMaterial(Material m)
    {
        MeshRenderer renderer = GetComponentInChildren<MeshRenderer>(true);

        if (renderer.material != m)
        {
            renderer.material = m;
        }
    }

    /// <summary>
    /// Gets the mat.
    /// </summary>
    /// <returns>The mat.</returns>
    public Material GetMat()
    {
        MeshRenderer renderer = GetComponentInChildren<MeshRenderer>(true);
        return renderer.material;
    }

    #endregion


    #region Private method

    /// <summary>
    /// uvVec is the top-left corner of the face cell. The four fixed vertices get the corners of a
    /// UVxOffset by UVyOffset rectangle extending right and down. For example, (0.2, 0.9) spans x
    /// 0.2 to 0.304 and y 0.752 to 0.9.
    /// </summary>
    private void SetUV()
    {
        MeshFilter mesh = GetComponentInChildren<MeshFilter>(true);

        // MeshFilter.mesh gives this object its own mesh instance, so the UV edits do not change
        // other tiles that share the asset.
        Mesh paiMesh = mesh.mesh;

        Vector2[] uv = paiMesh.uv;

        uvVec = MJMode.GetUV(m_pType, m_pVal);

        // The mesh must have at least 77 UV entries, or these indices throw.
        uv[73].x = uvVec.x;
        uv[73].y = uvVec.y;

        uv[74].x = uvVec.x + UVxOffset;
        uv[74].y = uvVec.y - UVyOffset;

        uv[75].x = uvVec.x;
        uv[75].y = uvVec.y - UVyOffset;

        uv[76].x = uvVec.x + UVxOffset;
        uv[76].y = uvVec.y;

        // Mesh.uv returns a copy, so the edited array has to be assigned back for the change to
        // take effect.
        paiMesh.uv = uv;
    }

    #endregion


    #region 外部操作接口

    public void SetLayer(string layerName)
    {
        int nLayer = LayerMask.NameToLayer(layerName);

        cachedTransform.gameObject.layer = nLayer;

        // The result includes this transform itself. The default overload skips inactive children.
        Transform[] rt = cachedTransform.GetComponentsInChildren<Transform>();

        foreach (Transform r in rt)
            r.gameObject.layer = nLayer;
    }

    public void SetParent(Transform trans, string layerName = "", bool setScale = true)
    {
        // The local position and rotation are reset right after parenting, so the tile snaps to
        // the parent's origin.
        cachedTransform.SetParent(trans);

        cachedTransform.localPosition = Vector3.zero;

        if (setScale)
        {
            cachedTransform.localScale = Vector3.one;
        }
        cachedTransform.localRotation = Quaternion.Euler(Vector3.zero);

        int nLayer = trans.gameObject.layer;
        // An empty layerName keeps the parent's layer. Otherwise the named layer is used.
        if (layerName != string.Empty)
        {
            nLayer = LayerMask.NameToLayer(layerName);
        }
        cachedTransform.gameObject.layer = nLayer;

        Transform[] rt = cachedTransform.GetComponentsInChildren<Transform>();

        foreach (Transform r in rt)
            r.gameObject.layer = nLayer;
    }

    public void MoveUp()
    {
        // Raises the tile by 0.0112 local units and sets z to 0. Calls stack, so two calls give
        // 0.0224.
        SetPosition(new Vector3(cachedTransform.localPosition.x, cachedTransform.localPosition.y + 0.0112f, 0));
    }

    public bool IsOrigin()
    {
        // The exact float comparison holds after MoveOrigin because it writes y as exactly 0.
        return cachedTransform.localPosition.y == 0;
    }

    public void MoveOrigin()
    {
        SetPosition(new Vector3(cachedTransform.localPosition.x, 0, 0));
    }

    public void SetPosition(Vector3 pos)
    {
        cachedTransform.localPosition = pos;
    }

    public void SetPosition(float x, float y, float z)
    {
        SetPosition(new Vector3(x, y, z));
    }

    public void FaceLeft()
    {
        Rotate(new Vector3(0, 90, 0));
    }

    public void FaceRight()
    {
        Rotate(new Vector3(0, 270, 0));
    }

    public void FaceFront()
    {
        Rotate(Vector3.zero);
    }

    public void FaceBack()
    {
        Rotate(new Vector3(0, 180, 0));
    }

    public void FaceDown()
    {
        Rotate(new Vector3(90, 0, 0));
    }

    public void FaceUp()
    {
        Rotate(new Vector3(270, 0, 0));
    }

    public void FaceHorizal()
    {
        Rotate(new Vector3(0, 0, 90));
    }

    /// <summary>
    /// Sets an absolute local rotation, so the Face helpers replace each other rather than adding
    /// up.
    /// </summary>
    public void Rotate(Vector3 vec)
    {
        cachedTransform.localRotation = Quaternion.Euler(vec);
    }

    #endregion
}
