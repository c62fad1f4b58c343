/*
 * Floats a player's name, badges, chat bubble and extra UI over a marker. The marker is either a
 * followed Transform plus an offset, or a fixed layer and position. Entries in m_TotalUITrans are
 * stacked upward by UpdateLocationPos at index times a spacing, and the Init and Add methods
 * insert into that list and re-stack it. Update moves the root only while visible, with a known
 * marker layer, and when following or forced. So SetVisible(true) and either SetFollowMarker or
 * SetMarkerInfo must run before anything moves. In 2D mode the marker is projected through its
 * layer's camera onto the UI camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleUI : BaseView {
    private const int CONST_2D_DUR_HEIGHT = 30;
    private const int CONST_3D_DUR_HEIGHT = 45;
    
    private Transform m_Marker;                 // 需要跟随的Marker
    private Vector3 m_Offset;
    private bool m_Is2D;                        // 是否为2D模式
    private int m_2DLayer;                      // 2D模式下的层级
    private int m_CurHeight;
    private bool m_bIsForceUpdate = false;

    private bool m_IsVisible;                   //是否可见

    //! 一般的跟随位置。
    private Vector3 m_MarkerPos;                // 需要跟随的位置
    /// <summary>
    /// Badge pool indexed like the badge list: entries are reused across InitBadges calls, and
    /// surplus ones are hidden rather than destroyed.
    /// </summary>
    private List<ResourceLoad> m_ResoureLoads = new List<ResourceLoad>();   //!< 之前拿到的徽章的资源加载对象

    private bool m_IsFollowState = true;    //是否跟随着

    //! UI 列表.
    private List<Transform> m_TotalUITrans = new List<Transform>();         //! 总UI列表.
    private int m_PlayNameIndex = -1;
    private int m_BadgeIndex = -1;

    public GameObject M_BadgePrefab;    // 徽章的对象
    public Transform M_BadgeNode;       // 徽章的父亲节点对象
    public UILabel M_PlayerNameLabel;   // 玩家的名称对象
    public UILabel M_ServerNameLabel;   // 服务器名称对象

    //! 聊天气泡.
    [SerializeField] private ChatBubble3D m_ConversationController;     //! 聊天气泡控制.

    //! 戒指位置.
    [SerializeField] private Vector3 m_RingOffset;  //! 戒指位置.
    [SerializeField] private Vector3 m_RingScale;   //! 戒指缩放.
    [SerializeField] private Vector3 m_RingOffset3D;  //! 戒指位置.
    [SerializeField] private Vector3 m_RingScale3D;   //! 戒指缩放.

    /// <summary>
    /// -1 means no marker layer is known, and while it holds, Update does not reposition the root.
    /// </summary>
    private int m_MarkerLayer = -1;         //! marker 的层级位置.

    /// <summary>
    /// Scratch vector for the 2D path; its z is never written, so it stays 0.
    /// </summary>
    Vector3 v = new Vector3();

    // Use this for initialization
    void Start() {
    }

    //! 更新.
    void Update() {
        if (m_IsVisible == true && m_MarkerLayer != -1) {
            if (m_IsFollowState || m_bIsForceUpdate) {
                m_bIsForceUpdate = false;
                UpdateTransCachePosition();
            }
        }
    }

    //! 初始化徽章.
    public void InitBadges(List<int> badgeIds)
    {
        // Pads the pool with nulls so that index i exists for every badge id.
        for (int i = m_ResoureLoads.Count; i < badgeIds.Count; i++)
        {
            m_ResoureLoads.Add(null);
        }

        for (int i = 0; i < badgeIds.Count; i++)
        {
            if (m_ResoureLoads[i] == null)
            {
                GameObject go = (GameObject)GameObject.Instantiate(M_BadgePrefab);
                go.transform.parent = M_BadgePrefab.transform.parent;
                go.transform.localScale = Vector3.one;
                m_ResoureLoads[i] = go.GetComponent<ResourceLoad>();
            }

            // Centres the row around x 0 with a spacing of 30: three badges land at -30, 0 and 30.
            m_ResoureLoads[i].transform.localPosition = new Vector3((-0.5f * badgeIds.Count + i + 0.5f) * CONST_2D_DUR_HEIGHT, 0.73f, 0);
            m_ResoureLoads[i].gameObject.SetActive(true);

            // 徽章加载路径
            m_ResoureLoads[i].resourceName = badgeIds[i] + "_s";
        }

        for (int i = badgeIds.Count; i < m_ResoureLoads.Count; i++)
        {
            m_ResoureLoads[i].gameObject.SetActive(false);
        }

        // The badge node is registered once, just after the name; with no name yet the computed
        // index is 0, so it goes to the front.
        if (badgeIds.Count > 0 && m_BadgeIndex == -1)
        {
            if (m_TotalUITrans.Count > m_PlayNameIndex + 1)
            {
                m_TotalUITrans.Insert(m_PlayNameIndex + 1, M_BadgeNode);
            }
            else
            {
                m_TotalUITrans.Add(M_BadgeNode);
            }

            m_BadgeIndex = m_PlayNameIndex + 1;
        }

        // Both init methods stack with the 3D spacing of 45, whatever the current mode.
        UpdateLocationPos(CONST_3D_DUR_HEIGHT);
    }

    //! 初始化玩家信息.
    public void InitPlayerName(int memberShip, string playerName, string serverName)
    {
        M_PlayerNameLabel.text = "[00FF7F]" + playerName;
        M_ServerNameLabel.text = serverName;
        // The colour prefix makes the text non-empty, so the name is registered on the first call
        // only, and later calls just change the text.
        if (!string.IsNullOrEmpty(M_PlayerNameLabel.text) && m_PlayNameIndex == -1)
        {
            if (m_TotalUITrans.Count > 0)
            {
                // Putting the name at index 0 shifts everything else up by one, so an already
                // registered badge index becomes 1.
                m_TotalUITrans.Insert(0, M_PlayerNameLabel.transform);
            }
            else
            {
                m_TotalUITrans.Add(M_PlayerNameLabel.transform);
            }


            m_PlayNameIndex = 0;

            if (m_BadgeIndex != -1)
            {
                m_BadgeIndex = m_PlayNameIndex + 1;
            }
        }

        UpdateLocationPos(CONST_3D_DUR_HEIGHT);
    }

    //! 初始化聊天气泡信息.
    public void InitChatBubbleData(UserDetail userDetail)
    {
        m_ConversationController.Init(userDetail);
    }

    //! 计算位置.
    private void UpdateLocationPos(int dur)
    {
        //计算位置
        for (int i = 0; i < m_TotalUITrans.Count; i++)
        {
            m_TotalUITrans[i].localPosition = new Vector3(0, i * dur, 0);
        }
    }

    //! 添加戒指表现.
    public void AddRingPic(Transform trans)
    {
        trans.parent = M_PlayerNameLabel.transform.parent;
        trans.localPosition = m_RingOffset;
        trans.localScale = m_RingScale;

        // Toggling the object off and on reruns its components' OnDisable and OnEnable after
        // reparenting.
        trans.gameObject.SetActive(false);
        trans.gameObject.SetActive(true);
    }

	public void CommunityAddRingPic(Transform trans)
	{
        trans.parent = M_PlayerNameLabel.transform.parent;
        trans.localRotation = Quaternion.identity;
        trans.localPosition = m_RingOffset3D;
        trans.localScale = m_RingScale3D;

		trans.gameObject.SetActive(false);
		trans.gameObject.SetActive(true);
	}

	//! 添加其余类型的UI.
    public void AddExTrans(Transform trans)
    {
        // Only a repeat of the last added transform is skipped; an earlier duplicate would be
        // added again.
        if (m_TotalUITrans.Count == 0 || m_TotalUITrans[m_TotalUITrans.Count - 1] != trans)
        {
            trans.parent = M_BadgeNode.parent;
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
            m_TotalUITrans.Add(trans);

            trans.gameObject.SetActive(false);
            trans.gameObject.SetActive(true);
        }

        // Unlike the init methods, this uses the spacing of the current mode.
        UpdateLocationPos(m_Is2D ? CONST_2D_DUR_HEIGHT : CONST_3D_DUR_HEIGHT);

        m_bIsForceUpdate = true;
    }

    //! 强制更新
    public void ForceUpdate()
    {
        m_bIsForceUpdate = true;
    }

    void OnDestroy()
    {
        for (int i = 0; i < m_ResoureLoads.Count; i++)
        {
            m_ResoureLoads[i].gameObject.SetActive(false);
        }
    }

    //! 切换到2D调用.
    public void ChangeTo2D(int layer, bool isFollow)
    {
        m_Is2D = true;
        m_2DLayer = layer;

        m_IsFollowState = isFollow;
        // When not following, the marker layer is cleared, so Update stops moving the root until
        // SetMarkerInfo supplies a layer; SetFollowMarker is ignored in this state.
        if (!isFollow)
        {
            m_MarkerLayer = -1;
        }

        gameObject.SetActive(false);
        CommonUtil.ChangeLayer(TransCache, layer);
        gameObject.SetActive(true);

        TransCache.localPosition = Vector3.zero;
        TransCache.localScale = Vector3.one;
        M_BadgeNode.parent.transform.localScale = Vector3.one;
        M_BadgeNode.localScale = Vector3.one;
        // 30 / 1.5 gives the name label a scale of 20 on x and y.
        M_PlayerNameLabel.transform.localScale = new Vector3(CONST_2D_DUR_HEIGHT/1.5f, CONST_2D_DUR_HEIGHT/1.5f, 1);

        UpdateLocationPos(CONST_2D_DUR_HEIGHT);
        m_bIsForceUpdate = true;
    }

    //! 设置可见性.
    public void SetVisible(bool value)
    {
        if (value == true)
        {
        }
        else
        {
            // Hiding moves the root far away; showing again relies on the forced repositioning in
            // the next Update.
            TransCache.localPosition = new Vector3(99999, 99999, 99999);
        }
        m_IsVisible = value;
        m_bIsForceUpdate = true;
    }

    //! 获取marker的层级.
    private int GetMarkerLayer()
    {
        // A followed Transform wins; otherwise the values stored by SetMarkerInfo, or by the last
        // SetFollowMarker, are used.
        if (m_Marker != null)
        {
            return m_Marker.gameObject.layer;
        }

        return m_MarkerLayer;
    }

    //! 获取marker的坐标.
    private Vector3 GetMarkerPos()
    {
        if (m_Marker != null)
        {
            return m_Marker.position + m_Offset;
        }

        return m_MarkerPos;
    }

    //! 设置跟随的 Marker.
    public void SetFollowMarker(Transform marker)
    {
        if (marker != null)
        {
            // In 2D mode a marker is accepted only while following, and a null marker changes
            // nothing; the previous offset is kept.
            if (!m_Is2D || m_IsFollowState)
            {
                m_Marker = marker;
                m_MarkerLayer = marker.gameObject.layer;
                m_MarkerPos = marker.position;
                m_bIsForceUpdate = true;
            }
        }
    }

    //! 设置Marker信息.
    public void SetMarkerInfo(int layer, Vector3 pos)
    {
        // Drops any followed Transform and its offset, so the fixed position is used as given.
        m_Marker = null;
        m_MarkerLayer = layer;
        m_MarkerPos = pos;
        m_Offset = Vector3.zero;
        m_bIsForceUpdate = true;
    }

    //! 设置跟随的 Marker 偏移量.
    public void SetFollowMarkerOffset(Vector3 offset)
    {
        m_Offset = offset;
        m_bIsForceUpdate = true;
    }

    //! 设置是否需要跟随.
    public void SetFollowState(bool value)
    {
        if (m_IsFollowState != value)
        {
            m_IsFollowState = value;
        }
        m_bIsForceUpdate = true;
    }

    //! 根据Marker的位置重新确定名字、徽章和聊天气泡的位置.
    private void UpdateTransCachePosition()
    {
        if (m_Is2D == true)
        {
            Camera camera1 = null;
            Camera camera2 = null;

            if (camera1 == null)
            {
                camera1 = NGUITools.FindCameraForLayer(GetMarkerLayer());
            }

            if (camera2 == null)
            {
                camera2 = NGUITools.FindCameraForLayer(m_2DLayer);
            }

            if (camera1 != null && camera2 != null)
            {
                // Goes from world to screen through the marker's camera, then from screen to world
                // through the UI layer's camera; if either camera is missing, the root stays where
                // it was.
                Vector3 screenPos = camera1.WorldToScreenPoint(this.GetMarkerPos());
                Vector3 uiPos3d = camera2.ScreenToWorldPoint(screenPos);
                
                TransCache.position = uiPos3d;
                
                // Keeps the projected local x and y, but sets local z to 0 from the scratch
                // vector.
                v.x = TransCache.localPosition.x;
                v.y = TransCache.localPosition.y;
                TransCache.localPosition = v;
            }
        }
        else
        {
            TransCache.position = this.GetMarkerPos();
        }
    }
}
