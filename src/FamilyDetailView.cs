/*
 * Popup view for one family's details. Awake raises FAMILYDETAIL_VIEW_OPEN with the view itself as
 * the argument, and OnDestroy raises FAMILYDETAIL_VIEW_CLOSE, so the control learns when the view
 * starts and ends. The control then pushes header text through RefreshWidget and the member list
 * through OnRefreshDataView.
 */
using UnityEngine;
public class FamilyDetailView : BaseView {
    [SerializeField]
    private UIDataView m_DataView;

    [SerializeField]
    private UILabel m_FamilyName;
    [SerializeField]
    private UILabel m_Rank;
    [SerializeField]
    private UILabel m_Num;
    [SerializeField]
    private UILabel m_Level;
    [SerializeField]
    private UISprite m_Icon;
    [SerializeField]
    private UILabel m_Num1;

    private void Awake () {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.FAMILYDETAIL_VIEW_OPEN, this);
        
    }
    private void OnDestroy () {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.FAMILYDETAIL_VIEW_CLOSE);
    }
    public void OnRefreshDataView (FamilyUserColletion userCollection) {
        m_DataView.DataCollection = userCollection;
    }

    public void RefreshWidget (string name, string ranking, string num, string level, string icon,string strNum) {
        m_FamilyName.text = name;
        // Rank, level and the full count string go into label params, while name and count set the
        // label text directly.
        m_Rank.param = ranking;
        m_Num.text = num;
        m_Level.param = level;
        m_Icon.spriteName = icon;
        m_Num1.param = strNum;
    }
}
