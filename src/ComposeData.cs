/*
 * Holds the compose screen's client state: three product slots, the selected product id, the
 * refresh cost and time text, and a preview avatar built from the player's own avatar. Each slot,
 * a ComposeProductInfo, keeps a product id, a state flag cast to ComposeState, and six progress
 * values set together by SetInfoOnGetRewardInfoAck. It also keeps six display texts that the
 * controller writes. Lookups by product id store the id in tempProductId and then search the array
 * with the IsContainValue predicate.
 */
using UnityEngine;
using System;

/// <summary>
/// 合体设计，数据管理
/// </summary>
public class ComposeData : BaseData
{
    /// <summary>
    /// The declaration order fixes the values 0 to 3 that m_StateFlag holds, so reordering changes
    /// how stored flags are read.
    /// </summary>
    public enum ComposeState
    {
        Unopened,
        InProgress,
        Completed,
        Received
    }

    public class ComposeProductInfo
    {
        private int m_ProductID;
        public const int PRODUCT_CONDITION_ARRAY_LENGTH = 6;
        /// <summary>
        /// Holds the raw state value. Any int is accepted, and values outside 0 to 3 match none of
        /// the M_Is* checks.
        /// </summary>
        private int m_StateFlag;
        private int[] m_Progresses = new int[PRODUCT_CONDITION_ARRAY_LENGTH];
        private string[] m_Conditions = new string[PRODUCT_CONDITION_ARRAY_LENGTH];

        public ComposeState M_state
        {
            get
            {
                return (ComposeState)m_StateFlag;
            }
            set
            {
                m_StateFlag = (int)value;
            }
        }
        /// <summary>
        /// Sets the id, state and progress to zero, which reads as Unopened. The condition texts
        /// are kept.
        /// </summary>
        public void Reset()
        {
            m_ProductID = 0;
            m_StateFlag = 0;
            for (int i = 0; i < m_Progresses.Length; i++)
            {
                m_Progresses[i] = 0;
            }
        }
        public void SetState(ComposeState state)
        {
            M_state = state;
        }
        public int GetProgress(int index)
        {
            return m_Progresses[index];
        }
        public void SetProgress(int index, int value)
        {
            m_Progresses[index] = value;
        }
        public int GetProgressLength()
        {
            return m_Progresses.Length;
        }
        /// <summary>
        /// The collider flag and the colour sprite alpha follow InProgress. The grey alpha is 1
        /// only for Completed or Received, so an Unopened product shows neither sprite.
        /// </summary>
        public bool M_CompelectColliderActive
        {
            get
            {
                return M_state == ComposeState.InProgress;
            }
        }
        public float M_ComposeSpriteAlpha
        {
            get
            {
                return M_state == ComposeState.InProgress ? 1 : 0;
            }
        }
        public float M_ComposeSpriteGreyAlpha
        {
            get
            {
                return (M_state == ComposeState.Completed || M_state == ComposeState.Received) ? 1 : 0;
            }
        }
        public bool M_IsUnopened
        {
            get
            {
                return M_state == ComposeState.Unopened;
            }
        }
        public bool M_IsCompelected
        {
            get
            {
                return M_state == ComposeState.Completed;
            }
        }
        public bool M_IsReceived
        {
            get
            {
                return M_state == ComposeState.Received;
            }
        }
        /// <summary>
        /// Sets all six progress values at once, matching PRODUCT_CONDITION_ARRAY_LENGTH, and
        /// stores the state flag without checking it.
        /// </summary>
        public void SetInfoOnGetRewardInfoAck(int ProductID, int stateFlag, int progresse0, int progresse1, int progresse2, int progresse3, int progresse4, int progresse5)
        {
            this.m_ProductID = ProductID;
            this.m_StateFlag = stateFlag;
            m_Progresses[0] = progresse0;
            m_Progresses[1] = progresse1;
            m_Progresses[2] = progresse2;
            m_Progresses[3] = progresse3;
            m_Progresses[4] = progresse4;
            m_Progresses[5] = progresse5;
        }

        public int GetProductId()
        {
            return m_ProductID;
        }
        public string GetCondition(int index)
        {
            return m_Conditions[index];
        }
        public void SetCondition(int index, string value)
        {
            m_Conditions[index] = value;
        }
    }

    private int m_SelectedProductID;
    public int M_SelectProductID
    {
        get
        {
            return m_SelectedProductID;
        }
    }
    public void SetSelectProductId(int value)
    {
        m_SelectedProductID = value;
    }

    private int m_RefreshCost;
    public int M_RefreshCost
    {
        get
        {
            return m_RefreshCost;
        }
    }
    public void SetRefreshCostAndTime(int cost, string time)
    {
        m_RefreshCost = cost;
        m_RefreshTime = time;
    }

    /// <summary>
    /// Fixed at three slots, which stay null until InitComposeProducts runs.
    /// </summary>
    private ComposeProductInfo[] m_ComposeProducts = new ComposeProductInfo[3];

    public void ResetComposeInfo(int index)
    {
        m_ComposeProducts[index].Reset();
    }
    public void InitComposeProducts()
    {
        for (int i = 0; i < m_ComposeProducts.Length; i++)
        {
            m_ComposeProducts[i] = new ComposeProductInfo();
        }
    }
    public ComposeProductInfo GetComposeProductByProductId(int productId)
    {
        this.tempProductId = productId;
        // Returns the first slot with this id, or null when none matches. Looking up id 0 can
        // match any slot that was reset.
        return Array.Find(m_ComposeProducts, IsContainValue);
    }
    public void SetProductState(int productId, ComposeState state)
    {
        // The id must be in a slot; otherwise the lookup returns null before SetState is called.
        GetComposeProductByProductId(productId).SetState(state);
    }
    public int GetComposeProductIdByIndex(int index)
    {
        return m_ComposeProducts[index].GetProductId();
    }
    public ComposeProductInfo GetComposeProductByIndex(int index)
    {
        return m_ComposeProducts[index];
    }
    public bool IsComposeProductsContainId(int productId)
    {
        this.tempProductId = productId;
        return Array.Exists(m_ComposeProducts, IsContainValue);
    }
    public int GetComposeProductsLength()
    {
        return m_ComposeProducts.Length;
    }
    private string m_RefreshTime = string.Empty;
    public string M_RefreshTime
    {
        get
        {
            return m_RefreshTime;
        }
    }
    public int M_SelectedProductCost
    {
        get
        {
            ComposeInformationModel.ComposeInformation info = Singleton<ComposeInformationModel>.instance[m_SelectedProductID];
            // Returns 0 when the model gives null for the selected id.
            return info == null ? 0 : info.price;
        }
    }
    private AvatarInfo m_AvatarInfoRole;
    public AvatarInfo M_AvatarInfoRole
    {
        get
        {
            return m_AvatarInfoRole;
        }
    }
    private RoleInfo m_RoleInfo;
    public void InitRoleInfo()
    {
        // Builds a new RoleInfo on each call and takes its main avatar as the preview that
        // OnSelectProduct edits.
        m_RoleInfo = new RoleInfo();
        m_RoleInfo.InitMainRoleInfo(DataShortcut.GetMyDatail().GetAvatarInfo());
        m_AvatarInfoRole = m_RoleInfo.M_MainAvatar;
    }
    public void Reset()
    {

    }
    #region algorithms

    /// <summary>
    /// Set just before each Array.Find or Array.Exists call that uses IsContainValue.
    /// </summary>
    private int tempProductId;
    private bool IsContainValue(ComposeProductInfo value)
    {
        return value.GetProductId() == tempProductId;
    }
    #endregion
}
