/*
 * Scene-wide singleton that builds characters. Each role, baby or host request creates a new
 * GameObject with a RoleGroup, initializes it and hands it the info. Inspector-set prefabs supply
 * the adult, baby, hand and head-UI objects. Part bone properties are prepared once, on awake.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RoleFactory : SingletonBehaviour<RoleFactory>
{
    protected override void OnAwake()
    {
        AvatarUtil.InitPartsBoneProrperty();
    }

    public GameObject ManPrefab;
    public GameObject WomenPrefab;

    public GameObject[] BabyManPrefabs;
    public GameObject[] BabyWomanPrefabs;


    public GameObject MJHandManPrefab;
    public GameObject MJHandWomanPrefab;

    public GameObject UIInfoPrefab;

    private List<RoleGroup> m_Players = new List<RoleGroup>() ;

  
    /// <summary>
    /// 根据构成信息c1进行构形
    /// </summary>
    /// <param name="c1">构形信息</param>
	public RoleGroup CreateRole(RoleInfo c1,bool autoControlMotion ,RoleShowRule showRule)
    {
		RoleGroup tmpPlayer = null;

        // With auto motion, the role goes through CreateRoles, which returns null for a null c1.
        // Without it, the group is built directly and given c1 as is.
        if (autoControlMotion)
        {
            tmpPlayer = CreateRoles(c1, null, showRule, true, false);
        }
        else
        {
            tmpPlayer = GetRoleGroup();
            tmpPlayer.Create(c1, showRule);
        }

        return tmpPlayer;
    }

    public RoleGroup CreateInterActiveRole(RoleInfo c1, RoleInfo c2, RoleShowRule showRule)
    {
        // An interactive pair is created with auto motion off and host refresh on.
        RoleGroup tmpPlayerGroup = CreateRoles(c1, c2, showRule, false, true);  //暂时不自动控制Motion
        return tmpPlayerGroup;
    }

    public void DeleteRole(RoleGroup roleGroup)
    {
        if (roleGroup != null)
        {
            roleGroup.DestroyAll();
        }
    }

    public RoleGroup CreateBaby(AvatarInfo aInfo, int babyPrefabType, RoleShowRule showRule)
    {
        RoleGroup roleGroup = GetRoleGroup();
        roleGroup.CreateBabySingle(aInfo, babyPrefabType, showRule);
        return roleGroup;
    }

    public RoleGroup CreateHost(int itemcode)
    {
        RoleGroup roleGroup = GetRoleGroup();
        roleGroup.CreateHostSingle(itemcode);
        return roleGroup;
    }

    public RoleGroup CreateRoles(RoleInfo c1,RoleInfo c2,RoleShowRule showRule,bool isAutoMotion = true, bool isRefreshHost = false)
    {
        // Returns null only when both infos are null; one side may be null.
        if (c1 == null && c2 == null)
        {
            return null;
        }
        RoleGroup tmpPlayer = GetRoleGroup();
        tmpPlayer.Create(c1, c2, showRule, isAutoMotion, isRefreshHost);
        return tmpPlayer;
    }

    /// <summary>
    /// Every call makes a new "RoleGroup" object; groups are never reused.
    /// </summary>
    private RoleGroup GetRoleGroup()
    {
        GameObject go = new GameObject("RoleGroup");
        RoleGroup roleGroup = go.AddComponent<RoleGroup>();
        roleGroup.Init();
        return roleGroup;
    }

    public GameObject GetPlayerPrefab(Gender gender,bool isBaby ,int babyIndex)
    {
        if (isBaby)
        {
            // babyIndex must be within the chosen array, or indexing throws. Any gender other than
            // Female uses the male prefabs.
            return (gender == Gender.Female) ? BabyWomanPrefabs[babyIndex] : BabyManPrefabs[babyIndex];
        }
        return (gender == Gender.Female) ? WomenPrefab : ManPrefab;
    }

    public MJHand CreateMJHand(MJHandAvatarInfo aInfo,Action finish = null)
    {
        GameObject src;
        
        // Any gender other than Male uses the woman hand prefab.
        if (aInfo.M_Gender == Gender.Male)
        {
            src = (GameObject)GameObject.Instantiate(MJHandManPrefab);
            src.name = "MJHand Man";
        }
        else
        {
            src = (GameObject)GameObject.Instantiate(MJHandWomanPrefab);
            src.name = "MJHand Woman";
        }
        // MJHand is added at runtime and initialized before refreshing; finish is handed to
        // RefreshAvatar.
        MJHand mjHand = src.AddComponent<MJHand>();
        mjHand.Init(aInfo,0);
        mjHand.RefreshAvatar(null, finish);
        return mjHand;
    }

    public void DeleteMJHand(MJHand mjHand)
    {
        if (mjHand != null)
        {
            DestroyImmediate(mjHand.gameObject);
        }
    }
}
