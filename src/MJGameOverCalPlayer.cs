/*
 * Drives one seat panel on the end-of-round screen from a PlayerOverData: selection frame,
 * bankrupt mark, relation sprite, name, score and a 3D role model. refreshRenderShow owns
 * m_RoleGroup, replacing it on each call, and OnDestroy deletes it. PlayMotion relies on
 * m_RoleGroup already existing. A click raises a select event carrying the seat derived from the
 * object's name.
 */
using System;
using UnityEngine;

public class MJGameOverCalPlayer : MonoBehaviour
{
	[SerializeField]
	private GameObject m_AddPlusShowObject;//加减分
	[SerializeField]
	private GameObject m_HeShowObject;//和的位置
	[SerializeField]
	private UILabel m_AddPlusCoinJinLabel;
	[SerializeField]
	private UILabel m_AddPlusCoinYinLabel;
	[SerializeField]
	private UISprite m_heSprite;//和的那个图片

	[SerializeField]
	private UISprite m_pochanSprite;

	[SerializeField]
	private RenderShow			m_RenderShow;
	[SerializeField]
	private RoleShowRule		m_RenderShowRule;

	[SerializeField]
	private UILabel m_playerNameLabel;
	[SerializeField]
	private UISprite m_playerRelationSprite;

	[SerializeField]
	private UISprite m_playerSelect;
	[SerializeField]
	private UISprite m_playerUnSelect;
	[SerializeField]
	private Vector3 m_pos;

	/// <summary>
	/// Created by refreshRenderShow; it must be set before PlayMotion is called.
	/// </summary>
	private RoleGroup m_RoleGroup;
	// 页面隐藏的时候,自动消失,因为要占用渲染资源
	private void OnDestroy()
	{
		if (m_RoleGroup != null)
		{
			SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
		}
	}
	// 刷新选择上面的背景 开关	 边框显示隐藏
	public void refreshSelectUI(Byte selectIndex, PlayerOverData data)
	{
		if (selectIndex == data.m_slot)
		{
			m_playerSelect.alpha = 1.0f;
			m_playerUnSelect.alpha = 0.0f;
		}
		else
		{
			m_playerSelect.alpha = 0.0f;
			m_playerUnSelect.alpha = 1.0f;
		}
	}
	// 刷新不变化的显示
	public void refreshNoChange(Byte selectIndex, Byte mySlot,PlayerOverData data)
	{
		if (data.isPoChan())
		{
			m_pochanSprite.alpha = 1.0f;
		}
		else
		{
			m_pochanSprite.alpha = 0.0f;
		}

		//关系
		if (mySlot == data.m_slot)
		{
			m_playerRelationSprite.spriteName = "benjia";
		}
		else if((mySlot % 2) == (data.m_slot % 2))
		{
			m_playerRelationSprite.spriteName = "duijia";
		}
		else if ((mySlot - data.m_slot == -1) || (mySlot - data.m_slot == 3))
		{
			// A difference mySlot minus slot of -1 or 3 is the next slot up, wrapping from 3 to 0,
			// e.g. mySlot 3 and slot 0; calRelationDesc gives the same seat the SHANGJIA text.
			m_playerRelationSprite.spriteName = "shangjia";
		}
		else
		{
			m_playerRelationSprite.spriteName = "xiajia";
		}
		//名字
		m_playerNameLabel.text = data.m_roleInfo.M_MainAvatar.M_Name;
		//分数
		Int32 totalChange = data.getTotalChangeScore();
		// Zero shows the He object; a gain fills the Jin label and a loss fills the Yin label,
		// clearing the other one.
		if (totalChange == 0)
		{
			m_AddPlusShowObject.SetActive(false);
			m_HeShowObject.SetActive(true);
		}
		else
		{
			m_AddPlusShowObject.SetActive(true);
			m_HeShowObject.SetActive(false);
			if (totalChange>0)
			{
				m_AddPlusCoinJinLabel.text = "+"+CommonUtil.ForMatCoinNumber(totalChange);
				m_AddPlusCoinYinLabel.text = string.Empty;
			}
			else
			{
				m_AddPlusCoinJinLabel.text = string.Empty;
				Int32 abs = Math.Abs(totalChange);
				m_AddPlusCoinYinLabel.text = "-" + CommonUtil.ForMatCoinNumber(abs);
			}
		}
	}
	public void PlayMotion(Byte slot, Gender gender)
	{
		string sTempMotion = string.Empty;
		// Male roles share one motion; female roles use the L motion in slots 1 and 2 and the R
		// motion in slots 0 and 3.
		if (gender == Gender.Male)
		{
			sTempMotion = MahjongConfig.MOTION_START_GAME_BOY;
		}
		else if (slot == 1 || slot == 2)
		{
			sTempMotion = MahjongConfig.MOTION_START_GAME_GIRL_L;
		}
		else
		{
			sTempMotion = MahjongConfig.MOTION_START_GAME_GIRL_R;
		}

		m_RoleGroup.PlaySpecialMotionByName(sTempMotion, "Data/Mahjong/Motion");
	}
	//刷新渲染模型
	public void refreshRenderShow(PlayerOverData data)
	{
		// Any previous model is deleted first so that repeated refreshes leave no extra roles
		// holding render resources.
		if (m_RoleGroup != null)
		{
			SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
		}
		m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(data.m_roleInfo, false, m_RenderShowRule);
		m_RoleGroup.transform.position = m_pos;
		RoleShowHelper.Link(m_RoleGroup,m_RenderShow,null);
		PlayMotion(data.m_slot, data.m_roleInfo.M_MainAvatar.M_Gender);
	}

	public void onSelectOnePlayer()
	{
		// The object name holds a 1-based seat number, e.g. "3" becomes slot 2; a non-numeric name
		// makes Byte.Parse throw.
		Byte slot = Byte.Parse(this.gameObject.name);
		slot -= 1;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
			GameEvent.MJGAMEOVERCAL_VIEW_SHOW_SELECT_PLAYER, slot, (Byte)0);
	}
}
