/*
 * Gives callers one object for opening the shared notice dialog through the NoticeDlgControl it
 * wraps. Each PopUp method sets the button color on the control from isYellow and then forwards
 * its arguments to a matching ShowNoticeDlg overload. It adds an integer that depends on the
 * method family: 0 for PopUpNoticeDlg, 1 for PopUpFriendBlogNoticeDlg and 2 for
 * PopUpRelaxationCoinNoticeDlg. The overloads differ in whether they take a layer name, a
 * NoticeDlgState in place of a cancel button, or callbacks that carry a parameter. SetParam hands
 * a string to the control's SetCallBackParam.
 */
using UnityEngine;

public class NoticeSystem : BaseSystem<NoticeDlgControl>
{
    /// <summary>
    /// The constructor only passes the control to BaseSystem, which exposes it as control to every
    /// method below.
    /// </summary>
    public NoticeSystem(NoticeDlgControl noticeDlgControl)
        : base(noticeDlgControl)
    {
    }
    /// <summary>
    /// 弹出通用消息框，自动将框放在根节点下
    /// </summary>
    /// <param name="title">弹框标题</param>
    /// <param name="content">弹框内容</param>
    /// <param name="confirmCallBack">确定按钮回调函数</param>
    /// <param name="cancelCallBack">取消按钮回调函数</param>
    /// <param name="isYellow">是否是黄色按钮（需求上，按钮有时候为黄色，有时候是白色，用此进行区分）</param>
    /// <param name="confirmContent">确认按钮上的文字（需求上，按钮上有时候会有其他文字出现，默认为确 定）</param>
    /// <param name="cancelContent">取消按钮上的文字（需求上，按钮上有时候会有其他文字出现，默认为取消）</param>
    public void PopUpNoticeDlg(string title, string content, NoticeDlgControl.NoticeBtnClick confirmCallBack = null,
        NoticeDlgControl.NoticeBtnClick cancelCallBack = null, bool isYellow = false,
        string confirmContent = "", string cancelContent = "", NoticeDlgControl.NotHintCheck notHintCheck = null, NoticeExtraParam extraParam = null)
    {
        // A call with only a title and content resolves to this overload, because the others
        // require a layer name, a state or a confirm callback.
        control.SetButtonColor(isYellow);
        control.ShowNoticeDlg(title, content, confirmCallBack, cancelCallBack, confirmContent, cancelContent, notHintCheck, 0, extraParam);
    }
    /// <summary>
    /// 弹出通用消息框
    /// </summary>
    /// <param name="title"></param>
    /// <param name="content"></param>
    /// <param name="layerName"></param>
    /// <param name="confirmCallBack"></param>
    /// <param name="cancelCallBack"></param>
    public void PopUpNoticeDlg(string title, string content, string layerName, NoticeDlgControl.NoticeBtnClick confirmCallBack = null,
        NoticeDlgControl.NoticeBtnClick cancelCallBack = null, bool isYellow = false,
        string confirmContent = "", string cancelContent = "", NoticeDlgControl.NotHintCheck notHintCheck = null, NoticeExtraParam extraParam = null)
    {
        control.SetButtonColor(isYellow);
        // Same as the first overload except that layerName is passed through. A call with three
        // strings and nothing else resolves here.
        control.ShowNoticeDlg(title, content, layerName, confirmCallBack, cancelCallBack, confirmContent, cancelContent, notHintCheck, 0, extraParam);
    }
    /// <summary>
    /// 弹出通用消息框
    /// </summary>
    /// <param name="title"></param>
    /// <param name="content"></param>
    /// <param name="layerName"></param>
    /// <param name="confirmCallBack"></param>
    /// <param name="isYellow"></param>
    /// <param name="noticeState"></param>
    public void PopUpNoticeDlg(string title, string content, NoticeDlgState noticeState, NoticeDlgControl.NoticeBtnClick confirmCallBack = null,
         bool isYellow = false, string confirmContent = "", NoticeDlgControl.NotHintCheck notHintCheck = null, NoticeExtraParam extraParam = null)
    {
        control.SetButtonColor(isYellow);
        // This form has no cancel callback or cancel text, so ShowNoticeDlg receives the state and
        // only the confirm side.
        control.ShowNoticeDlg(title, content, noticeState, confirmCallBack, confirmContent, notHintCheck, 0, extraParam);
    }
    /// <summary>
    /// 弹出通用消息框，相比较10个参数的消息框，confirm、cancel多了参数what，可以用来区分是删除玩家好友，还是将文章从收藏列表移除
    /// </summary>
    /// <param name="title"></param>
    /// <param name="content"></param>
    /// <param name="layerName"></param>
    /// <param name="confirmCallBack"></param>
    /// <param name="cancelCallBack"></param>
    /// <param name="what"></param>
    public void PopUpNoticeDlg(string title, string content, NoticeDlgControl.NoticeBtnClickWithParam confirmCallBack,
        NoticeDlgControl.NoticeBtnClickWithParam cancelCallBack = null, bool isYellow = false, string what = "",
        string confirmContent = "", string cancelContent = "", NoticeDlgControl.NotHintCheck notHintCheck = null, NoticeExtraParam extraParam = null, bool isNotHintCheck = false)
    {
        control.SetButtonColor(isYellow);
        // This is the only overload that forwards isNotHintCheck. The other forms with
        // parameterized callbacks pass a fixed false in that position.
        control.ShowNoticeDlg(title, content, confirmCallBack, cancelCallBack, what, confirmContent, cancelContent, notHintCheck, 0, extraParam, isNotHintCheck);
    }

