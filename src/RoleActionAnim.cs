/*
 * Wraps a role's Animator, an optional legacy Animation and a host Animator, and each step sets
 * the Animator's State, Fly and Forward parameters from movement. Init must run first: it caches
 * the Animator, fires the gender trigger and stores the RoleGroup. The RoleGroup supplies the
 * gender-specific state names and the fixed motions. CloseAnit disables the Animator only after
 * Forward is zero and the ground state is playing, so act runs with the model in a grounded pose.
 */
using System;
using System.Collections;
using UnityEngine;
public class RoleActionAnim : MonoBehaviour {
    [SerializeField]
    private float m_RunIdleLeap = 0.1f;
    protected Animator m_RoleAnit;
    protected Animation m_RoleAnim;
    protected Animator m_HostAnit;
    /// <summary>
    /// The smoothed Forward value, kept here so it can move gradually toward its target.
    /// </summary>
    private float m_Nowforward;
    protected RoleGroup m_roleGroup;
    public bool IsCurState(string name)
    {
        return m_RoleAnit.GetCurrentAnimatorStateInfo(0).IsName(name);
    }
    public bool IsCurGroundState()
    {
        var animatorInfo = m_RoleAnit.GetCurrentAnimatorStateInfo(0);
        return animatorInfo.IsName(m_roleGroup.GetMainGender() == Gender.Female ? "Woman_Ground" : "Man_Ground");
    }
    public bool IsCurWaterState()
    {
        var animatorInfo = m_RoleAnit.GetCurrentAnimatorStateInfo(0);
        return animatorInfo.IsName(m_roleGroup.GetMainGender() == Gender.Female ? "Woman_Water" : "Man_Water");
    }
    public void Init(Gender gender, RoleGroup role)
    {
        m_RoleAnit = GetComponent<Animator>();
        m_RoleAnit.SetTrigger(gender == Gender.Male ? "IsMan" : "IsWoman");
        m_roleGroup = role;
    }
    public void SetRoleAnimation(Animation anim)
    {
        m_RoleAnim = anim;
    }
    public void SetHostAnimator(Animator anim)
    {
        this.m_HostAnit = anim;
    }
    public void ShowRoleAnim(bool show)
    {
        if(m_RoleAnim != null)
        {
            m_RoleAnim.enabled = show;
        }
    }
    public void CloseAnit(Action act)
    {
        // Disables at once only when both the stored and the animator's Forward are already zero;
        // otherwise it waits in a coroutine.
        if(m_Nowforward == 0 && m_RoleAnit.GetFloat("Forward") == 0)
        {
            m_RoleAnit.enabled = false;
            act();
        }
        else
        {
            StartCoroutine(WaitFrame(act));
        }
    }
    IEnumerator WaitFrame(Action act)
    {
        m_Nowforward = 0;
        m_RoleAnit.SetFloat("Forward", m_Nowforward);
        m_RoleAnit.Play(m_roleGroup.GetMainGender() == Gender.Female ? "Woman_Ground" : "Man_Ground", -1, 0f);
        // Waits fixed steps until the ground state is current, then one more, before disabling.
        while (!IsCurGroundState())
        {
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForFixedUpdate();
        m_RoleAnit.enabled = false;
        if (act != null)
        {
            act();
        }
    }
    /// <summary>
    /// Fetches the Animator on demand, so this works even before Init.
    /// </summary>
    public void ShowRoleAnit(bool show)
    {
        if (m_RoleAnit == null)
        {
            m_RoleAnit = GetComponent<Animator>();
        }
        m_RoleAnit.enabled = show;
    }

    public void ShowHostAnim(bool show)
    {
        if (m_HostAnit != null)
        {
            m_HostAnit.enabled = show;
        }
    }
    public void PlayAnimator(bool isRun, RoleGroundState groundState, Vector3 velocity, bool isFly)
    {
        if(!m_RoleAnit.enabled)
        {
            return;
        }
        bool isJump = groundState == RoleGroundState.Jump;
        // Jumping always ends up as Sky. Flying turns any state other than Ground or Water into
        // Sky, so a flyer standing on ground stays Ground.
        if (groundState == RoleGroundState.Jump || isFly)
        {
            if(groundState != RoleGroundState.Ground && groundState != RoleGroundState.Water)
            {
                groundState = RoleGroundState.Sky;
            }
        }
        // When flying in the sky, Fly is forced to 100 instead of the vertical velocity.
        bool isExitSky = groundState == RoleGroundState.Sky && isFly;
        // Forward aims for 1 only when running without jumping.
        float forward = isJump ? 0f : isRun ? 1f : 0f;
        m_Nowforward = Mathf.MoveTowards(m_Nowforward, forward, m_RunIdleLeap);
        float flyValue = isExitSky ? 100f : velocity.y;
        m_RoleAnit.SetInteger("State", (int)groundState);
        m_RoleAnit.SetFloat("Fly", flyValue);
        m_RoleAnit.SetFloat("Forward", m_Nowforward);
    }

    public void PlayAnimation(string[] motionName, Action loadend, Action playend, bool isLoop, float CurPlayTime = 0f, float PlaySpeed = 1f)
    {
        m_roleGroup.GetMainRole1().ResetMotion();
        // A looping motion passes the number of motion names as its count; a non-looping one
        // passes 0.
        m_roleGroup.GetMainRole1().PlayFixedMotion("Motion/Item", motionName, isLoop ? (byte)motionName.Length : (byte)0, loadend, playend, CurPlayTime, PlaySpeed);
    }
    /// <summary>
    /// Returns false when there is no host role, and true after asking it to play the motion once.
    /// </summary>
    public bool PlayHostAnimation(string motionName)
    {
        if(m_roleGroup.GetHostRole() == null)
        {
            return false;
        }
        m_roleGroup.GetHostRole().PlayFixedMotion("Motion/Item", motionName, 1, null, null);
        return true;
    }
    public void ResetMotion()
    {
        m_roleGroup.GetMainRole1().ResetMotion();
    }
}
