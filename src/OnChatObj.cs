/*
 * Shows one chat bubble for a guide step and reports back when it closes. The caller sets the
 * text, an optional auto-close time in milliseconds and the step callback, then StartGuide plays
 * buttonTween forward. A click on the guide mask or the timer plays it backward, and
 * PlayBackFinish then destroys the object and calls the step callback unless StopGuide began the
 * close. A scene change destroys the bubble without calling back, and isPlaying blocks overlapping
 * plays.
 */
using UnityEngine;
using System.Collections;

public class OnChatObj : MonoBehaviour {

    /// <summary>
    /// spriteNPC
    /// </summary>
    public UISprite spriteNPC;

    /// <summary>
    /// 背景 
    /// </summary>
    public UISlicedSprite spriteBackGround;

    /// <summary>
    /// 聊天内容label
    /// </summary>
    public UILabel lableChatContent;
    public UIExAnchor exAnchor;
    public UIButtonTween buttonTween;

    [SerializeField]
    private UIEventListener m_GuideMask;

    private StepOverDelegate stepOverCallBack;

    /// <summary>
    /// -1 means no auto-close; for example, 2500 closes the bubble after 2.5 seconds.
    /// </summary>
    private float time = -1;
    private float tempDepth; 
    private bool isForceStop ;
    private bool isPlayBack ;
    private bool isPlaying;

    void Start () {
        isForceStop = false;
        isPlayBack = false;
        m_GuideMask.onClick += OnGuideMaskClick;
	}

    void Update()
    {

    }
    public void StopGuide()
    {
        // Ignored while a tween is playing.
        if (isPlaying) return;

        isPlaying = true;
        // The force-stop flag keeps PlayBackFinish from advancing the guide.
        isForceStop = true;
        isPlayBack = true;

        if (buttonTween != null) {
            buttonTween.Play(false);
        }
    }

    void OnGuideMaskClick(GameObject obj) {
        CloseGuideMessage();
    }

    private void PlayBackFinish() {
        isPlaying = false;
        // After the forward play isPlayBack is false, so only isPlaying is reset; after the
        // backward play the bubble is removed.
        if (!isPlayBack) return;

        GlobleEventController.instance.RemoveEventHandler(GlobleEvent.LeaveScene, OnSceneChange);
        DestroyImmediate(this.gameObject);
        if (!isForceStop) {
            stepOverCallBack(0);
        }
    }

    void CloseGuideMessage() {
        if (isPlaying) return;

        isPlaying = true;
        isForceStop = false;
        isPlayBack = true;

        buttonTween.Play(false);
    }

    void OnDestroy()
    {
        // Also removes the scene handler when the object is destroyed by a route other than
        // PlayBackFinish.
        GlobleEventController.instance.RemoveEventHandler(GlobleEvent.LeaveScene, OnSceneChange);
        m_GuideMask.onClick -= OnGuideMaskClick;
    }

    IEnumerator DelayClose()
    {
        yield return new WaitForSeconds(time / 1000f);
        CloseGuideMessage();
    }

    public void SetStepCallBack(StepOverDelegate stepOverCallBack)
    {
        this.stepOverCallBack = stepOverCallBack;
    }

    public void SetChatContent(string chatContent)
    {
        lableChatContent.text = chatContent;
        if (exAnchor != null)
        {
            exAnchor.Reposition();
        }
    }

    public void SetTime(float time)
    {
        this.time = time;
    }

    public void StartGuide()
    {
        // Only a positive time starts the auto-close coroutine.
        if (time > 0)
        {
            StartCoroutine(DelayClose());
        }

        // The handler destroys the bubble on any scene leave, so it does not outlive its scene.
        GlobleEventController.instance.AddEventHandler(GlobleEvent.LeaveScene, OnSceneChange);

        if (!isPlaying) {
            isPlaying = true;
            isPlayBack = false; 
            buttonTween.Play(true);
        }
    }

    void OnSceneChange(params object[] objs)
    {
        DestroyImmediate(this.gameObject);
    }

}
