/*
 * Shows a countdown in a label: SetCutDownTime stops any running countdown and starts a coroutine
 * that writes the remaining time as hh:mm:ss every 0.3 seconds, then calls the optional callback
 * and shows the given text.
 */
using System;
using System.Collections;
using UnityEngine;

public class CutDownTime : MonoBehaviour {
    [SerializeField]
    private UILabel m_LabelTime;

    public void SetCutDownTime(int endTime, string languageContent = "", Action<string> cutDownTimeFinished = null)
    {
        StopTime();

        StartCoroutine(StartCutDownTime(endTime, languageContent, cutDownTimeFinished));
    }

    public void StopTime()
    {
        StopAllCoroutines();
        m_LabelTime.text = string.Empty;
    }

    IEnumerator StartCutDownTime(int endTime, string languageContent,Action<string> cutDownTimeFinished)
    {
        // endTime is measured on the Time.time clock, so endTime 100 read at Time.time 40.7 gives
        // (int)59.3 = 59 and the label shows 00:00:59.
        int leftTime = endTime - (int)Time.time;
        while (leftTime > 0)
        {
            leftTime = (int)(endTime - Time.time);

            m_LabelTime.text = new TimeSpan(0, 0, leftTime).ToString(); 
            yield return new WaitForSeconds(0.3f);
        }

        if (cutDownTimeFinished != null)
        {
            cutDownTimeFinished(string.Empty);
        }
        m_LabelTime.text = languageContent;
    }
}
