/*
 * Turns the global hand-motion priority setting, a ';'-separated list such as "0;3", into a static
 * int array {0,3}. An empty, null or "0" setting returns early and leaves any earlier array
 * untouched.
 */
using UnityEngine;
using System;

public class MJHandAvatarUtil
{
	//优先级
	static int[] m_MotionPrior;
	
	/// <summary>
	/// 初始化战斗动作类型优先级
	/// </summary>
	public static void InitMotionPrior()
	{
		string motionPriority = Singleton<GlobalManager>.instance.MJHandMotionPriority;
		if(motionPriority == string.Empty
		   || motionPriority == null
		   || motionPriority == string.Empty
		   || motionPriority == "0")
			return;
		
		string[] result = motionPriority.Split(';');
		m_MotionPrior = new int[result.Length];
		for(int i=0; i<result.Length; i++)
		{
			// A non-numeric entry makes int.Parse throw partway through filling the array.
			m_MotionPrior[i] = int.Parse(result[i]);
		}
	}
	/// <summary>
	/// 获取战斗动作类型优先级
	/// </summary>
	public static int[] GetMotionPrior()
	{
		return m_MotionPrior;
	}
}
