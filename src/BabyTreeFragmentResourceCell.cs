/*
 * Shows one baby-tree fragment entry in a grid. RefreshValue reads the item code from the grid
 * receiver and stores it in itemId. The two lookup properties then fetch the fragment and item
 * records for that code each time they are read. RefreshWidgetsByItemID fills the name, tip,
 * unlock-level and price texts. It then calls UpdateUI, which switches visibility on the
 * fragment's locked flag, and then isPray, which sets the button label and price colour.
 */
using UnityEngine;

public class BabyTreeFragmentResourceCell : ResourceCell 
{
	
	public ResourceLoad avatar2D;
	public UILabel formulaName;
	public UILabel tip;
	public UILabel costLabel;
	public UISprite gCashIcon;
	public UISprite wishbtnSprite;
	public UISprite wishbtnMaskSprite;
	public UILabel wishBtnLabel;
	public UISprite lockSprite;
	public UISprite zhezhaoSprite;
	public UILabel zhezhaoLabel;
	
	public int itemId { get; set; }
	/// <summary>
	/// Both lookup properties query their manager on every read using the current itemId, so itemId
	/// must be assigned before any of them is used.
	/// </summary>
	BabyTreeFragmentManager.FragmentInfo fragmentInfo { get { return Singleton<BabyTreeFragmentManager>.instance[itemId]; } }
	ItemInformationManager.ItemInformation itemInformation { get { return Singleton<ItemInformationManager>.instance[itemId]; } }
	
	public override void RefreshValue()
	{
		int itemCode = (int)_ResourceGridReadReceiver.content;
		RefreshWidgetsByItemID(itemCode);
	}
	
	protected void RefreshWidgetsByItemID(int itemID)
	{
		// Must come first: every fragmentInfo and itemInformation read below depends on it.
		this.itemId = itemID;
		formulaName.text = fragmentInfo.itemName;
		tip.text = itemInformation.tips;
		string zhezhaoLabelText = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_UNLOCKLEVLE] , fragmentInfo.unlockLv);
		zhezhaoLabel.text = zhezhaoLabelText;
		System.String Price = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_GETMUST_2] , fragmentInfo.price);
		costLabel.text = fragmentInfo.price.ToString();
		// This alpha can be forced back to 0 by UpdateUI when locked is false, so this line has to
		// run before UpdateUI.
		wishbtnMaskSprite.alpha = Singleton<BabyTreeManager>.instance.IsPray? 1f:0;
		UpdateUI();
		isPray(itemId);
	}
	
	private void isPray(int itemCode)
	{
		// Only when locked is true: the label reads "praying" if this item is the wish tree's
		// current item code, otherwise "pray".
		if(fragmentInfo.locked)
		{
			if(Singleton<BabyTreeManager>.instance.wishTree.itemCode == itemCode)
			{
				wishBtnLabel.text = UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_PRAYING] ;
			}else
			{
				wishBtnLabel.text = UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_PRAY] ;
			}
			// The price turns red when the player's gold cash is below the fragment price, and
			// orange otherwise.
			if(DataShortcut.GetMyDatail().M_GoldCash < fragmentInfo.price)
			{
				costLabel.color = new Color(1,0,0,1);
			}else
			{
				costLabel.color =new Color(0xD7/255f, 0x6A/255f, 0x00, 0xFF/255f);
			}
		}
	}
	
	private void UpdateUI()
	{
		// When locked is true the item widgets show and the lock overlay is hidden; otherwise the
		// reverse.
		if(fragmentInfo.locked)
		{
			avatar2D.resourceName = itemId.ToString();
			formulaName.alpha = 1;
			tip.alpha = 1;
			gCashIcon.alpha = 1;
			costLabel.alpha = 1;
			wishbtnSprite.alpha = 1;
			wishBtnLabel.alpha = 1;
			
			lockSprite.alpha = 0f;
			zhezhaoSprite.alpha = 0f;
			zhezhaoLabel.alpha = 0f;
		}else
		{
			// An empty name makes ResourceLoad drop its current child and load nothing.
			avatar2D.resourceName = string.Empty;
			
			formulaName.alpha = 0f;
			tip.alpha = 0f;
			gCashIcon.alpha = 0f;
			costLabel.alpha = 0f;
			wishbtnSprite.alpha = 0f;
			wishbtnMaskSprite.alpha = 0f;
			wishBtnLabel.alpha = 0f;
			
			lockSprite.alpha = 1;
			zhezhaoSprite.alpha = 1;
			zhezhaoLabel.alpha = 1;
		}
	}
}
