/*
 * Drives the baby adoption screen. It listens for view lifecycle and adoption events and builds
 * the preview roles when the view opens. It shows prompts for adoption results and turns a gender
 * choice into a confirmation dialog whose confirm sends the adoption request.
 */
using UnityEngine;
 
//将成员、函数分组，提高可读性
#region 成员相关
public partial class BabyAdoptControl : BaseViewControl<BabyAdoptView>
{
}
#endregion

#region 函数相关
public partial class BabyAdoptControl : BaseViewControl<BabyAdoptView>
{
    protected override void OnInit()
    {
    }

    /// <summary>
    /// 设置监听
    /// </summary>
    protected override void AddEvent()
    {
        // 基本Event
         this.AddCreateViewEvent(GameEvent.BABYADOPT_VIEW_CREATE);
         this.AddOpenViewEvent(GameEvent.BABYADOPT_VIEW_OPEN);
         this.AddCloseViewEvent(GameEvent.BABYADOPT_VIEW_CLOSE);
        // 自定义Event
        this.AddSingleViewEvent(GameEvent.BABY_ADOPTION_ANIMATION, OnAdoptionAnim);
        this.AddSingleViewEvent( GameEvent.BABY_BABY_ADOPT_CLICK, OnBabyAdoptClick);
        this.AddSingleViewEvent(GameEvent.BABY_ONCLICK_ADOPTION, OnClickAdoptionSendMsg);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

    protected override void OnInitView(params object[] objs)
    {
        // Without acn no roles are built and only an error is logged.
        if (acn != null)
        {
            acn.CreatePlayer();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("BabyAdopt View Missing!");
        }
    }
    

    protected override void OnUpdate()
    {

    }

    /// <summary>
    /// 重置数据
    /// </summary>
    public override void Reset()
    {
        // Hides the adoption animation.
        acn.RefreshAdoptionAnim(false);
    }

    //===================监听实现===================
    #region 监听实现
    /// <summary>
    /// 处理收养动画
    /// </summary>
    private void OnAdoptionAnim(params object[] objs)
    {
        // objs[0] picks the action: 0 shows or hides the animation by objs[1], and 1 and 2 show
        // one of two prompts. objs[1] is cast for every type, so it must be a bool even when
        // unused.
        int type = (int)objs[0];
        bool anim = (bool)objs[1];

        if (type == 0)  // 隐藏动画类型
        {
            acn.RefreshAdoptionAnim(anim);
        }
        if (type == 1)  //状态反馈
        {
            string msg = UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_LINGYANGBAOBAO];
            PromptDlg.getInstance.initSimple(msg, -250);
        }
        else if (type == 2)
        {
            string msg = UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_ADOPTSAME_ERR];
            PromptDlg.getInstance.initSimple(msg, -250);
        }
    }
    /// <summary>
    /// 处理发送消息
    /// </summary>
    private void OnClickAdoptionSendMsg(params object[] objs)
    {
        // Asks the server for the baby's state once the adoption animation is clicked.
        UserMessage.BabyInfoReq();
    }

    /// <summary>
    /// 点击领养展示或龙凤宝宝选择，弹出通知消息
    /// </summary>
    private  void OnBabyAdoptClick(params object[] objs)
    {
        var gender = (Gender)(int)objs[0];
        // The gender travels through the dialog as a string, "1" for male and "0" for anything
        // else, and comes back to OnBabyAdoptConfirm.
        var genderStr = gender == Gender.Male ? "1" : "0";
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_ADOPT_ENTER], OnBabyAdoptConfirm, null, false, genderStr);
    }

    // 发送领养消息
    private  void OnBabyAdoptConfirm(string what)
    {
        // Parses the string set in OnBabyAdoptClick back to 1 or 0.
        int gender = int.Parse(what);

        // 1代表模型展示，2代表预览界面领养
        BabyMessage.OnBabyAdoptReq(1,gender);
    }
    #endregion
}
#endregion
