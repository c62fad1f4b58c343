/*
 * Data records for the touch system. TouchInfo is one finger's state, carried across frames by
 * FingerTouch. Gesture adds a classified type and a message helper. DoubleGesture adds a second
 * finger, distances and both component gestures. GetGesture copies a record into a new Gesture, so
 * handlers hold a snapshot that later frames do not overwrite.
 */
using UnityEngine;

public class TouchInfo
{
    public int fingerId;
    public TouchPhase phase;
    public Vector2 position;
    public Vector2 deltaPosition;
    public int touchCount; //当前手指有几个触摸点（两只手指触摸，但是其中一只手指放个第二支手指，这样看上去第一支手指依然在触摸，但是实际有两个触摸点）
    public float deltaTime;
    public int tapCount;   //轻击次数，一般都是1次
    public float pressure; //压力值，只要是按下就为1，抬起为0
    /// <summary>
    /// The object under the finger at Began, the object from the previous frame, and the current
    /// one after ignore filtering.
    /// </summary>
    public GameObject orignOverObj;
    public GameObject lastOverObj;
    public GameObject overObj;

    public bool isOverUI;
    public Vector3 hitPoint;

    public Gesture GetGesture()
    {
        Gesture gesture = new Gesture();
        gesture.fingerId    = fingerId;
        gesture.position    = position;
        gesture.deltaPosition = deltaPosition;
        gesture.touchCount  = touchCount;
        gesture.tapCount    = tapCount;
        gesture.pressure    = pressure;
        gesture.overObj     = overObj;
        gesture.lastOverObj = lastOverObj;
        gesture.orignOverObj= orignOverObj;
        gesture.isOverUI    = isOverUI;

        gesture.hitPoint    = hitPoint;
        gesture.deltaTime   = deltaTime;
        return gesture;
    }
        
}
//自己定义的gestrue类
//里面包含手势类型，和触摸事件
public class Gesture : TouchInfo
{
    public GestureType gestureType;

    public void SendMsg(GameObject  go, string funcName)
    {
        if (go != null)
        {
            // The target itself is passed as the message argument, a missing receiver method is
            // not an error, and null targets are skipped.
            go.SendMessage(funcName, go, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Copies every field except deltaTime.
    /// </summary>
    public void SetVal(Gesture gesture)
    {
        fingerId = gesture.fingerId;
        position = gesture.position;
        deltaPosition = gesture.deltaPosition;
        touchCount = gesture.touchCount;
        tapCount = gesture.tapCount;
        pressure = gesture.pressure;
        overObj = gesture.overObj;
        lastOverObj = gesture.lastOverObj;
        orignOverObj = gesture.orignOverObj;
        hitPoint = gesture.hitPoint;
        gestureType = gesture.gestureType;
        isOverUI = gesture.isOverUI;
    }
}
/// <summary>
/// gesture1 and gesture2 are built from the records at fingerId and fingerId2, which FingerTouch
/// sets to slots 0 and 1.
/// </summary>
public class DoubleGesture : TouchInfo
{
    public GestureType gestureType;
    public int fingerId2;
    public float oldFingerDistance;
    public float fingerDistance;
    public Gesture gesture1;
    public Gesture gesture2;
}
