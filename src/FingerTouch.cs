/*
 * Turns touch input into per-finger gestures each frame and delivers them two ways: to static
 * delegate subscribers, and by SendMessage to the GameObject under each finger. Update copies at
 * most two touches into TouchInfo records matched by fingerId, raycasts each one through UICamera
 * to find the object under it, then maps the phase to a GestureType and dispatches it. Any
 * rayCastIgnoreCallBack or eventIgnoreCallBack subscriber that returns true filters out an object
 * or a named event. When two fingers are down and _enableMutiply is set, a DoubleGesture is built
 * and passed to OnMulTouch before the single-finger gestures go out. A parameterless overload
 * fills slot 0 from the left mouse button instead.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

//单指点击
//单指按下
//单指抬起
//开始移动
//移动中
//手指离开
//多指开始
//多指移动
//多指抬起

public class FingerTouch : MonoBehaviour 
{
    public delegate void OnSingleDragDel(Gesture gesture);
    public delegate void OnSingleClickDel(Gesture gesture);
    public delegate void OnSingleTouchDel(Gesture gesture);
    public delegate void OneTouchEndDel(Gesture gesture);
    public delegate void OnSingleSwipeDel(Gesture gesture);
    public delegate void OnSinglePressDel(Gesture gesture);
    public delegate void OnMulTouchDel(DoubleGesture doubleGesture);

    /// <summary>
    /// Static multicast hooks shared by every FingerTouch instance. CreateGesture invokes the one
    /// that matches each finger's gesture type, before it sends any message to the touched object.
    /// </summary>
    public static OnSingleClickDel OnSingleClick;
    public static OnSingleTouchDel OnSingleTouch;
    public static OnSingleSwipeDel OnSinglSwipe;
    public static OnSingleDragDel  OnSingleDrag;
    public static OneTouchEndDel OnOneTouchEnd;
    public static OnSinglePressDel OnSinglePress;
    public static OnMulTouchDel OnMulTouch;

    /// <summary>
    /// Filter hooks. If any subscriber returns true, the raycast hit object (first hook) or the
    /// named event (second hook) is suppressed, and checking stops at the first true.
    /// </summary>
    public delegate bool FingerTouchRayCastCallBack(GameObject obj);
    public delegate bool FingerTouchEventCallBack(string eventName,GameObject obj, object paramObj);

    public static FingerTouchRayCastCallBack rayCastIgnoreCallBack;
    public static FingerTouchEventCallBack eventIgnoreCallBack;

    /// <summary>
    /// Only the first two touches are tracked. GetTouchCount caps the count, so a third finger
    /// never produces gestures.
    /// </summary>
    public const int MAX_FINGER = 2;

    /// <summary>
    /// _twoDMask marks the layers counted as UI, and -1 sets every bit. _dragMask turns a swipe
    /// over its layers into a Drag; with 0, no layer does. _reciveMsgLayer limits which objects
    /// receive SendMessage calls.
    /// </summary>
    public LayerMask _twoDMask = -1;
    public LayerMask _dragMask = 0;
    public LayerMask _reciveMsgLayer = -1;


    private float m_touchTime;

    /// <summary>
    /// A release counts as a click only if the finger's accumulated deltaTime is below this many
    /// seconds.
    /// </summary>
    [SerializeField]
    private float m_checkTouchTime = 0.1f;

    private float m_secondTouchTime;
    /// <summary>
    /// A single RaycastHit buffer that UpdateOverObj reuses for every finger.
    /// </summary>
    private RaycastHit _oneFingerHit;
    private RaycastHit _twoFingetHit;
    private bool _oneHasTouchUI = false;
    private bool _twoHasTouchUI = false;
    /// <summary>
    /// Persistent two-finger state. A gestureType of None means the next two-finger frame
    /// re-initialises it.
    /// </summary>
    private DoubleGesture _doubleGesture = new DoubleGesture(); 
    public bool _enableMutiply = true; //开启多点触摸

  /// <summary>
  /// Tests whether the object's layer bit is set in the mask. For example, layer 5 with mask 32
  /// gives (32 &gt;&gt; 5) &amp; 1 = 1, which is a match. A null object never matches.
  /// </summary>
  public  bool CheckMask(LayerMask mask, GameObject go)
    {
        if (go == null)
        {
            return false;
        }
        if(((int)mask >> go.layer & 1) == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// touches holds this frame's records in Input.GetTouch order. temp is a scratch copy of the
    /// previous frame's array, used to carry records over by fingerId.
    /// </summary>
    private TouchInfo[] touches = new TouchInfo[MAX_FINGER];
    private TouchInfo[] temp = new TouchInfo[MAX_FINGER];
    private void ResetTouches()
    {
        for (int i = 0; i < MAX_FINGER; i++)
        {
            touches[i] = null;
        }
    }
    /// <summary>
    /// Each Input touch reuses the previous record with the same fingerId, even if its index
    /// changed. This keeps held time, origin object and last position across frames.
    /// </summary>
    private void UpdateTouches(int touchCount)//手指个数
    {
        // The array must be copied before it is cleared, or the previous records could not be
        // looked up below.
        touches.CopyTo(temp,0);
        ResetTouches();//重置touches之后，touches里面有的信息没有了，包括overobj
        for (int i = 0; i < touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            //找到对应是手势
            for (int j = 0; j < MAX_FINGER && touches[i] == null; j++)
            {
                if (temp[j] != null && temp[j].fingerId == touch.fingerId)
                {
                    touches[i] = temp[j];
                }
            }
            //如果上次触摸记录里面没有，那么创建个新的
            if (touches[i] == null)
            {
                touches[i] = new TouchInfo();
                touches[i].fingerId = touch.fingerId;
                touches[i].phase = TouchPhase.Began;
                touches[i].deltaTime = 0;
            }
            else
            {
                touches[i].phase = touch.phase;
            }
            //deltaPosition为两次触摸之间的移动量,当底层识别到手指移动后会给出该偏移量，为了测试方便，这里自己算了一个
            touches[i].deltaPosition = (touches[i].phase == TouchPhase.Began) ? Vector2.zero : (Vector2)(touch.position - touches[i].position)*0.1f; 
            touches[i].position = touch.position;
            // deltaTime is the total time held: it starts at 0 on Began and adds each frame's
            // delta.
            touches[i].deltaTime += Time.deltaTime;
            //这个没什么用
            touches[i].tapCount = touch.tapCount;
            touches[i].touchCount = touchCount;
            touches[i].pressure = touch.pressure;

            // The origin object is recorded only on Began. A release later counts as an object
            // click only over that same object.
            UpdateOverObj(touches[i], touches[i].phase == TouchPhase.Began);
        }
    }

    /// <summary>
    /// Mouse emulation of one finger in slot 0. Press creates a fresh record, hold marks it Moved
    /// or Stationary, release marks it Ended. Hold and release write into touches[0], so they rely
    /// on an earlier press having created it.
    /// </summary>
    void UpdateTouches()
    {
        if (Input.GetMouseButtonDown(0))
        {
            touches[0] = new TouchInfo();
            touches[0].fingerId = 0;
            touches[0].phase = TouchPhase.Began;
            touches[0].deltaTime = 0;
            
            
            touches[0].tapCount = 1;
            touches[0].touchCount = 1;
            touches[0].pressure = 1;
            touches[0].deltaPosition = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
            touches[0].position = Input.mousePosition;
            UpdateOverObj(touches[0],true);
            touches[0].deltaTime = 0;
        }
        else if (Input.GetMouseButton(0))
        {
           
            touches[0].phase = TouchPhase.Moved;
            touches[0].deltaPosition = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
            touches[0].position = Input.mousePosition;
            // Stationary when the mouse axes report no movement this frame.
            if (touches[0].deltaPosition == Vector2.zero)
            {
                touches[0].phase = TouchPhase.Stationary;
            }
            UpdateOverObj(touches[0]);
            touches[0].deltaTime += Time.deltaTime;

        }
        else if (Input.GetMouseButtonUp(0))
        {
         
            touches[0].phase = TouchPhase.Ended;
            touches[0].deltaPosition = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
            touches[0].position = Input.mousePosition;
            UpdateOverObj(touches[0]);
        }
    }

    void UpdateOverObj(TouchInfo touchinfo,bool updateOrign = false)
    {
         // The result lands in the shared _oneFingerHit. On a miss, overObj becomes null and
         // hitPoint becomes zero.
         bool hit = UICamera.Raycast(touchinfo.position, ref _oneFingerHit);//射线 ,里面还带了层级检查和碰撞检测
        if (updateOrign)
        {
            // The origin comes from the raw hit, before the ignore filter, while overObj below is
            // filtered.
            touchinfo.orignOverObj = hit ? _oneFingerHit.collider.gameObject : null;
        }
        // The previous object is kept so that ReleaseLastObj can notify an object the finger has
        // moved off.
        touchinfo.lastOverObj = touchinfo.overObj;
        touchinfo.overObj = hit ? CheckIgnoreObj(_oneFingerHit.collider.gameObject) : null;
        touchinfo.hitPoint = hit ? _oneFingerHit.point:Vector3.zero;
        touchinfo.isOverUI = CheckMask(_twoDMask, touchinfo.overObj);
    }

    GameObject CheckIgnoreObj(GameObject obj)
    {
        return IsIgnoreObj(obj) ? null : obj;
    }

    /// <summary>
    /// Subscribers are called one by one, because invoking the multicast directly would return only
    /// the last result. Any true means the object is ignored.
    /// </summary>
    bool IsIgnoreObj(GameObject obj)
    {
        if (rayCastIgnoreCallBack == null || obj == null)
        {
            return false;
        }
        Delegate[] arrayDelegate = rayCastIgnoreCallBack.GetInvocationList();
        for (int i = 0; i < arrayDelegate.Length; i++)
        {
            if (((FingerTouchRayCastCallBack)arrayDelegate[i])(obj))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same scheme as IsIgnoreObj, but here a null object is still passed to the subscribers.
    /// </summary>
    bool IsIgnoreEvent(string eventName,GameObject obj, object paramObj)
    {
        if (eventIgnoreCallBack == null)
        {
            return false;
        }
        Delegate[] arrayDelegate = eventIgnoreCallBack.GetInvocationList();
        for (int i = 0; i < arrayDelegate.Length; i++)
        {
            if (((FingerTouchEventCallBack)arrayDelegate[i])(eventName,obj,paramObj))
            {
                return true;
            }
        }

        return false;
    }
    private int GetTouchCount()
    {
        int touchCount = 0;
            touchCount = Mathf.Min(Input.touchCount, MAX_FINGER);
        return touchCount;
    }
    /// <summary>
    /// The order matters: records are refreshed first, then the pair gesture, then each
    /// single-finger gesture. Dropping below two fingers resets the pair to None.
    /// </summary>
    void Update()
    {      
        int touchCount = GetTouchCount();
        UpdateTouches(touchCount);
        if (touchCount > 1 && _enableMutiply)//多点触控并且打开多点开关
        {
            TwoFinger();
        }
        else
        {
            _doubleGesture.gestureType = GestureType.None;
        }
        for (int i = 0; i < touchCount; i++)
        {
            OneFinger(i);
        }
    }

    void OneFinger(int i)
    {
        CreateGesture(touches[i]);
    }

    /// <summary>
    /// Began maps to Touch, Ended to Cancel, Moved to Swipe and Stationary to Press. Any other
    /// phase, such as Canceled, maps to None.
    /// </summary>
    GestureType GetGestureType(TouchPhase phase)
    {
        switch (phase)
        {
            case TouchPhase.Began:
                return GestureType.Touch;
            case TouchPhase.Ended:
                return GestureType.Cancel;
            case TouchPhase.Moved:
                return GestureType.Swipe;
            case TouchPhase.Stationary:
                return GestureType.Press;
        }
        return GestureType.None;
    }
    /// <summary>
    /// Builds a fresh Gesture snapshot from the record. A Swipe over a _dragMask layer is promoted
    /// to Drag.
    /// </summary>
    Gesture CreateGestureInfo(TouchInfo touchinfo)
    {
        Gesture gesture = touchinfo.GetGesture();
        gesture.gestureType = GetGestureType(touchinfo.phase);
        if (gesture.gestureType == GestureType.Swipe && CheckMask(_dragMask, gesture.overObj))
        {
            gesture.gestureType = GestureType.Drag;
        }
        return gesture;
    }

    /// <summary>
    /// Sends OnFingerRelease to the previously hovered object once the finger is over a different
    /// one. This happens only if that object is on a receiving layer and the event is not ignored.
    /// </summary>
    void ReleaseLastObj(Gesture gesture)
    {
        if (CheckMask(_reciveMsgLayer, gesture.lastOverObj) && gesture.lastOverObj != gesture.overObj
            && !IsIgnoreEvent("OnFingerRelease",gesture.lastOverObj,null))
            gesture.SendMsg(gesture.lastOverObj, "OnFingerRelease");
    }

   /// <summary>
   /// Every dispatch first releases the previous object, then messages the current one if it is on
   /// _reciveMsgLayer. The event filter is not consulted here; CreateGesture checks it once per
   /// gesture.
   /// </summary>
   void SendMsg(Gesture gesture, string func)
    {
        ReleaseLastObj(gesture);
        if (CheckMask(_reciveMsgLayer, gesture.overObj))
        {
            gesture.SendMsg(gesture.overObj, func);
        }
    }

   void CreateGesture(TouchInfo touchinfo)
    {
        Gesture gesture = CreateGestureInfo(touchinfo);
        // The name checked is "OnFinger" plus the type name, e.g. OnFingerSwipe; for Cancel it is
        // OnFingerCancel. A true result drops the whole gesture, including the delegate calls.
        if (IsIgnoreEvent("OnFinger"+gesture.gestureType.ToString(), gesture.overObj,null))
        {
            return;
        }
        switch (gesture.gestureType)
        {
            case GestureType.Touch:
                
                if (OnSingleTouch != null)
                    OnSingleTouch(gesture);
                SendMsg(gesture, "OnFingerTouch");
                break;
            case GestureType.Press:
                if (OnSinglePress != null)
                    OnSinglePress(gesture);
                SendMsg(gesture, "OnFingerPress");
                break;
            case GestureType.Cancel:
                if (OnOneTouchEnd != null)
                    OnOneTouchEnd(gesture);
                SendMsg(gesture, "OnFingerRelease");
                // A hold of 0.06 s against the default 0.1 s counts as a click. OnSingleClick
                // fires whatever the object. OnFingerClick is sent only if the finger ends over
                // the object it began on.
                if (touchinfo.deltaTime < m_checkTouchTime)
                {
                    if (OnSingleClick != null)
                    {                    
                        OnSingleClick(gesture);
                    }
                    if (gesture.orignOverObj == gesture.overObj)
                    {
                        SendMsg(gesture, "OnFingerClick");
                    }               
                }
                break;
            case GestureType.Swipe:
                if (OnSinglSwipe != null)
                    OnSinglSwipe(gesture);
                SendMsg(gesture, "OnFingerSwipe");
                break;
            case GestureType.Drag:
                if (OnSingleDrag != null)
                    OnSingleDrag(gesture);

                SendMsg(gesture, "OnFingerDrag");
                break;
                // A None gesture still releases the last hovered object.
                case GestureType.None:
                ReleaseLastObj(gesture);
                break;
        }        
    }

    /// <summary>
    /// Pairs slots 0 and 1. The first two-finger frame (type None) sets the midpoint, zeroes both
    /// distances and marks Touch. Later frames update the midpoint, distance and delta, switch to
    /// Swipe once the midpoint moves, and switch to Cancel when either finger ends.
    /// </summary>
    void TwoFinger()
    {
      if (_doubleGesture.gestureType == GestureType.None)
      {
          _doubleGesture.fingerId = 0;
          _doubleGesture.fingerId2 = 1;
          _doubleGesture.oldFingerDistance = 0;
          _doubleGesture.fingerDistance = _doubleGesture.oldFingerDistance;
          _doubleGesture.position = new Vector2((touches[_doubleGesture.fingerId].position.x + touches[_doubleGesture.fingerId2].position.x) / 2, (touches[_doubleGesture.fingerId].position.y + touches[_doubleGesture.fingerId2].position.y) / 2);
          _doubleGesture.deltaPosition = Vector2.zero;
          _doubleGesture.deltaTime = 0;
          _doubleGesture.touchCount = 2;
          _doubleGesture.gestureType = GestureType.Touch;
      }

        // 创建两指触控手势
      _doubleGesture.gesture1 = CreateGestureInfo(touches[_doubleGesture.fingerId]);
      _doubleGesture.gesture2 = CreateGestureInfo(touches[_doubleGesture.fingerId2]);
      _doubleGesture.deltaTime += Time.deltaTime;
      Vector2 tempPos = new Vector2((touches[_doubleGesture.fingerId].position.x + touches[_doubleGesture.fingerId2].position.x) / 2, (touches[_doubleGesture.fingerId].position.y + touches[_doubleGesture.fingerId2].position.y) / 2);
      _doubleGesture.fingerDistance = Vector2.Distance(touches[_doubleGesture.fingerId].position, touches[_doubleGesture.fingerId2].position);
      // Midpoint movement is scaled by 0.1 like single-finger deltas. On the initialising frame it
      // is zero, because position was just set to the same midpoint.
      _doubleGesture.deltaPosition = (tempPos - _doubleGesture.position)*0.1f;
      _doubleGesture.position = tempPos;
      // Once Swipe, the type stays Swipe in later still frames; nothing resets it to Touch until
      // it returns to None.
      if (_doubleGesture.deltaPosition != Vector2.zero)
      {
          _doubleGesture.gestureType = GestureType.Swipe;

      }
    
      // Checked after Swipe, so an ending finger overrides movement.
      if (touches[_doubleGesture.fingerId].phase == TouchPhase.Ended || touches[_doubleGesture.fingerId2].phase == TouchPhase.Ended)
      {
          _doubleGesture.gestureType = GestureType.Cancel;
      }
      if (OnMulTouch != null)
          OnMulTouch(_doubleGesture);
      // Copied after the callback, so subscribers see both the previous and the current distance;
      // the previous one is 0 on the first frame.
      _doubleGesture.oldFingerDistance = _doubleGesture.fingerDistance;
    }

}
