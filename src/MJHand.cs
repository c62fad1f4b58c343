/*
 * Drives a mahjong hand avatar. Awake takes the MJHandAvatarCombine on the same object and adds a
 * FixedMotionControl. Init stores the avatar info and layer. RefreshAvatar asks the combiner to
 * build from the info's current parts, and OnCombineFinish then raises the motion play flag and
 * runs the stored finish callback. PlayMotionByParts picks a motion clip from the equipped parts
 * by the global priority list, or falls back to the gender idle clip. Every motion passes through
 * PlayFixedMotion, whose load callback makes the combined avatar visible; Init must run before
 * PlayMotionByParts, which reads m_CurAvatarInfo without a null check.
 */
using UnityEngine;
using System;

public class MJHand : MonoBehaviour
{

	//麻將手型avatarInfo
	MJHandAvatarInfo m_CurAvatarInfo;
	
	//手型avatar拼接
	MJHandAvatarCombine m_AvatarCombine;

	FixedMotionControl m_FixedMotionControl;

	int m_Layer;
	Action m_finishAction;

	void Awake()
	{
		m_AvatarCombine = gameObject.GetComponent<MJHandAvatarCombine>();

		m_FixedMotionControl = gameObject.AddComponent<FixedMotionControl>();
	}


	void Start () 
	{
		
	}
	
	
	void Update () 
	{
		
	}

	public void Init(MJHandAvatarInfo aInfo, int layer = 0)
	{
		m_CurAvatarInfo = aInfo;
		SetLayer(layer);
	}
	

	/// <summary>
	/// A null finishAct leaves the earlier callback stored, so that callback runs again after the
	/// next combine finishes. Nothing is built when the info or the combiner is missing.
	/// </summary>
	public void RefreshAvatar(Transform mainparent = null, System.Action finishAct = null)
	{
		if(finishAct != null)
			m_finishAction = finishAct;
	
		if(m_CurAvatarInfo != null && m_AvatarCombine != null)
			m_AvatarCombine.Create(m_CurAvatarInfo.GetCurParts(), mainparent, OnCombineFinish);
	}

	/// <summary>
	/// 組裝完成事件(備用)
	/// </summary>
	public void OnCombineFinish()
	{
		ActiveMotionPlayFlag();

		if (m_finishAction != null)
			m_finishAction();
	}

	/// <summary>
	/// 激活播放動作的標記
	/// </summary>
	public void ActiveMotionPlayFlag()
	{
		m_FixedMotionControl.SetPlayFlag(true);
	}

	/// <summary>
	/// 設置角色所在的layer對象
	/// </summary>
	public void SetLayer(int layer)
	{
		m_Layer = layer;
		UpdateLayer(m_Layer);
	}

	/// <summary>
	/// 更改模型的layer
	/// </summary>
	/// <param name="value"></param>
	void UpdateLayer(int value)
	{
		// Without a combiner, the layer is applied to this transform's hierarchy instead.
		if (m_AvatarCombine != null)
		{
			m_AvatarCombine.SetLayer(value);
		}
		else
		{
			CommonUtil.ChangeLayer(transform, value);
		}
	}

	void UpdateAvatarCombine()
	{
	}

	/// <summary>
	/// 穿上物品
	/// </summary>
	/// <param name="itemCode"></param>
	/// <param name="quality"></param>
	public void Equip(int itemCode, int quality)
	{
		if (m_CurAvatarInfo != null)
		{
			m_CurAvatarInfo.EquipItem(itemCode, quality);
			UpdateAvatarCombine();
		}
	}

	/// <summary>
	/// 脫掉物品
	/// </summary>
	/// <param name="itemCode"></param>
	public void Unequip(int itemCode)
	{
		
	}

