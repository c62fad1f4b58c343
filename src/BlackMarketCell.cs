/*
 * Holds inspector-assigned widgets for one black market product cell: owned and selected markers,
 * discount, quality, stars, name, avatar and board selection. Start and Update do nothing.
 */
using UnityEngine;

public class BlackMarketCell : MonoBehaviour
{
    [SerializeField]
    UISprite m_IsHavedProduct;
    [SerializeField]
    UISprite m_IsSelect;
    [SerializeField]
    UILabel m_Discount;
    [SerializeField]
    UISprite m_Quality;
    [SerializeField]
    UILabel m_StarCount;
    [SerializeField]
    UILabel m_ProductName;
    [SerializeField]
    ResourceLoad m_avatar;
    [SerializeField]
    ResourceGridSelect m_BoardSelect;

    void Start()
    {

    }

    void Update()
    {

    }
}
