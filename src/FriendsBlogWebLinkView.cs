/*
 * Dialog for attaching a web link. The input's submit handler records the URL, and the commit
 * button sends the last recorded value in an add-link event, so text that was typed but never
 * submitted is not what gets sent.
 */
using UnityEngine;

public class FriendsBlogWebLinkView : BaseView {


    [SerializeField]
    private UIInput m_WebInput;

    /// <summary>
    /// This stays empty until the first submit, so a commit before that sends an empty string.
    /// </summary>
    string m_URL = string.Empty;

    private void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
                                        .TriggerEvent(GameEvent.FRIENDSBLOGWEBLINK_VIEW_OPEN, this);
        m_WebInput.onSubmit += OnUrlSubmit;
    }

	private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
                                        .TriggerEvent(GameEvent.FRIENDSBLOGWEBLINK_VIEW_CLOSE);
        m_WebInput.onSubmit -= OnUrlSubmit;
    }

    void OnBtnCommitClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
                                        .TriggerEvent(GameEvent.FRIENDSBLOGSENDDYNAMIC_ADD_WEB_LINK, m_URL);
    }

    void OnUrlSubmit(string url)
    {
        m_URL = url;
    }
}
