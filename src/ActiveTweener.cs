/*
 * Plays the matching NGUI tweens on this object when it is enabled and toggles them again on
 * close. Closing then waits for the longest of those tweens and lowers PopupMask.popupCount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActiveTweener : MonoBehaviour
{
    public int tweenGroup;

    List<UITweener> _tweens = new List<UITweener>();
    float _duration = 0.0f;

    void Awake()
    {
        // Only tweens whose tweenGroup matches are kept, and _duration ends as the longest of
        // them: durations 0.3 and 0.5 give 0.5.
        foreach (var tween in GetComponents<UITweener>())
        {
            if (tween.tweenGroup != this.tweenGroup)
            {
                continue;
            }

            _tweens.Add(tween);
            _duration = Mathf.Max(_duration, tween.duration);
        }
    }

    void OnEnable()
    {
        foreach (var tween in _tweens)
        {
            tween.Toggle();
        }
    }

    IEnumerator WaitForClose(bool popupMaskClose)
    {
        foreach (var tween in _tweens)
        {
            tween.Toggle();
        }

        yield return new WaitForSeconds(_duration);

        if (popupMaskClose)
        {
            PopupMask.popupCount--;
        }
    }

    public static void CloseAnimate(GameObject gameObject, bool popupMaskClose)
    {
        // WaitForClose is reached by message name, and a missing receiver is ignored.
        gameObject.SendMessage("WaitForClose", popupMaskClose, SendMessageOptions.DontRequireReceiver);
    }
}
