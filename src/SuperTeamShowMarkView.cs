/*
 * Rating popup for a team show. On Awake it clears the two extra labels and raises the open event
 * with itself, and on OnDestroy it raises the close event. Each of the three rating buttons
 * highlights one marker sprite and broadcasts the score 0, 1 or 2. Other code fills the labels
 * through SetMarkLabel and ShowData and closes the popup through CloseView.
 */
using UnityEngine;

public class SuperTeamShowMarkView : BaseView {
    /// <summary>
    /// 0 无，1：一般，2：热烈
    /// </summary>
    [SerializeField]
    private UISprite[] m_Check;
    [SerializeField]
    private UILabel m_markLabel;
    [SerializeField]
    private UILabel m_markLabel2;
    [SerializeField]
    private UILabel m_markLabel3;
    [SerializeField]
    private PopupClose m_popupClose;

    private void Awake() {
        m_markLabel2.text = string.Empty;
        m_markLabel3.text = string.Empty;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWMARK_VIEW_OPEN, this);
    }

    private void OnDestroy() {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWMARK_VIEW_CLOSE);
    }

    /// <summary>
    /// Shows only the sprite at index by setting its alpha to 1 and every other sprite's alpha to
    /// 0. For example, index 1 with three sprites gives alphas 0, 1, 0. An index outside the array
    /// hides all of them.
    /// </summary>
    private void CheckIndex(int index) {
        for (int i = 0; i < m_Check.Length; ++i) {
            m_Check[i].alpha = index == i ? 1 : 0;
        }
    }

    public void SetMarkLabel(string groupName) {
        // The localized format string receives the group name as its only argument.
        m_markLabel.text = string.Format(UserMgr.getInstance.languageReader["SUPERTEAMSHOW_INFO4"], groupName);
    }

    public void OnClickUnLike() {
        CheckIndex(0);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWMARK_SELECT, 0);
    }

    public void OnClickLike() {
        CheckIndex(1);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWMARK_SELECT, 1);
    }

    public void OnClickVeryLike() {
        CheckIndex(2);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWMARK_SELECT, 2);
    }

    /// <summary>
    /// Fills the two labels that Awake blanked; until this is called they show nothing.
    /// </summary>
    public void ShowData(string str1, string str2) {
        m_markLabel2.text = str1;
        m_markLabel3.text = str2;
    }

    private void OnSubmit() {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERTEAMSHOWSEAT_MARK_CLICK);
    }

    public void CloseView() {
        m_popupClose.Close();
    }
}
