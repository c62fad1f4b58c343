/// <summary>
/// Private chat from a player menu: the player becomes the chat dialog's partner and recent
/// contact (of this server or of another), and the social screen opens on the chat with them.
/// </summary>
public class ChatNewDialogControl : BaseViewControl<BaseView>
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.CHATNEWDIALOG_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.CHATNEWDIALOG_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.CHATNEWDIALOG_VIEW_CLOSE);
        AddCustomerEvent(GameEvent.CHATNEWDIALOG_PRIVATE_CLICK, OnPrivateClick);
    }

    protected override void OnInitView(params object[] objs)
    {
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    /// <summary> nickname, userIndex, gsCode of the player to chat with. </summary>
    private void OnPrivateClick(params object[] objs)
    {
        string nickname = (string)objs[0];
        int userIndex = (int)objs[1];
        int gsCode = (int)objs[2];
        bool myGS = gsCode == Singleton<ServerManager>.instance.M_MyGSCode;
        ChatNewDialogData dialogData = myGS ? DataShortcut.M_ChatNewDialogData : DataShortcut.M_GSChatNewDialogData;
        SocialData socialData = myGS ? DataShortcut.M_SocialData : DataShortcut.M_GSSocialData;
        dialogData.SetPrivateSelectNickname(userIndex, nickname);
        dialogData.AddInformation(socialData.GetInfomationByUserIndex(userIndex), gsCode);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_VIEW_CREATE, userIndex, gsCode, nickname);
    }
}
