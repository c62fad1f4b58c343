/*
 * Declares a delegate type that takes a GameObject and returns a bool.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public delegate bool FingerDragRayCastCallBack(GameObject obj);
