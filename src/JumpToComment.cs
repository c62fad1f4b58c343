/*
 * Prompts the player to rate the app, showing the reward amount. Each button stores a choice index
 * (1 now, 2 later, 3 refuse) and the click time in JumpToCommentClientFile and writes them to its
 * file. Only "comment now" also sends 1200/130 and opens the store link.
 */
using UnityEngine;

public class JumpToComment : EventBehaviour {
    public UILabel descriptionText;
    // Use this for initialization
    void Start()
    {
        // The language text receives commentRewardValue as its {0} argument.
        descriptionText.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_996], Singleton<GlobalManager>.instance.commentRewardValue.ToString());
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// 前往评价
    /// </summary>
    void ClickCommentNow()
    {
        Singleton<ClientSocket>.instance.SendMessage(1200, 130);//增加一个评论跳转提醒按钮事件监听
        // Both fields are set first because WriteCommentFile is given their values.
        Singleton<JumpToCommentClientFile>.instance.clickIndex = 1;
        Singleton<JumpToCommentClientFile>.instance.clickTime = System.DateTime.Now;
        Singleton<JumpToCommentClientFile>.instance.WriteCommentFile(Singleton<JumpToCommentClientFile>.instance.clickIndex, Singleton<JumpToCommentClientFile>.instance.clickTime);
        // The link comes from the language table under the key IOS_APP_STROE.
        Singleton<JumpToCommentClientFile>.instance.JumpNow(UserMgr.getInstance.languageReader["IOS_APP_STROE"]);
    }
    /// <summary>
    /// 稍后反馈
    /// </summary>
    void ClickLater()
    {
        Singleton<JumpToCommentClientFile>.instance.clickIndex = 2;
        Singleton<JumpToCommentClientFile>.instance.clickTime = System.DateTime.Now;
        Singleton<JumpToCommentClientFile>.instance.WriteCommentFile(Singleton<JumpToCommentClientFile>.instance.clickIndex, Singleton<JumpToCommentClientFile>.instance.clickTime);
    }
    /// <summary>
    /// 拒绝评论
    /// </summary>
    void ClcikRefuse()
    {
        Singleton<JumpToCommentClientFile>.instance.clickIndex = 3;
        Singleton<JumpToCommentClientFile>.instance.clickTime = System.DateTime.Now;
        Singleton<JumpToCommentClientFile>.instance.WriteCommentFile(Singleton<JumpToCommentClientFile>.instance.clickIndex, Singleton<JumpToCommentClientFile>.instance.clickTime);
    }
}
