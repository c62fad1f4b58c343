/*
 * Displays one friend's mark. The heading is a localized format filled with the nickname, followed
 * by the mark's name, description and icon. The view raises its own open and close events through
 * GameEventControl.
 */
using UnityEngine;

public class friendmarkdetailView : BaseView
{
    [SerializeField]
    private UILabel m_headText = null;

    [SerializeField]
    private UILabel m_markName = null;

    [SerializeField]
    private ResourceLoad m_markIcon = null;

    [SerializeField]
    private UILabel m_markDesc = null;

    void Awake()
    {
        // Sends itself along with the open event.
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.FRIENDMARKDETAIL_VIEW_OPEN, this);
    }

    public void refreshUI(string nickName,int markId)
    {
        string headText = UserMgr.getInstance.languageReader[LanguageKey.FRIENDSBLOG_OTHERMARK_DETAIL_HEAD];
        // Without a localized format the raw nickname is shown; otherwise the nickname fills the
        // format's placeholder.
        if(headText == null)
        {
            m_headText.text = nickName;
        }
        else
        {
            m_headText.text = string.Format(headText, nickName);
        }

        FriendsMarkCfgInfo markCfg = Singleton<FriendsMarkModel>.instance[markId];
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[markId];
        // Both the mark config and the item information must exist for markId; if either is
        // missing, all three widgets keep their previous content. The icon is named by the id as
        // decimal text, so id 1203 loads "1203".
        if(markCfg!=null&&itemInfo!=null)
        {
            m_markName.text = itemInfo.itemName;
            m_markDesc.text = markCfg.tips;
            m_markIcon.resourceName = markId.ToString();
        }
    }

    void OnDestroy()
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.FRIENDMARKDETAIL_VIEW_CLOSE);
    }

    #region widget event
    
    void OpenMyMark()
    {
        Singleton<GameEventControl>.instance.TriggerEvent(GameEvent.FRIENDMARKDETAIL_OPENMY);
    }
    #endregion
}
