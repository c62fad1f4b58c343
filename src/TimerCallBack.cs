/*
 * Calls a step callback after a delay and then removes itself. The setters chain and must come
 * before StartTimer. The delay is mSecond divided by 1000 seconds, so 1500 waits 1.5 seconds
 * before the callback gets 0.
 */
using UnityEngine;
using System.Collections;

public class TimerCallBack : MonoBehaviour {

    private StepOverDelegate stepOverDel;
    private int mSecond;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public TimerCallBack SetCallBack(StepOverDelegate stepOverDel) {
        this.stepOverDel = stepOverDel;

        return this;
    }

    public TimerCallBack SetTime(int mSecond) {
        this.mSecond = mSecond;

        return this;
    }

    public void StartTimer() {
        StartCoroutine(Timer(mSecond));
    }

    private void TimerEnd() {
        stepOverDel(0);
        // Only this component is destroyed, not its GameObject.
        Destroy(this);
    }

    IEnumerator Timer(int mSecond) {
        yield return new WaitForSeconds(mSecond / 1000f);

        TimerEnd();
    }
}
