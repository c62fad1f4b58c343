/*
 * Shared base for family invite popups. RefreshWidget fills the common header labels and passes
 * its last argument to SetContent, which does nothing here, so each subclass decides where the
 * content goes. OnInviteClick raises the apply-click event that the invite control handles, and
 * CloseView closes the popup through its PopupClose component.
 */
using UnityEngine;
public class FamilyIniviteBaseView : BaseView {

    [SerializeField]
    protected UILabel m_FamilyName;
    [SerializeField]
    protected UILabel m_Rank;
    [SerializeField]
    protected UILabel m_Num;
    [SerializeField]
    protected UILabel m_Level;
    [SerializeField]
    protected UISprite m_Icon;
    [SerializeField]
    protected UILabel m_Content;

    [SerializeField]
    protected PopupClose m_popupClose;

    public void RefreshWidget(string name, string ranking, string num, string level, string icon, string content) {
        m_FamilyName.text = name;
        m_Rank.param = ranking;
        m_Num.text = num;
        m_Level.param = level;
        m_Icon.spriteName = icon;

        SetContent(content);
    }

    public virtual void SetContent(string content) { }

    private void OnInviteClick() {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYINVITE_APPLY_CLICK);
    }

    public void CloseView() {
        m_popupClose.Close();
    }
}
