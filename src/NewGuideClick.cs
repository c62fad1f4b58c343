/*
 * Points the player at one UI object and ends the guide step when it is clicked, or clicks it
 * automatically. HandleInstruction resets state and decodes the mode, target path, trigger and
 * optional scene. It then tries GameObject.Find right away and also listens for widget enable and
 * start events, so an object that appears later is still caught by its path. Once found,
 * AttachFocus either sends the trigger and completes at once or adds an OnGuideObj that calls
 * StepOverCallBack when clicked. With a scene name, searching runs only while that scene is
 * current.
 */
using System;
using UnityEngine;

public class NewGuideClick : InstructionHandller
{
    private string guideObjPath;
    private GuideDirection guideDir;
    private string triggerName = "OnClick";
    private bool isForceGuide = true;
    private bool isAutoClick;       //自动点击
    private UIButtonMessage.Trigger trigger;
    private OnGuideObj onClickObj;
    private UnityEngine.GameObject targetObj;

    private string sceneName;
    private StepOverDelegate stepOverDel;
    private bool isWaitClick;       //等待用户点击
    private bool isFuzzy;
    private string strStartWith;
    private string strEndWith;

    public void HandleInstruction(StepOverDelegate stepOverDel, string[] param)
    {
        // These fields are cleared because NewGuideBeatClick reuses one instance for many taps.
        // Without the reset, the previous tap's targetObj would make every later search return
        // early.
        isFuzzy = false;
        strStartWith = null;
        strEndWith = null;
        guideObjPath = null;
        isForceGuide = true;    //强制点击（白色手指点击）
        isAutoClick = false;    //自动点击
        targetObj = null;
        onClickObj = null;
        this.stepOverDel = null;
        // With fewer than three params, the error is logged and nothing is subscribed.
        if (param.Length >= 3)
        {
            //强制点击正常点击
            if (param[0].Equals("1"))
            {
                isForceGuide = true;
                isWaitClick = false;
            }
            else if (param[0].Equals("2"))
            {
                isForceGuide = false;
                isWaitClick = false;
            }
            else if(param[0].Equals("4"))
            {
                isForceGuide = true;
                isWaitClick = true;
            }
            else if (param[0].Equals("5"))
            {
                isForceGuide = false;
                isWaitClick = true;
            }
            else
            {
                isAutoClick = true;
            }

            // 热更新冲突，去掉图集名尾缀
            guideObjPath = param[1].Replace("(cache)", string.Empty);
            // On pads, each padDialog entry's last '/' segment that occurs in the path gets the
            // pad suffix added to every occurrence. For example, "UI/Shop" turns "Root/Shop/Btn"
            // into "Root/Shop" plus the suffix, then "/Btn".
            if (Resource.IsPadPlatform())
            {
                string[] padDialogNames = Singleton<GlobalManager>.instance.padDialog.Split(';');
                for (int i = 0; i < padDialogNames.Length; i++)
                {
                    string[] n = padDialogNames[i].Split('/');
                    string sn = n[n.Length - 1];
                    if (guideObjPath.Contains(sn))
                    {
                        guideObjPath = guideObjPath.Replace(sn, sn + Resource.strPadResEndWith);
                    }
                }
            }

            // An empty trigger means OnClick. Otherwise Enum.Parse is case-sensitive and throws on
            // an unknown name.
            if (string.IsNullOrEmpty(param[2]))
            {
                trigger = UIButtonMessage.Trigger.OnClick;
            }
            else
            {
                trigger = (UIButtonMessage.Trigger)Enum.Parse(typeof(UIButtonMessage.Trigger), param[2]);
            }
            this.stepOverDel = stepOverDel;
            sceneName = (param.Length < 4 || param[3] == null) ? string.Empty : param[3];
            //检查当前是不是指定的页面
            if (!string.IsNullOrEmpty(sceneName))
            {
                // If another scene is current, only the LeaveScene listener is added, and
                // OnSceneChange starts the search when the named scene comes around.
                if (Singleton<SwitchSceneManager>.instance.GetCurState().ToString().Equals(sceneName))
                {
                    Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.UIWidgetEnable, OnUIWidgetEnable);
                    Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.UIWidgetStart, OnUIWidgetEnable);
                    FindObjToFocus(guideObjPath, isForceGuide, guideDir, StepOverCallBack);
                }
                Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.LeaveScene, OnSceneChange);
            }
            else
            {
                Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.UIWidgetEnable, OnUIWidgetEnable);
                Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.UIWidgetStart, OnUIWidgetEnable);
                FindObjToFocus(guideObjPath, isForceGuide, guideDir, StepOverCallBack);
            }

        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("new player guide error; instruction: click; param error");
        }
    }
    /// <summary>
    /// Listeners are removed before calling the delegate. That call can re-enter HandleInstruction
    /// through NewGuideBeatClick.ClickNext and subscribe again, and removing afterwards would drop
    /// those new subscriptions.
    /// </summary>
    private void StepOverCallBack(int nextStepId = 0)
    {
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.LeaveScene, OnSceneChange);
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.UIWidgetEnable, OnUIWidgetEnable);
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.UIWidgetStart, OnUIWidgetEnable);
        stepOverDel(0);
    }

    /// <summary>
    /// Unlike StepOverCallBack, Stop also removes the ray-cast filters and stops the added
    /// component, and it does not report the step as done.
    /// </summary>
    public void Stop()
    {
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.LeaveScene, OnSceneChange);
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.UIWidgetEnable, OnUIWidgetEnable);
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.UIWidgetStart, OnUIWidgetEnable);
        UICamera.rayCastIgnoreCallBack -= UIRayCastFilter;
        FingerTouch.rayCastIgnoreCallBack -= UIRayCastFilter;
        if (onClickObj != null)
        {
            onClickObj.Stop();
        }
    }

    private void OnUIWidgetEnable(params object[] objs)
    {
        // The first matching widget wins; once a target is set, later widget events are ignored.
        if(targetObj != null)
        {
            return;
        }
        UnityEngine.GameObject obj = (UnityEngine.GameObject)objs[0];
        if (IsPathEquals(guideObjPath, PathOfObj(obj)))
        {
            // The object is clicked through its collider, so the search climbs to the nearest
            // ancestor that has one. If none does, targetObj stays null and later widget events
            // keep looking.
            targetObj = ColliderObj(obj);
            if (targetObj != null)
            {
                AttachFocus(targetObj, isForceGuide, guideDir, StepOverCallBack);
            }
        }
    }

    private void FindObjToFocus(string guideObjPath, bool isForceGuide, GuideDirection guideDir, StepOverDelegate stepOverDel)
    {
        if(targetObj != null)
        {
            return;
        }
        UnityEngine.GameObject target;
        // GameObject.Find returns only active objects, so an inactive target falls through to the
        // widget events.
        if ((target = UnityEngine.GameObject.Find(guideObjPath)) != null)
        {
            targetObj = target;
            AttachFocus(target, isForceGuide, guideDir, stepOverDel);
        }
        //这里可能存在一个问题，切换场景，相同类型的组件还没有销毁，可能会引发更换后不再监听问题
        else if (isWaitClick && Singleton<SwitchSceneManager>.instance.GetCurState().ToString().Equals(sceneName))
        {
            UICamera.rayCastIgnoreCallBack -= UIRayCastFilter;
            FingerTouch.rayCastIgnoreCallBack -= UIRayCastFilter;
            UICamera.rayCastIgnoreCallBack += UIRayCastFilter;
            FingerTouch.rayCastIgnoreCallBack += UIRayCastFilter;
        }
    }

    private bool UIRayCastFilter(UnityEngine.GameObject obj)
    {
        return true;
    }

    /// <summary>
    /// 从根节点获取指定对象的路径
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    private string PathOfObj(UnityEngine.GameObject obj)
    {
        string path;
        if (obj.transform.parent == null)
        {
            path = obj.name;
        }
        else
        {
            // Parent names come first, and "(cache)" is stripped, so "Root/Panel(cache)/Btn"
            // becomes "Root/Panel/Btn" to match the stripped guideObjPath.
            path = PathOfObj(obj.transform.parent.gameObject) + "/" + obj.name;
        }
        return path.Replace("(cache)", string.Empty);
    }

    /// <summary>
    /// 通过savedPath来判断路径是否匹配
    /// </summary>
    /// <param name="savedPath">当前对象路径</param>
    /// <param name="createdPath">被创建的对象，最终对象的路径</param>
    private bool IsPathEquals(string savedPath, string createdPath)
    {
        if (string.IsNullOrEmpty(savedPath))
        {
            return false;
        }
        // This is a substring test, so a saved "Panel/Btn" matches "UIRoot/Panel/Btn" and also
        // "UIRoot/Panel/Btn2".
        if (createdPath.Contains(savedPath))
        {
            return true;
        }
        return false;
    }

    private bool rayCastIgnoreCallBack(UnityEngine.GameObject go)
    {
        return true;
    }

    private bool eventCallBack(string funcName, GameObject go, object obj)
    {
        return true;
    }

    /// <summary>
    /// 指引期间屏蔽点击
    /// </summary>
    private void AddCantClickEvent()
    {
        UICamera.rayCastIgnoreCallBack += rayCastIgnoreCallBack;
        UICamera.eventCallBack += eventCallBack;
        FingerDrag.fingerDragRayCastCallBack += rayCastIgnoreCallBack;
    }

    private void RemoveCantClickEvent()
    {
        UICamera.rayCastIgnoreCallBack -= rayCastIgnoreCallBack;
        UICamera.eventCallBack -= eventCallBack;
        FingerDrag.fingerDragRayCastCallBack -= rayCastIgnoreCallBack;
    }

    private void AttachFocus(UnityEngine.GameObject obj, bool isForceGuide, GuideDirection guideDir, StepOverDelegate stepOverDel)
    {
        // The waiting modes drop their ray-cast filters once the target is found.
        if (isWaitClick)
        {
            UICamera.rayCastIgnoreCallBack -= UIRayCastFilter;
            FingerTouch.rayCastIgnoreCallBack -= UIRayCastFilter;
        }
        if (isAutoClick)
        {
            //自动执行
            obj.SendMessage(trigger.ToString());
            stepOverDel(0);
        }
        else
        {
            // An object that already has an OnGuideObj gets no second component and no new step
            // callback.
            if(obj.GetComponent<OnGuideObj>() != null)
            {
                //如果已经添加，直接return;
                return;
            }
            onClickObj = obj.AddComponent<OnGuideObj>();
            onClickObj.SetTrigger(trigger);
            onClickObj.SetGuideDir(guideDir).SetIsForceGuide(isForceGuide).SetStepCallBack(stepOverDel).StartGuide();
        }
    }

    private UnityEngine.GameObject ColliderObj(UnityEngine.GameObject obj)
    {
        if (obj.GetComponent<Collider>() != null)
        {
            return obj;
        }
        if (obj.transform.parent != null && obj.transform.parent.gameObject != null)
        {
            return ColliderObj(obj.transform.parent.gameObject);
        }
        return null;
    }

    //监听场景切换事件：切换目标场景：开启界面开启检测，退出目的场景：关闭当前页面检查
    private void OnSceneChange(params object[] objs)
    {
        // FindObjToFocus returns at once if a target was already found, so a repeated entry does
        // not attach a second focus.
        if (objs[0].ToString().Equals(sceneName))
        {
            Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.UIWidgetEnable, OnUIWidgetEnable);
            Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.UIWidgetStart, OnUIWidgetEnable);
            FindObjToFocus(guideObjPath, isForceGuide, guideDir, StepOverCallBack);
        }
        else if (objs[1].ToString().Equals(sceneName))
        {
            Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.UIWidgetEnable, OnUIWidgetEnable);
            Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.UIWidgetStart, OnUIWidgetEnable);
        }
    }
}
