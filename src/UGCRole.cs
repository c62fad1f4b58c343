/*
 * Plays motions, item effects and tweens on a RoleGroup. SetRoleGroup must be called before the
 * other methods, because Awake leaves m_RoleGroup unassigned even though a RoleGroup component is
 * required. PlayMotion starts the item's effects right away and delays the motion itself by the
 * latest effect delay, scaled by how far into the motion it starts. Destroying this component
 * deletes the role group through RoleFactory.
 */
using UnityEngine;

[RequireComponent(typeof(RoleGroup))]
public class UGCRole : MonoBehaviour
{
    TweenPosition tweenPostion;
    TweenRotation tweenRotation;

    RoleGroup m_RoleGroup;
    /// <summary>
    /// The one pending motion coroutine; PlayMotion stops it first so only the latest request
    /// plays.
    /// </summary>
    Coroutine coroutine;

    void Awake()
    {
    }

    public void SetRoleGroup(RoleGroup roleGroup)
    {
        this.m_RoleGroup = roleGroup;
    }

    public void PlayMotion(string motion, bool isLoop, float normallizedTime, float frameZoom, int itemCode,int slot)
    {
        if (coroutine!=null)
        {
            StopCoroutine(coroutine);
        }
        float eventTime = 0;
        if (itemCode!=0)
        {
            // Curtain-call items take a single effect and its delay from SuperTeamShowData, chosen
            // by slot and gender; other items play every RoomEffect entry.
            if (Singleton<ItemInformationManager>.instance[itemCode].smallType==(byte)ITEM_ACTION_TYPE.CURTAIN_CALL_EFFECT)
            {
                SuperTeamShowData.CurtainCallMotionInfo cc = DataShortcut.M_SuperTeamShowData.GetCurtainCallMotion(slot, m_RoleGroup.GetMainGender(), SuperTeamShowData.CurtainCallType.Effect, itemCode);
                if (cc != null)
                {
                    m_RoleGroup.PlayEffect(ObjectPathConfig.EFFECT_MOTION_PATH, cc.motionName, cc.playTime, cc.delayTime, RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
                    eventTime = cc.delayTime;
                }
            }else
            {
                var directList = Singleton<DirectModel>.instance.GetDirectListByType(itemCode, DirectModel.DirectType.RoomEffect);
                for (int i = 0; i < directList.Count; i++)
                {
                    // param2 holds the delay and play time separated by ';', so "0.5;2" gives
                    // delay 0.5 and play time 2. A missing play time stays 0, and eventTime
                    // becomes the largest delay seen.
                    string[] timeString = directList[i].param2.Split(';');
                    float playTime = 0;
                    float delayTime = 0;
                    if (timeString.Length > 0)
                    {
                        delayTime = float.Parse(timeString[0]);
                    }
                    if (timeString.Length > 1)
                    {
                        playTime = float.Parse(timeString[1]);
                    }
                    if (eventTime < delayTime)
                    {
                        eventTime = delayTime;
                    }
                    m_RoleGroup.PlayEffect(ObjectPathConfig.EFFECT_MOTION_PATH, directList[i].param, playTime, delayTime, RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
                }
            }
        }
        coroutine = StartCoroutine(PlayMotion(motion, isLoop, normallizedTime, frameZoom, eventTime));
    }

    System.Collections.IEnumerator PlayMotion(string motion, bool isLoop, float normallizedTime,float frameZoom,float eventTime)
    {
        // The wait shrinks when the motion starts partway: eventTime 2 with normallizedTime 0.25
        // waits 1.5 seconds, and with itemCode 0 the wait is zero.
        yield return new WaitForSeconds(eventTime*(1-normallizedTime));
        m_RoleGroup.PlayFixedMotion("Motion/Item", motion, isLoop, null, null, normallizedTime, frameZoom);
    }

    public void Move(Vector3 form, Vector3 to, float duration)
    {
        Singleton<LogManager>.instance.DebugLogError(m_RoleGroup.GetMainRoleNickName() + ": Moving");

        // The tween is added to the role group's object once and reused on later calls, with Reset
        // called before the new from, to and duration are set.
        if (tweenPostion == null)
        {
            tweenPostion = m_RoleGroup.gameObject.AddComponent<TweenPosition>();
        }
        tweenPostion.Reset();
        tweenPostion.from = form;
        tweenPostion.to = to;
        tweenPostion.duration = duration;
        tweenPostion.Play(true);        
    }

    public void Rotate(Vector3 form, Vector3 to, float duration)
    {
        // Same add-once-then-reuse pattern as Move.
        if (tweenRotation == null)
        {
            tweenRotation = m_RoleGroup.gameObject.AddComponent<TweenRotation>();
        }
        tweenRotation.Reset();
        tweenRotation.from = form;
        tweenRotation.to = to;
        tweenRotation.duration = duration;
        tweenRotation.Play(true);
    }

    public void PlayEffect(string effectName, float duration, float eventTime)
    {
        m_RoleGroup.PlayEffect(ObjectPathConfig.EFFECT_MOTION_PATH, effectName, duration, eventTime, RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
    }

    public void DestroyRoleGroup()
    {
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
    }

    void OnDestroy()
    {
        DestroyRoleGroup();
    }
}