    /// <summary>
    /// 弹出通用消息框，相比较11个参数的消息框，添加了layerName（消息框信息，用于注射优先级等）
    /// </summary>
    /// <param name="title"></param>
    /// <param name="content"></param>
    /// <param name="layerName"></param>
    /// <param name="confirmCallBack"></param>
    /// <param name="cancelCallBack"></param>
    /// <param name="what"></param>
    public void PopUpNoticeDlg(string title, string content, string layerName, NoticeDlgControl.NoticeBtnClickWithParam confirmCallBack,
        NoticeDlgControl.NoticeBtnClickWithParam cancelCallBack = null, bool isYellow = false, string what = "",
        string confirmContent = "", string cancelContent = "", NoticeDlgControl.NotHintCheck notHintCheck = null, NoticeExtraParam extraParam = null)
    {
        control.SetButtonColor(isYellow);
        // The trailing argument is always false here, so callers of the layered parameterized form
        // cannot set it.
        control.ShowNoticeDlg(title, content, layerName, confirmCallBack, cancelCallBack, what, confirmContent, cancelContent, notHintCheck, 0, extraParam, false);
    }

    /// <summary>
    /// 弹出通用消息框，自动将框放在根节点下
    /// </summary>
    /// <param name="title">弹框标题</param>
    /// <param name="content">弹框内容</param>
    /// <param name="confirmCallBack">确定按钮回调函数</param>
    /// <param name="cancelCallBack">取消按钮回调函数</param>
    /// <param name="isYellow">是否是黄色按钮（需求上，按钮有时候为黄色，有时候是白色，用此进行区分）</param>
    /// <param name="confirmContent">确认按钮上的文字（需求上，按钮上有时候会有其他文字出现，默认为确 定）</param>
    /// <param name="cancelContent">取消按钮上的文字（需求上，按钮上有时候会有其他文字出现，默认为取消）</param>
    public void PopUpFriendBlogNoticeDlg(string title, string content, NoticeDlgControl.NoticeBtnClick confirmCallBack = null,
        NoticeDlgControl.NoticeBtnClick cancelCallBack = null, bool isYellow = false,
        string confirmContent = "", string cancelContent = "", NoticeDlgControl.NotHintCheck notHintCheck = null, NoticeExtraParam extraParam = null)
    {
        control.SetButtonColor(isYellow);
        // Takes the same arguments as the default PopUpNoticeDlg form, but passes 1 instead of 0
        // as the integer before extraParam.
        control.ShowNoticeDlg(title, content, confirmCallBack, cancelCallBack, confirmContent, cancelContent, notHintCheck, 1, extraParam);
    }
    /// <summary>
    /// 弹出通用消息框
    /// </summary>
    /// <param name="title"></param>
    /// <param name="content"></param>
    /// <param name="layerName"></param>
    /// <param name="confirmCallBack"></param>
    /// <param name="cancelCallBack"></param>
    public void PopUpFriendBlogNoticeDlg(string title, string content, string layerName, NoticeDlgControl.NoticeBtnClick confirmCallBack = null,
        NoticeDlgControl.NoticeBtnClick cancelCallBack = null, bool isYellow = false,
        string confirmContent = "", string cancelContent = "", NoticeDlgControl.NotHintCheck notHintCheck = null, NoticeExtraParam extraParam = null)
    {
        control.SetButtonColor(isYellow);
        // Layered counterpart of the friend-blog form above, also passing 1.
        control.ShowNoticeDlg(title, content, layerName, confirmCallBack, cancelCallBack, confirmContent, cancelContent, notHintCheck, 1, extraParam);
    }
    /// <summary>
    /// 弹出通用消息框
    /// </summary>
    /// <param name="title"></param>
    /// <param name="content"></param>
    /// <param name="layerName"></param>
    /// <param name="confirmCallBack"></param>
    /// <param name="isYellow"></param>
    /// <param name="noticeState"></param>
    public void PopUpFriendBlogNoticeDlg(string title, string content, NoticeDlgState noticeState, NoticeDlgControl.NoticeBtnClick confirmCallBack = null,
         bool isYellow = false, string confirmContent = "", NoticeDlgControl.NotHintCheck notHintCheck = null, NoticeExtraParam extraParam = null)
    {
        control.SetButtonColor(isYellow);
        // State-based friend-blog form. It has no cancel callback and passes 1.
        control.ShowNoticeDlg(title, content, noticeState, confirmCallBack, confirmContent, notHintCheck, 1, extraParam);
    }
    /// <summary>
    /// 弹出通用消息框，相比较10个参数的消息框，confirm、cancel多了参数what，可以用来区分是删除玩家好友，还是将文章从收藏列表移除
    /// </summary>
    /// <param name="title"></param>
    /// <param name="content"></param>
    /// <param name="layerName"></param>
    /// <param name="confirmCallBack"></param>
    /// <param name="cancelCallBack"></param>
    /// <param name="what"></param>
    public void PopUpFriendBlogNoticeDlg(string title, string content, NoticeDlgControl.NoticeBtnClickWithParam confirmCallBack,
        NoticeDlgControl.NoticeBtnClickWithParam cancelCallBack = null, bool isYellow = false, string what = "",
        string confirmContent = "", string cancelContent = "", NoticeDlgControl.NotHintCheck notHintCheck = null, NoticeExtraParam extraParam = null)
    {
        control.SetButtonColor(isYellow);
        // Parameterized friend-blog form. Unlike its PopUpNoticeDlg counterpart, it takes no
        // isNotHintCheck and always passes false.
        control.ShowNoticeDlg(title, content, confirmCallBack, cancelCallBack, what, confirmContent, cancelContent, notHintCheck, 1, extraParam, false);
    }

