/*
 * Shows one selected group member in a grid cell, with the member's photo, frame, name, assigned
 * diamonds and a selection check. RefreshValue takes the member index from the grid content and
 * fills the cell from shared data. Submitting the input fires an event carrying that index and the
 * raw text, which the distribution control parses and applies.
 */
using UnityEngine;

public class MemberRewardResCell : ResourceCell
{
	[SerializeField] private UIPhoto m_Photo;
	[SerializeField] private UILabel m_LabelUserName;
	[SerializeField] private UIInput m_InputDiamondCount;
	[SerializeField] private UISprite m_SpritePhotoFrame;
	[SerializeField] private UISprite m_SpriteChecked;

	private int memberIndex;

	protected override void OnAwake ()
	{
		// Subscribed for the cell's whole lifetime and removed in OnDestroy.
		m_InputDiamondCount.onSubmit += OnInputChange;
	}

	void OnDestroy(){
		m_InputDiamondCount.onSubmit -= OnInputChange;
	}

	public override void RefreshValue ()
	{
		base.RefreshValue ();

		memberIndex = (int)_ResourceGridReadReceiver.content;

		RefreshCell (memberIndex);
	}

	private void RefreshCell(int memberIndex){
		// A member that is not in the selected list leaves the cell's previous contents untouched.
		if (!DataShortcut.M_SuperGroupData.GetSelectUserIndexs ().Contains (memberIndex))
			return;

		GroupUserInfo info = DataShortcut.M_SuperGroupData.GetGroupUserInfo (memberIndex);
		m_Photo.textureName = DataShortcut.M_UserData.GetUserPhoto (info.M_NickName);
		int frameID = DataShortcut.M_UserData.GetUserPhotoFrame (info.M_NickName);
		// Frame id 0 maps to the "Empty" sprite; any other id is used as the sprite name.
		m_SpritePhotoFrame.spriteName = frameID == 0 ? @"Empty" : frameID.ToString ();
		m_LabelUserName.text = info.M_NickName;
		m_InputDiamondCount.text = DataShortcut.M_RewardDistributionData.GetMemberReward (memberIndex).ToString ();

		// The check mark is shown only on the member currently selected in the distribution data.
		m_SpriteChecked.alpha = DataShortcut.M_RewardDistributionData.M_MemberIndexSelected == memberIndex ? 1 : 0;
	}

	void OnInputChange(string input){		
		// Sends the text unparsed, together with the index stored by the last refresh.
		Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.REWARDDISTRIBUTION_INPUTREWARD_SUBMIT, memberIndex, input);
	}
}
