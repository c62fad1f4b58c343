/*
 * Keeps up to MAXROLE (8) role models, one per slot, each made by RoleFactory. CreatePlayer
 * compares a slot's new equipment list with the cached one and rebuilds the model only when they
 * differ, then offsets it by slot. PlayShowMotion plays an item's effects, waits for the longest
 * effect time, then plays the item's motion list. The motion list's completion callback calls
 * PlayShowMotion again, so the show repeats until another call stops it. On destroy, deletion runs
 * on AssetUpdate's coroutine, because coroutines on this component stop when it is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuperTeamRoles : MonoBehaviour
{
    [SerializeField]
    private const int MAXROLE = 8;
    [SerializeField]
    private RoleShowRule m_RoleShowRule;

    private Coroutine coroutine;
    /// <summary>
    /// These arrays are indexed by slot, 0 to 7. A null entry in m_avatars means no role has been
    /// built for that slot, so CheckNeedUpdate reports true for it.
    /// </summary>
    private List<int>[] m_avatars = new List<int>[MAXROLE];
    private RoleGroup[] m_RoleGroups = new RoleGroup[MAXROLE];
    private Gender[] m_gender = new Gender[MAXROLE];

    void Awake()
    {

    }

    public void ClearRoles()
    {
        for (int i = 0; i < MAXROLE; ++i)
        {
            // Every slot is passed to DeleteRole, including slots that never got a role.
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroups[i]);
        }
        // New arrays make CheckNeedUpdate return true for every slot on the next CreatePlayer.
        m_avatars = new List<int>[MAXROLE];
        m_RoleGroups = new RoleGroup[MAXROLE];
    }

    private IEnumerator deleteRole()
    {
        int i = 0;
        while (i < MAXROLE)
        {
            SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroups[i]);
            // One deletion per 0.2 s: slot 0 is deleted at once and slot 7 about 1.4 s later.
            yield return new WaitForSeconds(0.2f);

            ++i;
        }
    }

    public void EquipItem()
    {

    }

    public bool CheckNeedUpdate(int slot, List<int> avatas)
    {
        // A rebuild is needed when nothing is cached or the counts differ.
        if (m_avatars[slot] == null || avatas.Count != m_avatars[slot].Count)
        {
            return true;
        }
        else
        {
            // Compares items in order, so the same items in another order count as a change: [3,5]
            // against [5,3] returns true.
            for (int i = 0; i < avatas.Count; ++i)
            {
                if (avatas[i] != m_avatars[slot][i])
                {
                    return true;
                }
            }

            return false;

        }
    }

    public void CreatePlayer(AvatarInfo avatarInfo, int slot)
    {
        if (!CheckNeedUpdate(slot, avatarInfo.GetEquipItems()))
        {
            return;
        }

        m_avatars[slot] = avatarInfo.GetEquipItems();
        m_gender[slot] = avatarInfo.M_Gender;

        var roleInfo = new RoleInfo();
        roleInfo.InitMainRoleInfo(avatarInfo);

        // The slot number becomes the name, and only after roleInfo has already been built from
        // avatarInfo.
        avatarInfo.ChangeName(slot.ToString());
        
        // The slot's old model is deleted before the new one is created.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroups[slot]);
        m_RoleGroups[slot] = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, m_RoleShowRule);

        // Offsets each slot along all three axes: slot 2 sits at (6,6,6).
        m_RoleGroups[slot].transform.localPosition = Vector3.one * slot * 3;
    }

    public void LinkRenderShow(int slot, RenderShow renderShow)
    {
        RoleShowHelper.Link(m_RoleGroups[slot], renderShow);
    }

    public void PlayShowMotion(int slot, int itemCode)
    {
        // Code 0 plays nothing and leaves any running motion loop untouched.
        if (itemCode == 0) return;

        // A single coroutine field serves all slots, so starting a show on one slot stops the loop
        // on any other.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }

        m_RoleGroups[slot].ClearEffects(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);
        m_RoleGroups[slot].ResetMotionControl(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1);

        if (itemCode != 0)
        {
            var directInfoList = Singleton<DirectModel>.instance.GetDirectListByType(itemCode, DirectModel.DirectType.RoomEffect);

            float maxTime = 0;
            for (int i = 0; i < directInfoList.Count; i++)
            {
                // param2 reads as "time;speed": "1.5;2" gives time 1.5 and speed 2, and a missing
                // part stays 0. float.Parse throws on text that is not a number.
                string[] param2s = directInfoList[i].param2.Split(new char[] { ';' });
                float speed = 0;
                float time = 0;
                if (param2s.Length > 0)
                {
                    time = float.Parse(param2s[0]);
                }
                if (param2s.Length > 1)
                {
                    speed = float.Parse(param2s[1]);
                }
                if (maxTime < time)
                {
                    maxTime = time;
                }
                m_RoleGroups[slot].PlayEffect(ObjectPathConfig.EFFECT_MOTION_PATH, directInfoList[i].param, speed, time);
            }
            // The wait equals the longest effect time; with times 0.8 and 2, the motions start
            // after 2 s.
            coroutine = StartCoroutine(PlayMotion(maxTime, itemCode, slot));
        }
    }

    private IEnumerator PlayMotion(float waitTime, int itemcode, int slot)
    {
        yield return new WaitForSeconds(waitTime);

        string[] motions = DataShortcut.M_SuperTeamShowData.GetMotionListByItemCode(itemcode).ToArray();

        // The completion callback starts the same show again, which clears effects and replays it
        // in a loop.
        m_RoleGroups[slot].PlayMotionList(motions, () => { PlayShowMotion(slot, itemcode); }, "Motion/Item");
    }

    void OnDestroy()
    {
        SingletonBehaviour<AssetUpdate>.instance.StartCoroutine(deleteRole());
    }
}