    /// <summary>
    /// 弹出通用消息框，相比较11个参数的消息框，添加了layerName（消息框信息，用于注射优先级等）
    /// </summary>
    /// <param name="title"></param>
    /// <param name="content"></param>
    /// <param name="layerName"></param>
    /// <param name="confirmCallBack"></param>
    /// <param name="cancelCallBack"></param>
    /// <param name="what"></param>
    public void PopUpFriendBlogNoticeDlg(string title, string content, string layerName, NoticeDlgControl.NoticeBtnClickWithParam confirmCallBack,
        NoticeDlgControl.NoticeBtnClickWithParam cancelCallBack = null, bool isYellow = false, string what = "", 
        string confirmContent = "", string cancelContent = "", NoticeDlgControl.NotHintCheck notHintCheck = null, NoticeExtraParam extraParam = null)
    {
        control.SetButtonColor(isYellow);
        // Layered parameterized friend-blog form, passing 1 and false.
        control.ShowNoticeDlg(title, content, layerName, confirmCallBack, cancelCallBack, what, confirmContent, cancelContent, notHintCheck, 1, extraParam, false);
    }

    /// <summary>
    /// 弹出通用消息框，自动将框放在根节点下
    /// </summary>
    /// <param name="title">弹框标题</param>
    /// <param name="content">弹框内容</param>
    /// <param name="confirmCallBack">确定按钮回调函数</param>
    /// <param name="cancelCallBack">取消按钮回调函数</param>
    /// <param name="isYellow">是否是黄色按钮（需求上，按钮有时候为黄色，有时候是白色，用此进行区分）</param>
    /// <param name="confirmContent">确认按钮上的文字（需求上，按钮上有时候会有其他文字出现，默认为确 定）</param>
    /// <param name="cancelContent">取消按钮上的文字（需求上，按钮上有时候会有其他文字出现，默认为取消）</param>
    public void PopUpRelaxationCoinNoticeDlg(string title, string content, NoticeDlgControl.NoticeBtnClick confirmCallBack = null,
        NoticeDlgControl.NoticeBtnClick cancelCallBack = null, bool isYellow = false,
        string confirmContent = "", string cancelContent = "", NoticeDlgControl.NotHintCheck notHintCheck = null, NoticeExtraParam extraParam = null)
    {
        control.SetButtonColor(isYellow);
        // This family has only the root-placed form, and it passes 2.
        control.ShowNoticeDlg(title, content, confirmCallBack, cancelCallBack, confirmContent, cancelContent, notHintCheck, 2, extraParam);
    }
    public void SetParam(string param)
    {
        // Only the callback parameter is changed. The button color and the dialog are left alone.
        control.SetCallBackParam(param);
    }
}
