/*
 * Watches touches on keyboard keys for input that looks automated. Each key event reports the key
 * and touch position to the server, then records the touch in the shared AntiPlugData. When the
 * data flags a run of identical taps, a notice is shown whose only button quits the app, and the
 * history is cleared. A clear-data event resets both the history and the thresholds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AntiPlugControl : BaseControl
{
    AntiPlugData m_AntiPlugData;

    #region implemented abstract members of BaseControl

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCustomerEvent(GameEvent.ANTIPLUG_KEYBOARD, KeyboardHandle);
        AddCustomerEvent(GameEvent.ANTIPLUG_CLEAR_DATA, MsgClearData);

        m_AntiPlugData = DataShortcut.M_AntiPlugData;
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    #endregion

    void KeyboardHandle(params object[] objs)
    {
        if(UICamera.currentTouch == null) return;
        int keyIndex = (int)objs[0];
        // Positions are sent as integers scaled by 1000, so 12.5 becomes 12500.
        Singleton<ClientSocket>.instance.SendMessage((int)SysMsg.CL_HACK, (int)MsgID_Hack.CC_REPORT, new object[] {(byte)keyIndex, (int)(UICamera.currentTouch.pos.x * 1000), (int)(UICamera.currentTouch.pos.y * 1000)});
        if(m_AntiPlugData.Add(UICamera.currentTouch.pos.x, UICamera.currentTouch.pos.y, keyIndex))
        {
            LogManager.instance.DebugLog("Antiplugin -> found~~~~~~~~~~~~~~~~~~~~");
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.CHEAT_ILLEGALSOFT_USING], NoticeDlgState.STATE_OK_ONLY, UnityEngine.Application.Quit);
            m_AntiPlugData.Clear();
        }
    }

    void NoticeHanler()
    {
        SingletonBehaviour<GameMainControl>.instance.StartCoroutine(WaitForNoticeResult());
    }

    IEnumerator WaitForNoticeResult()
    {
        while(NoticeDlg.instance.result == -1)
        {
            yield return 1;
        }
        UnityEngine.Application.Quit();
    }

    void MsgClearData(params object[] objs)
    {
        // Reset also creates the point lists, so it has to run before the first key event.
        m_AntiPlugData.Reset();
    }
}
