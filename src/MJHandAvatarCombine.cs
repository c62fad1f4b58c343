/*
 * Adapts the base avatar combiner to the hand: seven parts, every part typed as a bone, and a
 * skinned mesh that keeps updating when off screen.
 */
using UnityEngine;

public class MJHandAvatarCombine : BaseAvatarCombine
{
	protected override PartType GetPartType(int part)
	{
		return MJHandPartProperty.GetPartType(part);
	}

	protected override int GetPartCount()
	{
		return 7;
	}

	protected override void RefresRendererProprety()
	{
		m_SkinnedMeshRenderer.updateWhenOffscreen = true;
	}
}
