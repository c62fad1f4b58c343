/// <summary>
/// Controller for the share view. It maps create, open and close events to the view and handles the
/// share-button click. On init it points the view at the saved screenshot, and on a click it shares
/// that image through ShareSDK with a localized title and text. On success it closes the view; on
/// failure it shows a prompt.
/// </summary>
public class ShareControl : BaseViewControl<ShareView>  {
    ShareView _baseView { get { return acn; } }

    private string picPath;

     protected override void OnInit() {

    }

     protected override void AddEvent() {
        AddCreateViewEvent(GameEvent.SHARE_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SHARE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SHARE_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SHARE_BUTTONSHARE_CLICK, OnButtonShareClick);
    }

     protected override void OnCreateView(params object[] objs) {
    }

     protected override void OnInitView(params object[] objs) {
        if ( _baseView != null ) {
            // picPath is assigned only here, so OnButtonShareClick relies on the view having been
            // initialised first.
            picPath = VersionConfig.GetScreenShotPath() + "/Screenshot.png";
            _baseView.SetTexture("file:///" + picPath);
        } else {
            LogManager.instance.DebugLogError("Share View Missing!");
        }
    }

     protected override void OnUpdate() {
        
    }
    
     public override void Reset() {
        
    }

    string[] contentKeys = new string[]{ string.Empty, string.Empty, string.Empty };
    string titleKey = string.Empty;

    void OnButtonShareClick(params object[] objs) {

        // Random.Range with int bounds excludes the upper bound, so with three keys the index is
        // 0, 1 or 2.
        string content = UserMgr.getInstance.languageReader[contentKeys[UnityEngine.Random.Range(0, contentKeys.Length)]];
        // objs[0] must be a boxed int; it is unboxed before the cast to PlatformType.
        cn.sharesdk.unity3d.PlatformType platformType = (cn.sharesdk.unity3d.PlatformType)(int)objs[0];
        string title = UserMgr.getInstance.languageReader[titleKey];
         ShareSDKUtil.ShareImage(platformType, title, content, picPath, OnShareSuccess, OnShareFailed);

         // Sent right after the share call returns, regardless of whether sharing later succeeds.
         GameCommonMessage.OnGameShareReq(3, (int)platformType);
    }

    void OnShareSuccess() {
        _baseView.ClosePanel();
    }

    void OnShareFailed(string error) {
        // A non-null error text is shown as-is; otherwise a localized generic failure message is
        // used.
        if(error != null)
            PromptDlg.getInstance.initSimple( error , "Notice");
        else
            PromptDlg.getInstance.initSimple( UserMgr.getInstance.languageReader[LanguageKey.SHARE_SDK_FAILED], "Notice");
    }

}
