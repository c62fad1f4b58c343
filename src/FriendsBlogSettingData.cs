/*
 * Holds the forbidden members in the base per-type store, keyed by owner member id, together with
 * the flat collection that the settings list displays. Row 0 of that collection is the switch row,
 * and every later row is a forbidden member whose user data has arrived. The m_MsgType and
 * m_CommentType fields only seed row 0 when the collection is rebuilt. Toggles edit row 0
 * directly, and reads for the server also come from row 0.
 */
using System.Collections.Generic;

public class FriendsBlogSettingData : FriendsBlogPerBaseData<FriendsBlogSettingInfo>
{
	private FriendsBlogSettingDataCollection m_SettingDataColl = new FriendsBlogSettingDataCollection();

	private FriendsBlogSettingType m_MsgType;

	private FriendsBlogSettingType m_CommentType;

	public void Reset()
	{
	}

	public void AddInfo(long memberIndex)
	{
		FriendsBlogSettingInfo friendsBlogSettingInfo = new FriendsBlogSettingInfo();
		// Switch index 1 marks a member row rather than the switch row.
		friendsBlogSettingInfo.SetInfo(1, FriendsBlogSettingType.None, FriendsBlogSettingType.None);
		friendsBlogSettingInfo.SetInfo(memberIndex, FriendsBlogSocialType.Forbidden, FriendsBlogRelation.None, 0, 0);
		// Stored under the player's own member id, the owner that HasInMyForbidden looks up.
		base.AddDataInformation(FriendsBlogSocialType.Forbidden, friendsBlogSettingInfo, memberIndex, DataShortcut.M_FriendsBlogData.GetMyMemberID());
	}

	public byte GetMsgType()
	{
		// Reads row 0, so RefreshDataCollection must have run before this is called.
		return this.m_SettingDataColl.GetDataValueAt(0).GetMsgType();
	}

	public byte GetCommentType()
	{
		return this.m_SettingDataColl.GetDataValueAt(0).GetCommentType();
	}

	public void ClearDataCollection()
	{
		this.m_SettingDataColl.Clear();
	}

	public int GetResouceIndex(int index)
	{
		return this.m_SettingDataColl.GetDataValueAt(index).M_SwitchIndex;
	}

	public void SetType(FriendsBlogSettingType msgType, FriendsBlogSettingType commentType)
	{
		this.m_MsgType = msgType;
		this.m_CommentType = commentType;
	}

	public FriendsBlogSettingDataCollection GetSettingDataCollection()
	{
		return this.m_SettingDataColl;
	}

	public long GetMemberIdByIndex(int index)
	{
		// An index at or past the end gives member id 0 instead of a lookup.
		return (this.m_SettingDataColl.count <= index) ? 0L : this.m_SettingDataColl.GetDataValueAt(index).M_MemberId;
	}

	public bool HasInMyForbidden(long memberId)
	{
		List<FriendsBlogSettingInfo> dataInformations = base.GetDataInformations(FriendsBlogSocialType.Forbidden, DataShortcut.M_FriendsBlogData.GetMyMemberID());
		for (int i = 0; i < dataInformations.Count; i++)
		{
			if (dataInformations[i].M_MemberId == memberId)
			{
				return true;
			}
		}
		return false;
	}

	public void RefreshDataCollection()
	{
		List<FriendsBlogSettingInfo> dataInformations = base.GetDataInformations(FriendsBlogSocialType.Forbidden, null);
		this.m_SettingDataColl.Clear();
		// The switch row is always added first, so member rows start at index 1 and view data
		// indexes line up with this collection.
		this.m_SettingDataColl.AddInfo(0, 0L, this.m_MsgType, this.m_CommentType);
		for (int i = 0; i < dataInformations.Count; i++)
		{
			// Members without loaded user data are left out, so the list only fills after the user
			// ack triggers this rebuild.
			if (dataInformations[i].M_HaveUser)
			{
				this.m_SettingDataColl.AddInfo(1, dataInformations[i].M_MemberId, FriendsBlogSettingType.None, FriendsBlogSettingType.None);
			}
		}
		this.m_SettingDataColl.AcceptChanges();
	}

	public void SettingRemove(int index)
	{
		this.m_SettingDataColl.Remove(index);
		this.m_SettingDataColl.AcceptChanges();
	}

	public void ClearCache()
	{
		// Deletes the cached files under the FriendImage folder. M_Size recomputes from that
		// folder on each read, and AcceptChanges is called even though no row changed.
		CommonUtil.DeleteDirsFile(VersionConfig.GetBasePath() + "FriendImage");
		this.m_SettingDataColl.AcceptChanges();
		PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["FRIENDBLOG_CLEARCHACHE"], -250f);
	}

	public void SetMsgType(FriendsBlogSettingType type)
	{
		// The change is applied to row 0 only, so the m_MsgType field keeps its old value until
		// SetType is called again.
		this.m_SettingDataColl.GetDataValueAt(0).SetMsgType(type);
		this.m_SettingDataColl.AcceptChanges();
	}

	public void SetCommentType(FriendsBlogSettingType type)
	{
		this.m_SettingDataColl.GetDataValueAt(0).SetCommentType(type);
		this.m_SettingDataColl.AcceptChanges();
	}

	public void UpdateInMyForbidden(long memberId)
	{
		long myMemberID = DataShortcut.M_FriendsBlogData.GetMyMemberID();
		List<FriendsBlogSettingInfo> dataInformations = base.GetDataInformations(FriendsBlogSocialType.Forbidden, myMemberID);
		FriendsBlogSettingInfo dataInformationByObj = base.GetDataInformationByObj(FriendsBlogSocialType.Forbidden, memberId, myMemberID);
		// Toggles membership: a member already in the player's forbidden list is removed, and any
		// other member is added through AddInfo.
		if (dataInformationByObj != null)
		{
			base.RemoveDataInformation(FriendsBlogSocialType.Forbidden, memberId, myMemberID);
		}
		else
		{
			this.AddInfo(memberId);
		}
	}
}
