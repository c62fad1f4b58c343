/*
 * Front end that turns an item code or plain text into a call to TipsControl.ShowTips with the
 * matching style and button text. Item lookups go through ItemInformationManager, and every item
 * method does nothing when the code has no entry.
 */
using UnityEngine;

public class TipsSystem : BaseSystem<TipsControl>
{
    public TipsSystem(TipsControl tipsControl):base(tipsControl)
    { 
    }

    /// <summary>
    /// Forwards subscriptions to the control's m_BtnClick; a later ShowTips call replaces that
    /// delegate and drops handlers added here.
    /// </summary>
    public event TipsControl.TipsBtnClick BtnClicked
    {
        add { control.m_BtnClick += value; }
        remove { control.m_BtnClick -= value; }
    }

    public void ShowItemTips(int itemCode, string layerName = TipsControl.Default_Layer, float depth = 0)
    {
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        if(null!=itemInfo)
        { 
            control.ShowTips(itemInfo.itemName, itemInfo.tips, layerName,string.Empty,TipsStyle.None,null,itemCode,depth);
        }
    }

    public void ShowPackageTips(int itemCode,byte equip,System.Action<int> callBack, string layerName = TipsControl.Default_Layer, float depth = 0)
    { 
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        if(itemInfo!=null)
        {
            // Three cases: garden materials get a use button, unusable items and the commemorative
            // coin get no button, and everything else gets a put or take button chosen by equip.
            if (ItemHelper.IsGardenMaterial(itemCode))
            {
                control.ShowTips(itemInfo.itemName, itemInfo.tips, layerName, UserMgr.getInstance.languageReader[LanguageKey.PANEL_NOTICE_TIP_USE_LABEL], TipsStyle.Btn,
                    what => { callBack(itemCode); }, itemCode, depth);
            }
            else if (itemInfo.useType == ItemUseType.NotUsable || itemCode == Singleton<GlobalManager>.instance.CommemorativeCoinItemCode)
            {
                control.ShowTips(itemInfo.itemName, itemInfo.tips, layerName,string.Empty,TipsStyle.None,null,itemCode,depth);
            }
            else
            {
                // An equip of 0 selects put. In both button cases the handler ignores its string
                // argument and calls callBack with the item code.
                LanguageKey tipKey = equip == 0 ? LanguageKey.PANEL_NOTICE_TIP_PUT_LABEL : LanguageKey.PANEL_NOTICE_TIP_TAKE_LABEL;
                control.ShowTips(itemInfo.itemName, itemInfo.tips, layerName, UserMgr.getInstance.languageReader[tipKey], TipsStyle.Btn,
                   what => { callBack(itemCode); }, itemCode, depth);
            }
        }
    }
    public void ShowAvatarTip(int itemCode, TipsControl.TipsBtnClick callBack, string layerName = TipsControl.Default_Layer)
    {
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        // The button text is looked up by a string key, and it is fetched even when the item is
        // unknown.
        string btnText = UserMgr.getInstance.languageReader["PANEL_NOTICE_TIP_AVATAR_SHOP_TIP"];
        if (null != itemInfo)
        {
            control.ShowTips(itemInfo.itemName, itemInfo.tips, layerName, btnText, TipsStyle.Avatar, callBack, itemCode, 0f);
        }
    }    
    public void ShowTips(string name, string content, string layerName = TipsControl.Default_Layer)
    {
        // Uses item code 0 and depth 0; style None hides the button.
        control.ShowTips(name, content, layerName, string.Empty, TipsStyle.None, null, 0, 0);
    }

    public void SetParams(string what)
    {
        control.SetParams(what);
    }
}
