/*
 * Reports every hand part as a bone, whatever index is passed.
 */
using UnityEngine;

class MJHandPartProperty
{
	MJHandPart m_PlayerPart;

	string[] m_BonesName;
	Vector3[] m_Angles;

	public static PartType GetPartType(int part)
	{
		PartType type = PartType.Bone;

		return type;
	}
}
