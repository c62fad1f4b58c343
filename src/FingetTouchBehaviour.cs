/*
 * Base view that subscribes its virtual handlers to FingerTouch's static gesture delegates while
 * enabled and removes them when disabled, so subclasses override only the gestures they need.
 * Enable and Disable are hooks that run after subscribing and after unsubscribing.
 */
using UnityEngine;

public class FingetTouchBehaviour : BaseView
{

    void OnEnable()
    {
        FingerTouch.OnSinglSwipe += OnSingleMove;
        FingerTouch.OnMulTouch += OnMiltiMove;
        FingerTouch.OnSingleTouch += OnSingleTouch;
        FingerTouch.OnOneTouchEnd += OnOneTouchEnd;
        FingerTouch.OnSinglePress += OnOneTouchPress;
        FingerTouch.OnSingleClick += OnSingleClick;
        Enable();
    }

    protected virtual void Enable()
    {
       
    }

    /// <summary>
    /// The delegates are static, so this removal is what stops an inactive or destroyed view from
    /// still receiving gestures.
    /// </summary>
    void OnDisable()
    {
        FingerTouch.OnSinglSwipe -= OnSingleMove;
        FingerTouch.OnMulTouch -= OnMiltiMove;
        FingerTouch.OnSingleTouch -= OnSingleTouch;
        FingerTouch.OnOneTouchEnd -= OnOneTouchEnd;
        FingerTouch.OnSinglePress -= OnOneTouchPress;
        FingerTouch.OnSingleClick -= OnSingleClick;
        Disable();
    }
    protected virtual void Disable()
    {
    }

    /// <summary>
    /// 手指长按屏幕
    /// </summary>
    /// <param name="gesture"></param>
    protected virtual void OnOneTouchPress(Gesture gesture)
    {

    }

    //单指移动
    protected virtual void OnSingleMove(Gesture gesture)  
    {
    }

    //多指移动
    protected virtual void OnMiltiMove(DoubleGesture gesture) 
    {
    }

    //单指点击
    protected virtual void OnSingleTouch(Gesture gesture)
    {
    }

    //单指点击
    protected virtual void OnSingleClick(Gesture gesture)
    {
    }

    //单指离开
    protected virtual void OnOneTouchEnd(Gesture gesture)
    {
    }
}