	/// <summary>
	/// 根據配件播放動作
	/// </summary>
	public void PlayMotionByParts()
	{
		// Priority entries are slot indices into GetCurParts. The first slot whose item maps to a
		// nonzero DefaultMotion direct id wins. For example, with priority {0,3}, if slot 0's item
		// gives 0 then slot 3 is tried. A null array, meaning InitMotionPrior never ran or the
		// setting was empty or "0", goes straight to the idle clip.
		int[] motionPrior = MJHandAvatarUtil.GetMotionPrior();
		string motion = string.Empty;
		int directId = 0;

		if (motionPrior != null)
		{
			for (int i=0; i<motionPrior.Length; i++)
			{
				int itemcode = m_CurAvatarInfo.GetCurParts()[motionPrior[i]];
				int id = GetDirectIDByItemcode(itemcode);
				if (id != 0)
				{
					directId = id;
					break;
				}
			}
		}

		if (directId != 0)
		{
			PlayDirectIDMotion(directId);
		}
		else
		{
			// Loop 1 keeps the last frame after the clip ends, as described in PlayFixedMotion's
			// parameter notes.
			PlayFixedMotion(MahjongConfig.CONST_MAHJONG_MOTION_RES_PATH, MahjongConfig.GetIdleAnimName(m_CurAvatarInfo.M_Gender), 1, null, null);
		}
	}

	int GetDirectIDByItemcode(int itemcode)
	{
		return Singleton<DirectModel>.instance.GetDirectIdByType(itemcode, DirectModel.DirectType.DefaultMotion);
	}

	public void PlayDirectIDMotion(int directId, Action fucn1 = null, Action fucn2 = null)
	{
		// An invalid id still makes the avatar visible through CommonMotionLoadEnd, but fucn1 and
		// fucn2 are never called.
		if (directId == 0 || Singleton<DirectModel>.instance[directId] == null)
		{
			Singleton<LogManager>.instance.DebugLogError("PlayDirectIDMotion directId Error:" + directId);
			CommonMotionLoadEnd();
			return;
		}
		
		string animName = Singleton<DirectModel>.instance[directId].param;
		string lastFrameState = Singleton<DirectModel>.instance[directId].param2;

		// An empty param2 gives loop 0. Any other value is parsed as a byte, so non-numeric text
		// throws FormatException.
		byte loop = 0;
		
		if (!string.IsNullOrEmpty(lastFrameState))
		{
			loop = byte.Parse(lastFrameState);
		}
		
		PlayFixedMotion("Motion/Item", animName, loop, fucn1, fucn2);
	}

	/// <summary>
	/// 固定動作
	/// </summary>
	/// <param name="path">動作路徑</param>
	/// <param name="motion">motion</param>
	/// <param name="loop">动作播完后最后一帧以后的动作结束状态，0是删除模型或隐藏模型，1是最后一帧一直持续，2是回归预设姿势</param>
	public void PlayFixedMotion(string path, string motion, byte loop = 254, System.Action func = null, System.Action func2 = null, float animNormalizedTime = 0, float animFrameZoom = 1f)
	{
		// Several clips can be given in one string separated by ';', so "a;b" plays a list of two.
		string[] motionlist = motion.Split(';');
		PlayFixedMotion(path, motionlist, loop, func, func2, animNormalizedTime, animFrameZoom);
	}
	/// <summary>
	/// 固定動作
	/// </summary>
	/// <param name="path"></param>
	/// <param name="motionList"></param>
	/// <param name="loop"></param>
	public void PlayFixedMotion(string path, string[] motionList, byte loop, System.Action func, System.Action func2 = null, float animNormalizedTime = 0, float animFrameZoom = 1)
	{
		// The callback shows the avatar before the caller's func runs. func2 is passed through
		// unchanged.
		m_FixedMotionControl.Init(path, motionList, loop, () => {
			CommonMotionLoadEnd();

			if (func != null) func();
		}, func2, animNormalizedTime, animFrameZoom, false);
	}

	/// <summary>
	/// 通用的做法
	/// 动作加载完成之后
	/// </summary>
	void CommonMotionLoadEnd()
	{
		if (m_AvatarCombine != null)
		{
			m_AvatarCombine.SetVisible(true);
		}
	}

	public void SetAvatarVisible(bool isShow)
	{
		if (m_AvatarCombine != null)
		{
			m_AvatarCombine.SetVisible(isShow);
		}
	}
}
