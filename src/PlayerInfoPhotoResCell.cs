/*
 * Renders one album slot from SocialData, chosen by the cell's grid index. A present photo loads
 * from its URL into a folder under the base path's Album directory named by the target user id; an
 * empty slot hides the photo. The cell also toggles the add and delete buttons and skins its
 * sprites with a dress-up code, disabling its colliders when a personal-info override is set.
 */
using UnityEngine;

/// <summary>
/// 图文详情头像Cell
/// </summary>
public class PlayerInfoPhotoResCell : ResourceCell
{
    /// 删除按钮
    [SerializeField]
    private GameObject m_btnClose;

    /// 添加按钮
    [SerializeField]
    private GameObject m_btnAdd;

    [SerializeField]
    private UIExtendPhoto m_Photo;

    [SerializeField]
    private UISprite m_BG;

    [SerializeField]
    private UISprite m_add;

    [SerializeField]
    private UISprite m_del;

    [SerializeField]
	private BoxCollider[] m_collider;

	private int m_content = -1;

    public override void RefreshValue()
    {
        // The grid index doubles as the photo index into SocialData.
        int index = _ResourceGridReadReceiver.gridIndex;
        RefreshWidgetsByItemID( index );
    }

    protected void RefreshWidgetsByItemID( int content )
    {
        SocialData socialData = DataShortcut.M_SocialData;
        SocialPhotoItem item = socialData[content];

        if( item != null )
            m_Photo.InitData( item.GetURL(), item.GetFileName(), VersionConfig.GetBasePath() + "Album/" + Singleton<SocialInfoManager>.instance.TargetUserID + "/", null );

        m_Photo.alpha = item != null ? 1 : 0;
        // Shown for content up to the count: with 3 photos, slots 0 to 3 show it.
        m_btnAdd.SetActive(  content <= socialData.GetPhotoCount() ? true : false );
        m_btnClose.SetActive( item != null ? item.isShowClose : false );
        m_content = content;

		/// 刷横条的样式
		int nDressitemCode = 0;

		//1,判断个人信息是否单独换装
		if( DataShortcut.M_DressUpData.GetPersonInfo() != 0 )
		{
			// A non-zero override skins the cell and disables its colliders.
			nDressitemCode = DataShortcut.M_DressUpData.GetPersonInfo();
			foreach( BoxCollider collider in m_collider )
			{
				collider.enabled = false;
			}
		}
		else
		{
			bool bGS = DataShortcut.M_CommonData.M_HasGS;
			if( bGS == true )
			{
				// Without an override, the code comes from the GS user detail when M_HasGS is set,
				// and otherwise from the selected user's detail.
				nDressitemCode = DataShortcut.M_GSUserData.GetUserDetail(DataShortcut.M_CommonData.M_SelectGSCode,DataShortcut.M_CommonData.GetSelectNickName()).GetDressItemCodeByType(DressUpType.PeopleInformation);
			}
			else
			{
				nDressitemCode = DataShortcut.M_UserData.GetUserDetail(DataShortcut.M_CommonData.M_SelectNickKey).GetDressItemCodeByType(DressUpType.PeopleInformation);
			}

			foreach( BoxCollider collider in m_collider )
			{
				collider.enabled = true;
			}
		}

		// Sprite names are the code plus a suffix, so code 12 gives "12_photoD", "12_del" and
		// "12_jia".
		m_BG.spriteName  = nDressitemCode + "_photoD";
		m_del.spriteName = nDressitemCode + "_del";
		m_add.spriteName = nDressitemCode + "_jia";
	}
}
