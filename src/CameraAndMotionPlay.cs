/*
 * Plays a scripted sequence of camera animations and character motions, with every entry started
 * on its own timer from Start. Camera entries take turns in list order: activating one hides the
 * one before it. Motion entries load a prefab from Resources by name, take the clip from its
 * Animation component and play that clip on every target Animation.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// <para>实现摄像机动画后进行回放</para>
/// <para>目前做回放的玩家控制</para>
/// </summary>
public class CameraAndMotionPlay : MonoBehaviour {
    // 摄像机播放的动画
    [SerializeField]
    private List<Animation> m_cameraAnim;
    // 摄像机播放动画的延迟
    [SerializeField]
    private List<float> m_cameraDelay;
    // 被播放动画的对象
    [SerializeField]
    private List<Animation> m_playMotionAnim;
    // 播放的动作名
    [SerializeField]
    private List<string> m_playMotion;
    // 播放动作的延时
    [SerializeField]
    private List<float> m_motionDelay;

    private void Start(){
        // Each camera gets its own coroutine, and every delay is counted from Start rather than
        // from the previous camera. The handover follows list order only when the m_cameraDelay
        // values increase, and m_cameraDelay needs an entry for every camera.
        for (int i = 0; i < m_cameraAnim.Count; i++) {
            StartCoroutine(waitPlayNext(i));
        }
        for(int i= 0;i< m_playMotion.Count;i++){
            StartCoroutine(waitPlayNextMotion(i));
        }
    }

    // 摄像机切换
    IEnumerator waitPlayNext(int index){

        yield return new WaitForSeconds(m_cameraDelay[index]);
        // Hides the previous camera when this one plays.
        if (index - 1 >= 0) {
            m_cameraAnim[index - 1].gameObject.SetActive(false);
        }
        m_cameraAnim[index].gameObject.SetActive(true);
        m_cameraAnim[index].Play();
    }

    // 播放动作
    IEnumerator waitPlayNextMotion(int index){
        yield return new WaitForSeconds(m_motionDelay[index]);
        // The name in m_playMotion is a Resources path to a prefab that carries an Animation
        // component. Its clip is added to each target under the clip's own name, so the target can
        // then play it by that name.
        GameObject go = Resources.Load(m_playMotion[index]) as GameObject;
        var motion = go.GetComponent<Animation>().clip;
        for(int i=0 ;i<m_playMotionAnim.Count;i++){
            motion.wrapMode = WrapMode.Default;
            m_playMotionAnim[i].AddClip(motion,motion.name);
            m_playMotionAnim[i].Play(motion.name);
        }
    }
}
